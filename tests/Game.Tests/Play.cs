using System;
using System.IO;
using System.Linq;
using Example;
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

		public static string Labels()
		{
			return string.Join("\n", Host.VisibleLabels());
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
