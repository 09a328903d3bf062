using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The player's input and screen: turns one typed command into mouse, keys and frames, and prints
	/// what the screen shows. Mouse positions are screen pixels, origin bottom-left.
	/// </summary>
	public static class Host
	{
		const int DRAG_STEPS = 10;

		/// <summary>Runs one command line (echoed as "> line"); false when the program should stop.</summary>
		public static bool Execute(string pLine)
		{
			string line = pLine.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				return true;
			}
			Console.WriteLine("> " + line);
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			string command = words[0].ToLowerInvariant();
			try
			{
				switch (command)
				{
					case "tap":
						Tap(Rest(line, 1));
						break;
					case "press":
						Press(Point(words, 1));
						break;
					case "move":
						Move(Point(words, 1));
						break;
					case "release":
						Release(Point(words, 1));
						break;
					case "drag":
						Drag(string.Join(" ", words, 1, words.Length - 3), Point(words, words.Length - 2));
						break;
					case "key":
						PlayerLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
						PlayerLoop.Frame();
						break;
					case "wait":
						PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
						break;
					case "show":
						Show();
						break;
					case "quit":
						return false;
					default:
						Console.WriteLine("unknown command: " + command + " (tap, press, move, release, drag, key, wait, show, quit)");
						break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
			}
			return !PlayerLoop.quitRequested;
		}

		static string Rest(string pLine, int pWords)
		{
			string[] words = pLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			return string.Join(" ", words, pWords, words.Length - pWords);
		}

		static Vector2 Point(string[] pWords, int pIndex)
		{
			return new Vector2(float.Parse(pWords[pIndex], CultureInfo.InvariantCulture), float.Parse(pWords[pIndex + 1], CultureInfo.InvariantCulture));
		}

		#region mouse
		/// <summary>The button goes down at the point for one frame.</summary>
		public static void Press(Vector2 pPoint)
		{
			PlayerLoop.mousePosition = new Vector3(pPoint.x, pPoint.y, 0);
			PlayerLoop.mouseHeld = true;
			PlayerLoop.Frame();
		}

		/// <summary>The mouse moves to the point (held or not) for one frame.</summary>
		public static void Move(Vector2 pPoint)
		{
			PlayerLoop.mousePosition = new Vector3(pPoint.x, pPoint.y, 0);
			PlayerLoop.Frame();
		}

		/// <summary>The button comes up at the point for one frame.</summary>
		public static void Release(Vector2 pPoint)
		{
			PlayerLoop.mousePosition = new Vector3(pPoint.x, pPoint.y, 0);
			PlayerLoop.mouseHeld = false;
			PlayerLoop.Frame();
		}

		/// <summary>Press on the named object for one frame and release it the next.</summary>
		public static bool Tap(string pName)
		{
			Vector2 point;
			if (!Locate(pName, out point))
			{
				return false;
			}
			Press(point);
			Release(point);
			return true;
		}

		/// <summary>Press on the named object, move in steps to the point, release there.</summary>
		public static bool Drag(string pName, Vector2 pTo)
		{
			Vector2 from;
			if (!Locate(pName, out from))
			{
				return false;
			}
			Press(from);
			for (int i = 1; i <= DRAG_STEPS; i++)
			{
				Move(Vector2.Lerp(from, pTo, i / (float)DRAG_STEPS));
			}
			Release(pTo);
			return true;
		}

		/// <summary>
		/// The screen point of the centre of the named active object's collider, through an enabled camera
		/// whose ray there hits that collider; one where it is also the nearest hit (and enabled) wins.
		/// NAME may be a path ("Player2/HumanPlayer", ancestors need not be direct parents) to pick one
		/// of several objects with that name.
		/// </summary>
		public static bool Locate(string pName, out Vector2 pPoint)
		{
			pPoint = Vector2.zero;
			int best = 0;
			Camera[] cameras = Camera.allCameras.Reverse().ToArray();
			foreach (GameObject go in PlayerLoop.SceneObjects.ToList())
			{
				if (go == null || !go.activeInHierarchy || !Matches(go, pName))
				{
					continue;
				}
				foreach (Collider col in go.GetComponents<Collider>())
				{
					Vector3 centre = col.bounds.center;
					foreach (Camera cam in cameras)
					{
						Vector3 screen = cam.WorldToScreenPoint(centre);
						if (screen.z <= 0 || screen.x < 0 || screen.y < 0 || screen.x > Screen.width || screen.y > Screen.height)
						{
							continue;
						}
						Ray ray = cam.ScreenPointToRay(screen);
						RaycastHit hit;
						if (!col.Raycast(ray, out hit, cam.farClipPlane))
						{
							continue;
						}
						RaycastHit nearest;
						int score = col.enabled && Physics.Raycast(ray, out nearest, cam.farClipPlane) && nearest.collider == col ? 2 : 1;
						if (score > best)
						{
							best = score;
							pPoint = new Vector2(screen.x, screen.y);
						}
					}
				}
			}
			if (best == 0)
			{
				Console.WriteLine("not on screen: " + pName);
				return false;
			}
			return true;
		}

		/// <summary>"A/B/C" names an object C with an ancestor B above it and A above that (not necessarily direct parents).</summary>
		static bool Matches(GameObject pObject, string pName)
		{
			string[] parts = pName.Split('/');
			if (pObject.name != parts[parts.Length - 1])
			{
				return false;
			}
			int i = parts.Length - 2;
			for (Transform t = pObject.transform.parent; t != null && i >= 0; t = t.parent)
			{
				if (t.name == parts[i])
				{
					i--;
				}
			}
			return i < 0;
		}

		static string Path(GameObject pObject)
		{
			string path = pObject.name;
			for (Transform t = pObject.transform.parent; t != null; t = t.parent)
			{
				path = t.name + "/" + path;
			}
			return path;
		}
		#endregion

		#region screen
		/// <summary>Prints the scene, the enabled cameras, every visible label and GUI text, and the last frame's GUI labels.</summary>
		public static void Show()
		{
			Console.WriteLine("scene: " + Application.loadedLevelName);
			Console.WriteLine("cameras: " + string.Join(", ", Camera.allCameras.Select(c => c.name)));
			foreach (string text in VisibleLabels())
			{
				Console.WriteLine("label " + text);
			}
			foreach (GameObject go in PlayerLoop.SceneObjects.ToList())
			{
				if (go == null || !go.activeInHierarchy)
				{
					continue;
				}
				// The pictures the scripts load from Resources (slides, instruction pages) are named after their texture.
				UITexture picture = go.GetComponent<UITexture>();
				if (picture != null && picture.enabled && picture.finalAlpha > 0f && picture.mainTexture != null && picture.mainTexture.name == go.name && !Clipped(picture) && Seen(go))
				{
					Console.WriteLine("picture " + go.name);
				}
				GUIText guiText = go.GetComponent<GUIText>();
				if (guiText != null && guiText.enabled && !string.IsNullOrEmpty(guiText.text))
				{
					Console.WriteLine("guitext " + go.name + ": " + OneLine(guiText.text));
				}
				GUITexture guiTexture = go.GetComponent<GUITexture>();
				if (guiTexture != null && guiTexture.enabled)
				{
					Console.WriteLine("guitexture " + go.name + ": " + (guiTexture.texture != null ? guiTexture.texture.name : "none"));
				}
			}
			foreach (string text in PlayerLoop.guiLabels)
			{
				Console.WriteLine("gui: " + OneLine(text));
			}
			string table = Table();
			if (table != null)
			{
				Console.WriteLine("table: " + table);
			}
		}

		/// <summary>
		/// What lies on the table while a game is on: the phase, whose turn the indicator shows, and
		/// per seat its pile size and the face-up top card of its discard pile (with the pile size).
		/// </summary>
		public static string Table()
		{
			HalliGalli.CoreScript.GameModel game = HalliGalli.CoreScript.GameModel.Instance;
			HalliGalli.CoreScript.PlayersModel players = HalliGalli.CoreScript.PlayersModel.Instance;
			if (game == null || players == null || game.CurrentState == HalliGalli.CoreScript.GameModel.State.PlayerSelect
				|| game.CurrentState == HalliGalli.CoreScript.GameModel.State.None)
			{
				return null;
			}
			List<string> parts = new List<string>();
			parts.Add(game.CurrentState + "/" + game.CurrentPhase + ", turn P" + (players.currentPlayer + 1));
			for (int i = 0; i < players.players.Count; i++)
			{
				HalliGalli.CoreScript.PlayerVO player = players.players[i];
				if (player.playerType == HalliGalli.CoreScript.PlayerVO.PlayerType.None)
				{
					continue;
				}
				string seat = "P" + (i + 1) + (player.GameOver ? " out" : "");
				if (player.playingPile != null)
				{
					seat += " pile " + player.playingPile.AmountOfCards;
				}
				if (player.discardPile != null && player.discardPile.AmountOfCards > 0)
				{
					seat += " discard " + player.discardPile.TopCard.ToShortString(true) + "(" + player.discardPile.AmountOfCards + ")";
				}
				parts.Add(seat);
			}
			if (GameObject.Find("DragSymbol(Clone)") != null)
			{
				parts.Add("drag symbol on the bell");
			}
			return string.Join("; ", parts);
		}

		/// <summary>"grandparent/parent/name: text [font]" of each label that is active, enabled, with an alpha above 0
		/// and a text, inside its panel's clip range and seen through an enabled camera.</summary>
		public static List<string> VisibleLabels()
		{
			List<string> result = new List<string>();
			foreach (GameObject go in PlayerLoop.SceneObjects.ToList())
			{
				if (go == null || !go.activeInHierarchy)
				{
					continue;
				}
				UILabel label = go.GetComponent<UILabel>();
				if (label == null || !label.enabled || label.finalAlpha <= 0f || string.IsNullOrEmpty(label.text) || Clipped(label) || !Seen(go))
				{
					continue;
				}
				string parent = "";
				Transform t = go.transform.parent;
				for (int i = 0; i < 2 && t != null; i++, t = t.parent)
				{
					parent = t.name + "/" + parent;
				}
				result.Add(parent + go.name + ": " + OneLine(label.text) + (label.font != null ? "  [" + label.font.name + "]" : ""));
			}
			return result;
		}

		/// <summary>
		/// Seen through an enabled camera: a UI object through its UIRoot's camera, an object on the
		/// table (no UI camera above it) through an enabled camera that has its position on the screen.
		/// </summary>
		static bool Seen(GameObject pObject)
		{
			Camera ui = NGUITools.FindCameraFor(pObject);
			if (ui != null)
			{
				return ui.enabled && ui.gameObject.activeInHierarchy;
			}
			foreach (Camera cam in Camera.allCameras)
			{
				Vector3 p = cam.WorldToScreenPoint(pObject.transform.position);
				if (p.z > 0 && p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>True when the widget's centre lies outside the clip range of the nearest clipping panel above it.</summary>
		static bool Clipped(UIWidget pWidget)
		{
			for (Transform t = pWidget.transform; t != null; t = t.parent)
			{
				UIPanel panel = t.GetComponent<UIPanel>();
				if (panel == null || panel.clipRange.z <= 0f || panel.clipRange.w <= 0f)
				{
					continue;
				}
				Vector3 p = t.InverseTransformPoint(pWidget.transform.position);
				return Mathf.Abs(p.x - panel.clipRange.x) > panel.clipRange.z / 2f || Mathf.Abs(p.y - panel.clipRange.y) > panel.clipRange.w / 2f;
			}
			return false;
		}

		static string OneLine(string pText)
		{
			return pText.Replace("\n", " | ");
		}
		#endregion
	}
}
