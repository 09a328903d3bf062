using UnityEngine;
using HalliGalli.MenuScript;

namespace Example.Scenes
{
	public static partial class Scenes
	{
		/// <summary>
		/// MainMenu over its four panels, each panel's children made before the panel
		/// script (so ScreenSwiper and the sliders wake before the panels that use them) and MainMenu
		/// added last (its Start hides every panel but the main one after their own Starts ran).
		/// </summary>
		public static void Menu()
		{
			Camera cam;
			GameObject root = Build.UIRoot("MenuRoot", "MenuCamera", 1, 0, true, out cam);

			GameObject title = Build.Obj("TitleImage", root, 0, 250);
			title.AddComponent<GUITexture>();
			title.AddComponent<LocalizedGUITexture>().localizedKey = "Menu.Title.Image";

			GameObject mainMenuObject = Build.Panel("MainMenu", root);

			MenuPanel menuPanel = MainPanel(mainMenuObject);
			SettingsPanel settingsPanel = Settings(mainMenuObject);
			CreditsPanel creditsPanel = Credits(mainMenuObject);
			InstructionsPanel instructionsPanel = Instructions(mainMenuObject);

			MainMenu mainMenu = mainMenuObject.AddComponent<MainMenu>();
			mainMenu.menuPanel = menuPanel;
			mainMenu.settingsPanel = settingsPanel;
			mainMenu.creditsPanel = creditsPanel;
			mainMenu.instructionsPanel = instructionsPanel;
		}

		static MenuPanel MainPanel(GameObject pParent)
		{
			GameObject go = Build.Panel("MenuPanel", pParent);

			GameObject sunburst = Build.Texture(go, "Sunburst", 600, 600, 0, 150).gameObject;
			GameObject banana = Build.Sprite(go, "Banana", 120, 120, -500, 200).gameObject;
			GameObject strawberry = Build.Sprite(go, "Strawberry", 120, 120, 500, 200).gameObject;
			GameObject plum = Build.Sprite(go, "Plum", 120, 120, -500, -150).gameObject;
			GameObject grape = Build.Sprite(go, "Grape", 120, 120, 500, -150).gameObject;

			Build.Button(go, "NewGameButton", "Menu.Main.NewGame", 300, 70, 0, 60);
			Build.Button(go, "HowToPlayButton", "Menu.Main.Instructions", 300, 70, 0, -20);
			Build.Button(go, "SettingsButton", "Menu.Main.Settings", 300, 70, 0, -100);
			Build.Button(go, "QuitButton", "Menu.Main.Quit", 300, 70, 0, -180);
			GameObject credits = Build.Button(go, "CreditsButton", "Menu.Main.Credits", 200, 60, 0, 0);
			UIAnchor anchor = credits.AddComponent<UIAnchor>();
			anchor.side = UIAnchor.Side.BottomRight;
			anchor.pixelOffset = new Vector2(-110, 40);
			Build.Button(go, "BuyButton", "Menu.Main.Buy", 200, 60, 520, 300);

			MenuPanel panel = go.AddComponent<MenuPanel>();
			panel.sunburst = sunburst;
			panel.banana = banana;
			panel.strawberry = strawberry;
			panel.plum = plum;
			panel.grape = grape;
			return panel;
		}

		static SettingsPanel Settings(GameObject pParent)
		{
			GameObject go = SubPanel(pParent, "Settings");

			Build.Label(go, "LanguageTitle", "Menu.Settings.Language", true, -250, 160);
			Dropdown(go, "LanguageDropdown", 150, 160);
			Build.Label(go, "ResolutionTitle", "Menu.Settings.Resolution", true, -250, 80);
			Dropdown(go, "ResolutionDropdown", 150, 80);
			Build.Label(go, "GraphicsQualityTitle", "Menu.Settings.GraphicsQuality", true, -250, 0);
			Dropdown(go, "GraphicsQualityDropdown", 150, 0);

			Build.Label(go, "MusicTitle", "Menu.Settings.Music", true, -250, -100);
			NoLabelSlider music = Build.Slider(go, "MusicVolumeSlider", "Music", 0, -100);
			Build.Label(go, "EffectsTitle", "Menu.Settings.Effects", true, -250, -180);
			NoLabelSlider effects = Build.Slider(go, "EffectsVolumeSlider", "Effects", 0, -180);

			UIEventListener back = Back(go, "Settings");

			// Added after the sliders: their Awake reports their start value before anyone listens.
			SettingsPanel panel = go.AddComponent<SettingsPanel>();
			panel.backButton = back;
			panel.musicVolumeSlider = music;
			panel.audioEffectsVolumeSlider = effects;
			return panel;
		}

		/// <summary>A Dropdown whose button label (with its collider) is a direct child; the items are made at runtime.</summary>
		static void Dropdown(GameObject pParent, string pName, float pX, float pY)
		{
			GameObject go = Build.Obj(pName, pParent, pX, pY);
			UILabel button = Build.Label(go, pName + "Button", "", false);
			Build.WidgetCollider(button.gameObject, 300, 40);
			go.AddComponent<Dropdown>().buttonLabel = button;
		}

		/// <summary>The panel object "<pSection>Panel" of a menu page with its HeaderBig ("Menu.<pSection>.Title").</summary>
		static GameObject SubPanel(GameObject pParent, string pSection)
		{
			GameObject go = Build.Panel(pSection + "Panel", pParent);
			Build.Header(go, "Menu." + pSection + ".Title", 280);
			return go;
		}

		/// <summary>The page's BackButton ("Menu.<pSection>.Back"), made after the page's other children.</summary>
		static UIEventListener Back(GameObject pPanel, string pSection)
		{
			return Build.Button(pPanel, "BackButton", "Menu." + pSection + ".Back", 200, 60, -520, -300).GetComponent<UIEventListener>();
		}

		static CreditsPanel Credits(GameObject pParent)
		{
			GameObject go = SubPanel(pParent, "Credits");
			Build.Label(go, "CreditsText", "Menu.Credits.Text", true, 0, 50);
			Build.Label(go, "VersionText", "", false, 0, -200);
			UIEventListener back = Back(go, "Credits");

			CreditsPanel panel = go.AddComponent<CreditsPanel>();
			panel.backButton = back;
			return panel;
		}

		static InstructionsPanel Instructions(GameObject pParent)
		{
			GameObject go = SubPanel(pParent, "Instructions");

			// The swiper: its title is the first label below it, pages go into Container at runtime.
			GameObject swiperObject = Build.WidgetCollider(Build.Panel("ScreenSwiperObj", go, 0, -20, new Vector4(0, 0, 800, 520)), 800, 520);
			Build.Label(swiperObject, "ScreenTitle", "", false, 0, 200);
			Build.Obj("Container", swiperObject);
			ScreenSwiper swiper = swiperObject.AddComponent<ScreenSwiper>();

			GameObject previous = Build.Button(go, "PreviousButton", "Menu.Instructions.Previous", 120, 80, -500, -20);
			GameObject next = Build.Button(go, "NextButton", "Menu.Instructions.Next", 120, 80, 500, -20);
			UIEventListener back = Back(go, "Instructions");

			InstructionsPanel panel = go.AddComponent<InstructionsPanel>();
			panel.backButton = back;
			panel.nextScreenButton = next.GetComponent<UIEventListener>();
			panel.previousScreenButton = previous.GetComponent<UIEventListener>();
			panel.screenSwiper = swiper;
			return panel;
		}
	}
}
