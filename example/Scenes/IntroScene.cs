using UnityEngine;
using HalliGalli.CoreScript;
using HalliGalli.IntroScript;
using Assets.Scenes.Core.Script;

namespace Example.Scenes
{
	/// <summary>
	/// The scenes the game looks up (one file per scene).
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>Registers the four scene builders with the player loop.</summary>
		public static void Register()
		{
			PlayerLoop.RegisterScene(SceneController.INTRO_SCENE, Intro);
			PlayerLoop.RegisterScene(SceneController.LOADING_SCENE, Loading);
			PlayerLoop.RegisterScene(SceneController.MENU_SCENE, Menu);
			PlayerLoop.RegisterScene(SceneController.GAME_SCENE, Game);
		}

		/// <summary>
		/// The first scene: the persistent boot objects (once), then the logo slideshow, whose
		/// Intro component fills IntroSlideshow from Resources/Intro and preloads the menu at the end.
		/// </summary>
		public static void Intro()
		{
			Persistent();

			Camera cam;
			GameObject root = Build.UIRoot("IntroRoot", "IntroCamera", 1, 0, true, out cam);
			GameObject intro = Build.Obj("IntroObject", Build.Panel("Panel", root));
			// The fit box of every slide; its collider lets "tap Background" skip a slide.
			Build.WidgetCollider(Build.Texture(intro, "Background", 1280, 720).gameObject, 1280, 720);
			Build.Obj("IntroSlideshow", intro);
			intro.AddComponent<Intro>();
		}

		/// <summary>
		/// The "Core" object (Core first, so its Awake fills the statics, then the
		/// controllers), FontManager with the fonts it reads, and VersionManager. Made only once;
		/// their own Awakes keep them across scene loads.
		/// </summary>
		static void Persistent()
		{
			if (Core.gameController != null)
			{
				return;
			}

			GameObject core = Build.Obj("Core", null);
			core.AddComponent<Core>();
			core.AddComponent<SceneController>();
			core.AddComponent<SoundController>();
			core.AddComponent<PreferenceController>();
			core.AddComponent<GameController>();

			GameObject fonts = Build.Obj("FontManager", null);
			FontManager fontManager = fonts.AddComponent<FontManager>();
			fontManager.defaultFont = Font(fonts, "CooperBlackDefault");
			fontManager.cooperBlackWhite = Font(fonts, "CooperBlackWhite");
			fontManager.cooperBlackOrange = Font(fonts, "CooperBlackOrange");
			fontManager.cooperBlackBlue = Font(fonts, "CooperBlackBlue");
			fontManager.cjkFont = Font(fonts, "CJK");
			fontManager.extendedLatinFont = Font(fonts, "ExtendedLatin");

			Build.Obj("VersionManager", null).AddComponent<VersionManager>();
		}

		static UIFont Font(GameObject pParent, string pName)
		{
			return Build.Obj(pName, pParent).AddComponent<UIFont>();
		}
	}
}
