/*
 * Drives the main menu panel. Awake finds its buttons by child name and wires click handlers that
 * switch panels through the MainMenu singleton, preload the game scene, quit, or open the store.
 * Awake also starts endless bobbing tweens on four fruit objects. Button label fonts follow
 * FontManager: they are set in Start and again on each language change. The buy button is shown
 * only when the game version is the free one.
 */
using UnityEngine;
using TouchScript;
using System;
using Assets.Scenes.Core.Script;
using HalliGalli.CoreScript;
using HalliGalli.Components.TweenEngine;

namespace HalliGalli.MenuScript{
	public class MenuPanel : BasePanel {
		private UIEventListener newGameButton;
		private UIEventListener howtoplayButton;
		private UIEventListener settingsButton;	
		private UIEventListener quitButton;
		private UIEventListener creditsButton;
		private UIEventListener buyButton;
		private GameObject buyButtonObject;

		public GameObject sunburst;
		public GameObject banana;
		public GameObject strawberry;
		public GameObject plum;
		public GameObject grape;

		private string LABEL_NAME = "Label";

		#region updating labels
		public void UpdateLabels() {
			// The new game label's font is the marker: if it already equals the current font,
			// every label is taken as current and nothing is reassigned.
			if(newGameButton.transform.Find(LABEL_NAME).GetComponent<UILabel>().font != FontManager.Instance.CurrentFont) {
				newGameButton.transform.Find(LABEL_NAME).GetComponent<UILabel>().font = FontManager.Instance.CurrentFont;
				howtoplayButton.transform.Find(LABEL_NAME).GetComponent<UILabel>().font = FontManager.Instance.CurrentFont;
				settingsButton.transform.Find(LABEL_NAME).GetComponent<UILabel>().font = FontManager.Instance.CurrentFont;
				quitButton.transform.Find(LABEL_NAME).GetComponent<UILabel>().font = FontManager.Instance.CurrentFont;
				creditsButton.transform.Find(LABEL_NAME).GetComponent<UILabel>().font = FontManager.Instance.CurrentFont;
			}
		}
		#endregion


		void Update()
		{
			// Spins the sunburst about its z axis at 10 degrees per second, scaled by frame time
			// so the speed does not depend on frame rate.
			sunburst.transform.Rotate(0f, 0f, 10f * Time.deltaTime);
		}

		#region MonoBehaviour

		void Awake() {
			//setup event listners
			this.newGameButton = transform.Find("NewGameButton").GetComponent<UIEventListener>();
			this.howtoplayButton = transform.Find("HowToPlayButton").GetComponent<UIEventListener>();
			this.settingsButton = transform.Find("SettingsButton").GetComponent<UIEventListener>();
			this.quitButton = transform.Find("QuitButton").GetComponent<UIEventListener>();
			this.creditsButton = transform.Find("CreditsButton").GetComponent<UIEventListener>();

			// The buy button starts hidden; its final visibility is decided at the end of Awake
			// from the game version.
			buyButtonObject = transform.Find("BuyButton").gameObject;
			this.buyButton = transform.Find("BuyButton").GetComponent<UIEventListener>();
			NGUITools.SetActive(buyButtonObject, false);

			//setup click observers
			newGameButton.onClick += OnNewGameClick;
			howtoplayButton.onClick += OnInstructionsClick;

			// When the quit button is hidden no handler is attached, and OnDestroy checks the same
			// flag so it only removes a handler that was added. GameObject.Find searches the whole
			// scene by name, not just this panel's children.
			if(!(Flags.HideQuitButton))
				quitButton.onClick += OnQuitClick;
			else 
				NGUITools.SetActive(GameObject.Find("QuitButton"), false);


			creditsButton.onClick += OnCreditsClick;


			settingsButton.onClick += OnSettingsClick;
			buyButton.onClick += OnBuyClicked;
			LanguageManager.Instance.OnChangeLanguage += OnLanguageChange;
	
			// Each fruit moves 50 units down from its start and back forever (repeat -1 with
			// yoyo). The 1.5 and 1.6 second durations and the 0.1 s delays keep the four out of
			// step.
			Tween.To(banana, 1.6f, new TweenVars() { y = banana.transform.localPosition.y - 50, ease = Quad.easeInOut, repeat = -1, yoyo = true, delay = 0.1f});
			Tween.To(plum, 1.5f, new TweenVars() { y = plum.transform.localPosition.y - 50, ease = Quad.easeInOut, repeat = -1, yoyo = true, delay = 0.1f});
			Tween.To(strawberry, 1.6f, new TweenVars() { y = strawberry.transform.localPosition.y - 50, ease = Quad.easeInOut, repeat = -1, yoyo = true});
			Tween.To(grape, 1.5f, new TweenVars() { y = grape.transform.localPosition.y - 50, ease = Quad.easeInOut, repeat = -1, yoyo = true});

			// In any version other than the free one, the buy button stays hidden and the credits
			// button's anchor gets a pixel offset of (-10, 10).
			if (VersionManager.CurrentGameVersion == VersionManager.GameVersion.freeVersion) {
				NGUITools.SetActive(buyButtonObject, true);
			} else {
				NGUITools.SetActive(buyButtonObject, false);
				creditsButton.gameObject.GetComponent<UIAnchor>().pixelOffset = new Vector2(-10, 10);
			}

		}

