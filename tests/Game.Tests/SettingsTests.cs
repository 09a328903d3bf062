/*
 * Checks the small rules outside the scene flow: loading the tweak settings XML into seat levels,
 * difficulty timings and the debug flag, the version label, the font chosen for a culture, slider
 * clamping and the debug layer's line limit. Tests that change statics
 * (XMLhandler.XmlFileLocation, AIModel.difficultySettings, Flags.IsDebug, VersionManager's fields)
 * put them back in finally blocks, so later tests see the defaults. The others begin with
 * Play.Clean for an empty engine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scenes.Core.Script;
using Assets.Scenes.Core.Script.Utils;
using Example.Scenes;
using HalliGalli.CoreScript;
using HalliGalli.MenuScript;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The tweak settings file and the small rules of settings, version, fonts, slider and debug layer.</summary>
	public class SettingsTests
	{
		/// <summary>
		/// Body of one difficulty element: {0} and {1} are the minimum and maximum response times,
		/// {2} rightDiceSidesValid and {3} wrongDiceSides, while rightDiceSides and
		/// wrongDiceSidesValid stay 6 and 1. Numbers reads the same four back in this order.
		/// </summary>
		const string LEVEL = "<minResponseTime>{0}</minResponseTime>\n<maxResponseTime>{1}</maxResponseTime>\n<rightDiceSides>6</rightDiceSides>\n"
			+ "<rightDiceSidesValid>{2}</rightDiceSidesValid>\n<wrongDiceSides>{3}</wrongDiceSides>\n<wrongDiceSidesValid>1</wrongDiceSidesValid>\n";

		/// <summary>Writes a settings file to a temp folder and runs TweakSettings.LoadValues on it; restores what it changes.</summary>
		static void LoadSettings(string pSeats, string pDebug, bool pSetup, Action pCheck)
		{
			// A new GUID per call gives every run its own folder; the finally block deletes it.
			string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, "tweakSettings.xml");
			// Like the shipped file, each element stands on its own line.
			string[] seats = pSeats.Split(' ');
			// The four words go to the seats in the order P1 top left, P2 top right, P3 bottom
			// right, P4 bottom left; e.g. "easy hard Normal normal" makes P1 easy.
			string setup = !pSetup ? "" : "<setup>\n<aiTopLeftLevel_P1>" + seats[0] + "</aiTopLeftLevel_P1>\n<aiTopRightLevel_P2>" + seats[1]
				+ "</aiTopRightLevel_P2>\n<aiBotRightLevel_P3>" + seats[2] + "</aiBotRightLevel_P3>\n<aiBotLeftLevel_P4>" + seats[3]
				+ "</aiBotLeftLevel_P4>\n<debugMode>" + pDebug + "</debugMode>\n</setup>\n";
			// The levels get easy 2.5/3/2/10, normal 1/2/4/40 and hard 0.25/0.5/5/90, which the
			// test reads back through Numbers.
			File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<tweakSettings>\n" + setup
				+ "<easy>\n" + string.Format(LEVEL, "2.5", "3", 2, 10) + "</easy>\n<normal>\n" + string.Format(LEVEL, "1", "2", 4, 40)
				+ "</normal>\n<hard>\n" + string.Format(LEVEL, "0.25", "0.5", 5, 90) + "</hard>\n</tweakSettings>\n");

			string location = XMLhandler.XmlFileLocation;
			// LoadValues overwrites these entries, so the current ones are kept and written back
			// key by key afterwards.
			Dictionary<AIDifficulty, DifficultySettings> saved = new Dictionary<AIDifficulty, DifficultySettings>(AIModel.difficultySettings);
			try
			{
				XMLhandler.XmlFileLocation = file;
				pCheck();
			}
			finally
			{
				XMLhandler.XmlFileLocation = location;
				foreach (KeyValuePair<AIDifficulty, DifficultySettings> kv in saved)
				{
					AIModel.difficultySettings[kv.Key] = kv.Value;
				}
				// The debug flag goes back to false, whatever it was before the call.
				Flags.IsDebug = false;
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void TweakSettingsSetTheSeatLevelsTimingsAndDebugMode()
		{
			LoadSettings("easy hard Normal normal", "True", true, () =>
			{
				TweakSettings.LoadValues();

				// only the lowercase words name a level
				Assert.Equal(new[] { AIDifficulty.Easy, AIDifficulty.Hard, AIDifficulty.None, AIDifficulty.Normal }, TweakSettings.aiDifficulties);
				// Each string is minimum time, maximum time, rightDiceSidesValid and
				// wrongDiceSides.
				Assert.Equal("2.5 3 2 10", Numbers(AIModel.difficultySettings[AIDifficulty.Easy]));
				Assert.Equal("1 2 4 40", Numbers(AIModel.difficultySettings[AIDifficulty.Normal]));
				Assert.Equal("0.25 0.5 5 90", Numbers(AIModel.difficultySettings[AIDifficulty.Hard]));
				Assert.True(Flags.IsDebug);

				CultureInfo culture = CultureInfo.CurrentCulture;
				try
				{
					CultureInfo.CurrentCulture = new CultureInfo("nl-NL");    // the machine writes decimals with a comma
					// Reloading under a comma culture must still read 2.5 as two and a half.
					TweakSettings.LoadValues();
					Assert.Equal("2.5 3 2 10", Numbers(AIModel.difficultySettings[AIDifficulty.Easy]));
				}
				finally
				{
					CultureInfo.CurrentCulture = culture;
				}
			});
		}

		/// <summary>
		/// Invariant formatting keeps the expected strings the same while the test has switched the
		/// current culture.
		/// </summary>
		static string Numbers(DifficultySettings pSettings)
		{
			return string.Join(" ", new object[] { pSettings.minResponseTime, pSettings.maxResponseTime, pSettings.rightDiceSidesValid, pSettings.wrongDiceSides }
				.Select(o => Convert.ToString(o, CultureInfo.InvariantCulture)));
		}

		[Theory]
		[InlineData("true")]
		public void OnlyTheWordTrueTurnsDebugModeOn(string pDebug)
		{
			// The flag is set first, so the assertion shows that loading turned it off.
			Flags.IsDebug = true;
			LoadSettings("easy easy easy easy", pDebug, true, () =>
			{
				TweakSettings.LoadValues();
				Assert.False(Flags.IsDebug);
			});
		}

		[Fact]
		public void SettingsWithoutTheSetupElementStopLoading()
		{
			// With pSetup false, no setup element is written, and loading throws
			// KeyNotFoundException.
			LoadSettings("", "", false, () =>
			{
				Assert.Throws<KeyNotFoundException>(() => TweakSettings.LoadValues());
			});
		}

		[Theory]
		[InlineData(VersionManager.GameVersion.freeVersion, VersionManager.Stores.GooglePlay, "an 1.3.1.0 FREE")]
		[InlineData(VersionManager.GameVersion.fullVersion, VersionManager.Stores.Tweak, "an 1.3.1.0 Tweak")]
		public void VersionNamesPlatformNumberAndLabels(VersionManager.GameVersion pVersion, VersionManager.Stores pStore, string pExpected)
		{
			// The version and store are private static fields, reached by reflection and restored
			// in finally.
			FieldInfo version = typeof(VersionManager).GetField("gameVersion", BindingFlags.Static | BindingFlags.NonPublic);
			FieldInfo store = typeof(VersionManager).GetField("currentStore", BindingFlags.Static | BindingFlags.NonPublic);
			object oldVersion = version.GetValue(null), oldStore = store.GetValue(null);
			try
			{
				version.SetValue(null, pVersion);
				store.SetValue(null, pStore);
				Assert.Equal(pExpected, VersionManager.Version);
			}
			finally
			{
				version.SetValue(null, oldVersion);
				store.SetValue(null, oldStore);
			}
		}

		[Theory]
		[InlineData("ko", "CJK")]
		[InlineData("nl-BE", "ExtendedLatin")]
		[InlineData("pt-BR", "Default")]    // matching is exact: only "pt" is extended Latin
		public void FontFollowsTheCulture(string pCulture, string pFont)
		{
			Play.Clean();
			// Each font sits on a GameObject named after its kind, so the returned font is
			// identified by its name.
			FontManager fonts = new GameObject("FontManager").AddComponent<FontManager>();
			fonts.defaultFont = new GameObject("Default").AddComponent<UIFont>();
			fonts.cjkFont = new GameObject("CJK").AddComponent<UIFont>();
			fonts.extendedLatinFont = new GameObject("ExtendedLatin").AddComponent<UIFont>();
			Assert.Equal(pFont, fonts.GetCorrectFont(pCulture).name);
		}

		/// <summary>
		/// Columns: value set, value kept, filler width in pixels, dragger x and whether the on
		/// icon shows. E.g. 0.25 of the 300 px bar gives a 75 px filler and the dragger at 75; NaN
		/// falls to 0 like a negative value.
		/// </summary>
		[Theory]
		[InlineData(0.25f, 0.25f, 75, 75, true)]
		[InlineData(1.5f, 1f, 300, 290, true)]     // clamped to the maximum; the dragger stays a quarter of its width inside
		[InlineData(-3f, 0f, 0, 10, false)]        // clamped to the minimum: the off icon shows
		[InlineData(float.NaN, 0f, 0, 10, false)]
		public void SliderClampsItsValue(float pSet, float pValue, int pFiller, float pDraggerX, bool pOn)
		{
			Play.Clean();
			NoLabelSlider slider = null;
			PlayerLoop.Build(() =>
			{
				Camera cam;
				slider = Build.Slider(Build.UIRoot("Root", "Camera", 1, 0, true, out cam), "Slider", "", 0, 0);
			});
			float reported = -1;
			// Starting at -1 proves the event fired and carried the clamped value.
			slider.OnValueChanged += (s, e) => reported = e.CurrentValue;

			slider.CurrentValue = pSet;

			Assert.Equal(pValue, slider.CurrentValue);
			Assert.Equal(pValue, reported);
			Assert.Equal(pFiller, slider.filler.width);
			Assert.Equal(pDraggerX, slider.dragger.transform.localPosition.x);
			Assert.Equal(pOn, slider.iconEnabled.gameObject.activeSelf);
			Assert.Equal(!pOn, slider.iconDisabled.gameObject.activeSelf);
		}

		[Fact]
		public void DebugLayerKeepsTheLastLines()
		{
			Play.Clean();
			// The debug layer is added by type name, and its methods are called through
			// reflection.
			Component layer = Build.AddByName(new GameObject("Debug"), "HalliGalli.GameScript.DebugLayer");
			Type type = layer.GetType();
			type.GetMethod("Show").Invoke(layer, null);
			for (int i = 1; i <= 40; i++)
			{
				type.GetMethod("AddDebugData").Invoke(layer, new object[] { "line " + i });
			}
			PlayerLoop.Frame();

			string[] lines = PlayerLoop.guiLabels.Single().Split('\n');
			Assert.Equal(26, lines.Length);
			Assert.Equal("40: line 40", lines[25]);
			Assert.EndsWith("line 15", lines[0]);
		}
	}
}
