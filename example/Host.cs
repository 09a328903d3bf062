using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using HalliGalli.CoreScript;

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
						Tap(string.Join(" ", words, 1, words.Length - 1));
						break;
					case "press":
					case "move":
					case "release":
						Mouse(Point(words, 1), command == "move" ? PlayerLoop.mouseHeld : command == "press");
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

		static Vector2 Point(string[] pWords, int pIndex)
		{
			return new Vector2(float.Parse(pWords[pIndex], CultureInfo.InvariantCulture), float.Parse(pWords[pIndex + 1], CultureInfo.InvariantCulture));
		}

		#region mouse
		/// <summary>The mouse at the point, its button held or not, for one frame.</summary>
		static void Mouse(Vector2 pPoint, bool pHeld)
		{
			PlayerLoop.mousePosition = pPoint;
			PlayerLoop.mouseHeld = pHeld;
			PlayerLoop.Frame();
		}

		/// <summary>The button goes down at the point for one frame.</summary>
		public static void Press(Vector2 pPoint)
		{
			Mouse(pPoint, true);
		}

		/// <summary>The mouse moves to the point (held or not) for one frame.</summary>
		public static void Move(Vector2 pPoint)
		{
			Mouse(pPoint, PlayerLoop.mouseHeld);
		}

		/// <summary>The button comes up at the point for one frame.</summary>
		public static void Release(Vector2 pPoint)
		{
			Mouse(pPoint, false);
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
		static void Drag(string pName, Vector2 pTo)
		{
			Vector2 from;
			if (Locate(pName, out from))
			{
				Press(from);
				for (int i = 1; i <= DRAG_STEPS; i++)
				{
					Move(Vector2.Lerp(from, pTo, i / (float)DRAG_STEPS));
				}
				Release(pTo);
			}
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
			foreach (GameObject go in PlayerLoop.SceneObjects.Where(g => g.activeInHierarchy && Matches(g, pName)))
			{
				foreach (Collider col in go.GetComponents<Collider>())
				{
					foreach (Camera cam in cameras)
					{
						Vector3 screen = cam.WorldToScreenPoint(col.bounds.center);
						Ray ray = cam.ScreenPointToRay(screen);
						RaycastHit hit;
						if (!OnScreen(screen) || !col.Raycast(ray, out hit, cam.farClipPlane))
						{
							continue;
						}
						int score = col.enabled && Physics.Raycast(ray, out hit, cam.farClipPlane) && hit.collider == col ? 2 : 1;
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
		#endregion

		#region screen
		/// <summary>
		/// Prints the scene, the enabled cameras, each drawn label ("grandparent/parent/name: text [font]"),
		/// picture, GUI text and GUI texture, the last frame's GUI labels and what lies on the table.
		/// </summary>
		public static void Show()
		{
			Console.WriteLine("scene: " + Application.loadedLevelName);
			Console.WriteLine("cameras: " + string.Join(", ", Camera.allCameras.Select(c => c.name)));
			List<GameObject> active = PlayerLoop.SceneObjects.Where(g => g.activeInHierarchy).ToList();
			foreach (GameObject go in active)
			{
				UILabel label = go.GetComponent<UILabel>();
				if (Drawn(label) && !string.IsNullOrEmpty(label.text))
				{
					string parent = "";
					Transform t = go.transform.parent;
					for (int i = 0; i < 2 && t != null; i++, t = t.parent)
					{
						parent = t.name + "/" + parent;
					}
					Console.WriteLine("label " + parent + go.name + ": " + OneLine(label.text) + (label.font != null ? "  [" + label.font.name + "]" : ""));
				}
			}
			foreach (GameObject go in active)
			{
				// The pictures the scripts load from Resources (slides, instruction pages) are named after their texture.
				UITexture picture = go.GetComponent<UITexture>();
				if (Drawn(picture) && picture.mainTexture != null && picture.mainTexture.name == go.name)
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
		static string Table()
		{
			GameModel game = GameModel.Instance;
			PlayersModel players = PlayersModel.Instance;
			if (game == null || players == null || game.CurrentState == GameModel.State.PlayerSelect || game.CurrentState == GameModel.State.None)
			{
				return null;
			}
			List<string> parts = new List<string>();
			parts.Add(game.CurrentState + "/" + game.CurrentPhase + ", turn P" + (players.currentPlayer + 1));
			for (int i = 0; i < players.players.Count; i++)
			{
				PlayerVO player = players.players[i];
				if (player.playerType == PlayerVO.PlayerType.None)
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

		/// <summary>The widget is enabled, with an alpha above 0, inside its panel's clip range and seen through an enabled camera.</summary>
		static bool Drawn(UIWidget pWidget)
		{
			return pWidget != null && pWidget.enabled && pWidget.finalAlpha > 0f && !Clipped(pWidget) && Seen(pWidget.gameObject);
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
			return Camera.allCameras.Any(cam => OnScreen(cam.WorldToScreenPoint(pObject.transform.position)));
		}

		/// <summary>In front of the camera and inside the screen.</summary>
		static bool OnScreen(Vector3 pScreen)
		{
			return pScreen.z > 0 && pScreen.x >= 0 && pScreen.y >= 0 && pScreen.x <= Screen.width && pScreen.y <= Screen.height;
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
