/*
 * Plays the program from its first scene through the menus as a player would, using the Play
 * helpers to tap, press keys and drag, and PlayerLoop to advance simulated time. Each test starts
 * afresh with Play.Start or Play.ToMenu, then checks the loaded scene, the screen text from
 * Play.Shown, captured console output or engine flags. Frames must run after each input before the
 * screen reflects it. One test restarts while keeping preferences, to check that the chosen
 * settings survive.
 */
using Example;
using Example.Scenes;
using HalliGalli.CoreScript;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Intro, main menu, instructions, settings and credits, driven like the example.</summary>
	public class MenuJobTests
	{
		/// <summary>
		/// The exact line the buy button prints; the test finds it as a substring of the captured
		/// console output.
		/// </summary>
		const string STORE = "OpenURL: http://play.google.com/store/apps/details?id=nl.talbelio.halligalli";

		[Fact]
		public void IntroSlidesThenLoadingThenMenu()
		{
			Play.Start();
			// One frame lets the first scene run its startup before the screen is read.
			PlayerLoop.Frame();
			Assert.Contains("picture slide1", Play.Shown());
			// Runs just past the first slide's time, so the second slide shows.
			PlayerLoop.Run(3.1f);
			Assert.Contains("picture slide2", Play.Shown());
			PlayerLoop.Run(1.5f);    // the second slide stays half as long
			Assert.Contains("picture slide3", Play.Shown());

			Play.Tap("Background");    // a tap skips the last slide
			// A short run lets the tap take effect and the Loading scene load.
			PlayerLoop.Run(0.1f);
			Assert.Equal("Loading", Application.loadedLevelName);
			Assert.Contains("guitext LoadingText: Loading", Play.Shown());
			Assert.InRange(Play.Find("LoadingBar").GetComponent<UIPanel>().clipRange.x, -710f, 0f);    // the clip moves toward the full bar at 0

			// Until fails the test if Menu is not loaded within 5 seconds of frame time; the extra
			// frame lets the menu draw its labels.
			Play.Until(() => Application.loadedLevelName == "Menu", 5);
			PlayerLoop.Frame();
			Assert.Contains("label MenuPanel/NewGameButton/Label: New game", Play.Shown());
		}

		[Fact]
		public void EscapeSkipsTheWholeIntro()
		{
			Play.Start();
			PlayerLoop.Frame();
			// Escape on the very first frame skips every slide.
			Play.Key(KeyCode.Escape);
			PlayerLoop.Run(0.1f);
			Assert.Equal("Loading", Application.loadedLevelName);
		}

		[Fact]
		public void MainMenuShowsVersionAndAdAndOpensStoreAndQuits()
		{
			// Output redirects the console for the block, so the ad and store prints can be
			// checked; disposing it restores the old writer.
			using (Output output = new Output())
			{
				Play.ToMenu();
				Assert.Contains("Ad: ShowAd", output.Text);
				// guiLabels holds the text drawn by immediate-mode GUI this frame.
				Assert.Contains("an 1.3.1.0 FREE", PlayerLoop.guiLabels);

				Play.Tap("BuyButton");
				Assert.Contains(STORE, output.Text);
				// Opening the store must not request a quit.
				Assert.False(PlayerLoop.quitRequested);

				Play.Tap("QuitButton");
				Assert.True(PlayerLoop.quitRequested);
				// Clearing the flag proves that Escape alone sets it again.
				PlayerLoop.quitRequested = false;
				Play.Key(KeyCode.Escape);    // Escape on the main panel quits too
				Assert.True(PlayerLoop.quitRequested);
			}
		}

		[Fact]
		public void InstructionsPageWithArrowsAndSwipeAndGoBack()
		{
			Play.ToMenu();
			Play.Tap("HowToPlayButton");
			// One second lets the panel transition finish before the screen is read.
			PlayerLoop.Run(1f);
			Assert.DoesNotContain("an 1.3.1.0 FREE", PlayerLoop.guiLabels);    // the version is drawn on the main panel only
			Assert.Contains("ScreenTitle: Share out all the cards", Play.Shown());
			Assert.Contains("picture page1", Play.Shown());

			Play.Tap("NextButton");
			PlayerLoop.Run(1f);
			Assert.Contains("ScreenTitle: Turn over your top card in turn", Play.Shown());

			Vector2 centre;
			// Locate gives the screen centre of the swiper's collider, or false when it is not on
			// screen.
			Assert.True(Host.Locate("ScreenSwiperObj", out centre));
			Play.Drag(centre, centre - new Vector2(300, 0));    // swipe left: next page
			PlayerLoop.Run(1f);
			string shown = Play.Shown();
			Assert.Contains("ScreenTitle: Exactly five of one fruit? Ring the bell!", shown);
			Assert.Contains("picture page3", shown);
			// Only the current page is active, so the earlier page is no longer listed.
			Assert.DoesNotContain("picture page2", shown);

			Play.Tap("PreviousButton");
			PlayerLoop.Run(1f);
			Assert.Contains("ScreenTitle: Turn over your top card in turn", Play.Shown());

			Play.Tap("BackButton");
			PlayerLoop.Run(1f);
			Assert.Contains("label MenuPanel/NewGameButton/Label: New game", Play.Shown());

			// A swiper that is shown when it is made: OnEnable ran before Start made the pages.
			GameObject swiper = Build.WidgetCollider(Build.Panel("ShownSwiper", Play.Find("MenuPanel"), 0, 0, new Vector4(0, 0, 800, 520)), 800, 520);
			Build.Label(swiper, "ScreenTitle", "", false);
			Build.Obj("Container", swiper);
			swiper.AddComponent<ScreenSwiper>();
			// This frame lets Start build the pages after OnEnable has already run.
			PlayerLoop.Frame();
			Assert.True(swiper.transform.Find("Container").Find("page1").gameObject.activeSelf);
		}

		[Fact]
		public void LanguageAndVolumesAreKeptAfterARestart()
		{
			Play.ToMenu();
			Play.Tap("SettingsButton");
			PlayerLoop.Run(1f);
			Play.Tap("LanguageDropdownButton");
			PlayerLoop.Run(0.5f);
			// Dropdown entries are found by their parent path and the language's own name.
			Play.Tap("LanguageDropdown/português");
			PlayerLoop.Run(0.5f);
			Assert.Contains("LanguageTitle: Idioma  [ExtendedLatin]", Play.Shown());

			Vector2 dragger;
			Assert.True(Host.Locate("MusicDragger", out dragger));
			Play.Drag(dragger, dragger - new Vector2(150, 0));    // half of the 300 px bar
			Play.Tap("EffectsIconOn");                            // effects off
			// Two decimals of tolerance, since the drag moves in ten pixel-rounded steps.
			Assert.Equal(0.5f, Core.preferenceController.MusicVolume, 2);
			Assert.Equal(0f, Core.preferenceController.SFXVolume);

			using (Output output = new Output())
			{
				// Play.Start resets the engine but, with pKeepPrefs, leaves PlayerPrefs in place,
				// so only the saved preferences carry over.
				Play.Start(pKeepPrefs: true);    // the program starts again
				PlayerLoop.Frame();
				Play.Key(KeyCode.Escape);
				Play.Until(() => Application.loadedLevelName == "Menu", 10);
				PlayerLoop.Run(1f);
				Play.Tap("SettingsButton");
				PlayerLoop.Run(1f);

				Assert.Contains("Sound: Music volume 0.50 loop", output.Text);
				// With effects at zero, tapping the settings button plays no click.
				Assert.DoesNotContain("Sound: MenuButtonClick", output.Text);
				string shown = Play.Shown();
				Assert.Contains("LanguageTitle: Idioma  [ExtendedLatin]", shown);
				Assert.Contains("LanguageDropdownButton: português", shown);
				Assert.Contains("guitexture TitleImage: Title_pt", shown);
			}
		}

		[Fact]
		public void CreditsShowTheirTextAndGoBack()
		{
			Play.ToMenu();
			Play.Tap("CreditsButton");
			PlayerLoop.Run(1f);
			string shown = Play.Shown();
			Assert.Contains("CreditsText: Thank you for playing!", shown);
			Assert.Equal("", Play.Find("VersionText").GetComponent<UILabel>().text);    // a free build names no demo

			// Several panels have a BackButton; Find matches the end of the path, so the parent
			// picks the one.
			Play.Tap("CreditsPanel/BackButton");
			PlayerLoop.Run(1f);
			Assert.Contains("label MenuPanel/NewGameButton/Label: New game", Play.Shown());
		}
	}
}
