/*
 * Tests components that react to shared state. LocalizedGUIText and the title texture follow
 * Core.preferenceController.Language, EventManager delivers to listeners on a small hierarchy, and
 * menu sounds follow the SFX volume. Listener records each notification into a static list, so a
 * test can compare who heard what and in which order. Scene tests start from Play.ToMenu, advance
 * with PlayerLoop.Frame, and read sound lines back through an Output capture.
 */
using System.Collections.Generic;
using HalliGalli.CoreScript;
using Svelto.Communication.SignalChain;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Records what EventManager tells it.</summary>
	public class Listener : MonoBehaviour, IEventListener
	{
		/// <summary>
		/// The list is static and shared by every Listener, so each check clears it first.
		/// </summary>
		public static readonly List<string> heard = new List<string>();

		public void Listen<T>(T notification)
		{
			// Each entry is the object's name and the notification's text, so Send<int>() is
			// expected to show as "root:System.Int32".
			heard.Add(name + ":" + notification);
		}
	}

	/// <summary>Localized GUI text and texture, EventManager, sounds at the chosen volume.</summary>
	public class ComponentJobTests
	{
		[Fact]
		public void LocalizedGUITextAndTextureFollowTheLanguage()
		{
			Play.ToMenu();
			GUITexture title = Play.Find("TitleImage").GetComponent<GUITexture>();
			GameObject loading = new GameObject("LoadingText");
			loading.AddComponent<GUIText>();
			loading.AddComponent<LocalizedGUIText>().localizedKey = "Menu.Loading.Text";
			// One frame lets the new components start before their text is read.
			PlayerLoop.Frame();
			Assert.Equal("Title_en", title.texture.name);
			Assert.Equal("Loading", loading.guiText.text);

			// No frame runs between this change and the asserts, so text and texture must update
			// as soon as the language changes.
			Core.preferenceController.Language = "pt";

			Assert.Equal("Title_pt", title.texture.name);
			Assert.Equal("A carregar", loading.guiText.text);

			Object.Destroy(loading);
			PlayerLoop.Frame();
			Core.preferenceController.Language = "en";    // a destroyed text no longer listens
			Assert.Equal("Title_en", title.texture.name);
			// Changing the language after the text was destroyed must not throw inside the loop.
			Assert.Empty(PlayerLoop.exceptions);
		}

		[Fact]
		public void EventManagerReachesListenersOfTheRootOrTheTree()
		{
			Play.Clean();
			GameObject root = new GameObject("root");
			root.AddComponent<Listener>();
			GameObject child = new GameObject("child");
			child.transform.parent = root.transform;
			child.AddComponent<Listener>();
			GameObject hidden = new GameObject("hidden");
			hidden.transform.parent = child.transform;
			hidden.AddComponent<Listener>();
			hidden.SetActive(false);
			// The hidden object is inactive: plain Broadcast skips it, while Broadcast with true
			// and DeepBroadcast reach it.
			EventManager events = new EventManager(root.transform);

			Listener.heard.Clear();
			events.Send("a");
			events.Send<int>();
			Assert.Equal(new[] { "root:a", "root:System.Int32" }, Listener.heard);

			Listener.heard.Clear();
			events.Broadcast("b");
			Assert.Equal(new[] { "root:b", "child:b" }, Listener.heard);

			Listener.heard.Clear();
			events.Broadcast("c", true);
			events.DeepBroadcast("d");
			Assert.Equal(new[] { "root:c", "child:c", "hidden:c", "root:d", "child:d", "hidden:d" }, Listener.heard);
		}

		[Fact]
		public void SoundEffectsPlayAtTheChosenVolume()
		{
			Play.ToMenu();
			using (Output output = new Output())
			{
				Core.preferenceController.SFXVolume = 0.4f;
				Play.Tap("SettingsButton");
				// The volume is printed with two decimals, so 0.4 appears as 0.40.
				Assert.Contains("Sound: MenuButtonClick volume 0.40", output.Text);

				Core.preferenceController.SFXVolume = 0f;
				Play.Key(KeyCode.Escape);    // back to the main panel: silent at volume 0
				Play.Tap("CreditsButton");
				// At volume 0 the second click must print no sound line at all, leaving the single
				// one from the first tap.
				Assert.DoesNotContain("volume 0.00", output.Text);
				Assert.Equal(1, Count(output.Text, "Sound: MenuButtonClick"));
			}
		}

		static int Count(string pText, string pPart)
		{
			// n occurrences split the text into n + 1 parts, so "x S y S" gives 3 parts and a
			// count of 2.
			return pText.Split(pPart).Length - 1;
		}
	}
}