		/// <summary>
		/// Applies the current font once at startup; later font changes arrive through
		/// OnLanguageChange.
		/// </summary>
		void Start(){
			UpdateLabels();
		}	
		
		void OnDestroy () {
			// The language manager is only touched if an instance still exists.
			if(LanguageManager.HasInstance) LanguageManager.Instance.OnChangeLanguage -= OnLanguageChange;
			newGameButton.onClick -= OnNewGameClick;
			howtoplayButton.onClick -= OnInstructionsClick;
			if(!(Flags.HideQuitButton)) quitButton.onClick -= OnQuitClick;
			creditsButton.onClick -= OnCreditsClick;

			settingsButton.onClick -= OnSettingsClick;
		}
		#endregion
		#region click observers
		/// <summary>
		/// Panel switches go through the MainMenu singleton and play the menu click sound; the quit
		/// and buy handlers play no sound.
		/// </summary>
		void OnCreditsClick(GameObject go) {
			MainMenu.Instance.SwitchPanel(MainMenu.Instance.creditsPanel);
			Core.soundController.playSoundEffect(SoundController.SoundEffect.MenuButtonClick);
		}
		void OnQuitClick(GameObject go) {
			Application.Quit();
		}

		void OnInstructionsClick(GameObject go) {
			MainMenu.Instance.SwitchPanel(MainMenu.Instance.instructionsPanel);
			Core.soundController.playSoundEffect(SoundController.SoundEffect.MenuButtonClick);
		}

		/// <summary>
		/// Starts preloading the game scene rather than switching to another menu panel.
		/// </summary>
		void OnNewGameClick(GameObject go) {
			Core.sceneController.PreloadScene(SceneController.GAME_SCENE);
			Core.soundController.playSoundEffect(SoundController.SoundEffect.MenuButtonClick);
		}
			
		void OnSettingsClick(GameObject go){
			MainMenu.Instance.SwitchPanel(MainMenu.Instance.settingsPanel);
			Core.soundController.playSoundEffect(SoundController.SoundEffect.MenuButtonClick);
		}

		void OnBuyClicked(GameObject go){
			VersionManager.GoToStore();
		}

		#endregion

		#region observers

		void OnLanguageChange (LanguageManager thisLanguage)
		{
			UpdateLabels();
		}

		#endregion

		/// <summary>
		/// Rebuilds the button text as base text plus a count of remaining plays. Everything from
		/// the last '(' on is cut, then a trailing space, then ' (N)' is appended with N = 5 -
		/// Core.timesPlayed. For example, 'Play (3)' becomes 'Play ', then 'Play', and with
		/// timesPlayed 4 ends as 'Play (1)'.
		/// </summary>
		void NewGameButtonTextUpdated(object sender, EventArgs data)	{
			string text = newGameButton.transform.Find(LABEL_NAME).GetComponent<UILabel>().text;;
			int brin = text.LastIndexOf("("); if (brin != -1) text = text.Substring(0, brin);
			brin = text.LastIndexOf(" "); if (brin == (text.Length-1)) text = text.Substring(0, brin);
			UILabel tempLbl = newGameButton.transform.Find(LABEL_NAME).GetComponent<UILabel>();;
			tempLbl.text = text + " (" + (5 - Core.timesPlayed).ToString() + ")";
		}
	}
}
