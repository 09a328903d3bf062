using System;
using System.IO;
using System.Linq;
using Example;
using HalliGalli.CoreScript;
using HalliGalli.GameScript;
using UnityEngine;
using Xunit;

// The engine stand-in, Core's statics, the singletons and the PlayerPrefs file are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>The player's part, as example/Program.cs and Host.cs play it, plus a console capture.</summary>
	static class Play
	{
		static bool s_registered;

		/// <summary>A fresh start of the program at the scene, with no saved preferences unless pKeepPrefs.</summary>
		public static void Start(string pScene = "Intro", bool pKeepPrefs = false, int pSeed = 7)
		{
			Directory.SetCurrentDirectory(AppContext.BaseDirectory);
			if (!s_registered)
			{
				Example.Scenes.Scenes.Register();
				s_registered = true;
			}
			PlayerLoop.Reset();
			if (!pKeepPrefs)
			{
				PlayerPrefs.DeleteAll();
			}
			UnityEngine.Random.InitState(pSeed);
			PlayerLoop.Start(pScene);
		}

		/// <summary>A clean engine for the rule tests (no scene).</summary>
		public static void Clean()
		{
			PlayerLoop.Reset();
			UnityEngine.Random.InitState(7);
		}

		/// <summary>From the intro to the main menu (Escape skips the slideshow, then the loading screen).</summary>
		public static void ToMenu()
		{
			Start();
			Key(KeyCode.Escape);
			Until(() => Application.loadedLevelName == "Menu", 10);
			PlayerLoop.Run(1f);
		}

		public static void Key(KeyCode pKey)
		{
			PlayerLoop.PressKey(pKey);
			PlayerLoop.Frame();
		}

		public static void Tap(string pName)
		{
			Assert.True(Host.Tap(pName), "not on screen: " + pName);
		}

		/// <summary>Runs frames until the condition holds (fails after pSeconds).</summary>
		public static void Until(Func<bool> pCondition, float pSeconds)
		{
			for (float t = 0; !pCondition(); t += PlayerLoop.FrameTime)
			{
				Assert.True(t < pSeconds, "timed out");
				PlayerLoop.Frame();
			}
		}

		/// <summary>The live object with that name (or path end "Parent/Name"), active or not.</summary>
		public static GameObject Find(string pPath)
		{
			return PlayerLoop.SceneObjects.First(g => g != null && (g.name == pPath || PathOf(g).EndsWith("/" + pPath)));
		}

		static string PathOf(GameObject pObject)
		{
			string path = pObject.name;
			for (Transform t = pObject.transform.parent; t != null; t = t.parent)
			{
				path = t.name + "/" + path;
			}
			return path;
		}

		/// <summary>From the menu to the player selection with the humans seated (1..4), then Play pressed when pStart.</summary>
		public static void ToGame(bool pStart, params int[] pHumans)
		{
			ToMenu();
			Tap("NewGameButton");
			Until(() => GameModel.Instance != null && GameModel.Instance.CurrentState == GameModel.State.PlayerSelect, 10);
			PlayerLoop.Run(1f);
			foreach (int seat in pHumans)
			{
				Tap("Player" + seat + "/HumanPlayer");
			}
			if (pStart)
			{
				Tap("PlayButton");
				Until(() => GameModel.Instance.CurrentPhase == GameModel.Phase.DetermineFirstPlayer, 10);
			}
		}

		public static PlayerVO Seat(int pSeat)
		{
			return PlayersModel.Instance.players[pSeat];
		}

		/// <summary>Where a table object is on the screen (PlayCamera).</summary>
		public static Vector2 OnScreen(Vector3 pWorld)
		{
			Vector3 p = Core.gameController.playCamera.WorldToScreenPoint(pWorld);
			return new Vector2(p.x, p.y);
		}

		/// <summary>Drags with the mouse in steps from one screen point to another.</summary>
		public static void Drag(Vector2 pFrom, Vector2 pTo)
		{
			Host.Press(pFrom);
			for (int i = 1; i <= 10; i++)
			{
				Host.Move(Vector2.Lerp(pFrom, pTo, i / 10f));
			}
			Host.Release(pTo);
		}

		/// <summary>A human flicks the top card of the seat (0..3) toward the table centre; the card lands in pWait seconds.</summary>
		public static void Flick(int pSeat, float pWait = 1.5f)
		{
			CardVO top = Seat(pSeat).playingPile.TopCard;
			CardView view = CardsView.Instance.cardViews.First(v => v.CardVO == top);
			Collider area = view.CardPrefabInstance.transform.Find("Area_Touch").collider;
			Drag(OnScreen(area.bounds.center), new Vector2(Screen.width / 2f, Screen.height / 2f));
			PlayerLoop.Run(pWait);
		}

		static readonly float[] CORNER_X = { -1, 1, 1, -1 };
		static readonly float[] CORNER_Z = { 1, 1, -1, -1 };

		/// <summary>The screen point over a seat's corner of the table (0 TL, 1 TR, 2 BR, 3 BL).</summary>
		public static Vector2 Corner(int pSeat)
		{
			return OnScreen(new Vector3(CORNER_X[pSeat] * 3.5f, 0, CORNER_Z[pSeat] * 2f));
		}

		/// <summary>Flicks in turn until the discard piles show (or don't show) five of a kind.</summary>
		public static void FlickUntil(bool pFiveOfAKind)
		{
			for (int i = 0; CardsModel.Instance.AreThereFiveOfAKind() != pFiveOfAKind; i++)
			{
				Assert.True(i < 60, "no such table in 60 turns");
				Flick(PlayersModel.Instance.currentPlayer);
			}
		}

		/// <summary>Rings the bell and drags the symbol that appears onto the seat's corner; the consequence plays out.</summary>
		public static void RingAndClaim(int pSeat)
		{
			Tap("TheBell");
			PlayerLoop.Run(0.5f);
			GameObject symbol = GameObject.Find("DragSymbol(Clone)");
			Assert.NotNull(symbol);
			Drag(OnScreen(symbol.transform.position), Corner(pSeat));
			PlayerLoop.Run(3f);
		}

		/// <summary>What the example's "show" command prints now.</summary>
		public static string Shown()
		{
			using (Output output = new Output())
			{
				Host.Show();
				return output.Text;
			}
		}
	}

	/// <summary>Collects what the program prints while it lives.</summary>
	sealed class Output : IDisposable
	{
		readonly TextWriter m_old = Console.Out;
		readonly StringWriter m_text = new StringWriter();

		public Output()
		{
			Console.SetOut(m_text);
		}

		public string Text { get { return m_text.ToString(); } }

		public void Dispose()
		{
			Console.SetOut(m_old);
		}
	}
}
