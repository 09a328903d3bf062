/*
 * Drives the end-of-game panel. It shows either a winning screen with sunburst, stars, fruit
 * particles and a corner badge, or a losing screen with those effects off, then raises restart or
 * quit events from its buttons. Awake caches child objects and two scene-wide objects. Start wires
 * the buttons, adds the crown timer, builds the four player feedback entries and applies fonts, so
 * AppearOnScreen and StartCrownTimer depend on Start having run. StartCrownTimer starts a short
 * crown animation that OnCrownTimerComplete finishes. UpdateLabels relies on the labels cached in
 * Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using HalliGalli.CoreScript;
using Assets.Scenes.Core.Script;

namespace HalliGalli.MenuScript
{
	public class PlayerWonPanel : MonoBehaviour
	{
		/// <summary>
		/// Handlers of both events receive this panel as sender, together with the EventArgs
		/// created by the button handlers.
		/// </summary>
		public delegate void QuitToMainMenuHandler(object sender, EventArgs data);
		public delegate void RestartGameHandler(object sender, EventArgs data);

		private GameObject QuitButton;
		private GameObject RestartButton;
		private GameObject BuyButton;
		private GameObject PlayerCrown;
		private GameObject CornerPlayerWon;
		private GameObject CornerSunburst;
		private GameObject MiddleSunburst;
		private GameObject[] Stars;
		private ParticleSystem[] WinParticles;
		private GameObject Header;
		private GameObject HeaderLost;
		/// <summary>
		/// Crown tween targets: StartCrownTimer snaps the crown to startPos, and
		/// OnCrownTimerComplete tweens it toward rotPos and endPos.
		/// </summary>
		private Vector3 startPos = new Vector3(90, 300, 0);
		private Vector3 rotPos = new Vector3(72, 115, 0);
		private Quaternion rotQuat = new Quaternion(0, 0, 14f, 0);
		private Vector3 endPos = new Vector3(90, 111, 0);
		/// <summary>
		/// Added in Start; its completion triggers the second half of the crown animation.
		/// </summary>
		private UnityTimer crownTimer;
		/// <summary>
		/// Indexed by player slot; each entry's PlayerFeedback ID equals its index in this list.
		/// </summary>
		private List<GameObject> playerFeedbacks;

		private UILabel headerLabel;
		private UILabel playerLabel;
		private UILabel playerLostLabel;

		public event RestartGameHandler RestartGame;
		public event QuitToMainMenuHandler QuitToMainMenu;

		private void Awake()
		{
			PlayerCrown = base.transform.Search("PlayerCrown").gameObject;
			QuitButton = base.transform.Search("QuitButton").gameObject;
			RestartButton = base.transform.Search("RestartButton").gameObject;

			CornerPlayerWon = base.transform.Search ("Corner_PlayerWon").gameObject;
			CornerSunburst = base.transform.Search ("CornerSunburst").gameObject;
			MiddleSunburst = base.transform.Search ("SunBurstClipPanel").Search ("SunBurst").gameObject;

			Stars = new GameObject[3];
			Stars [0] = base.transform.Search ("Star_Left").gameObject;
			Stars [1] = base.transform.Search ("Star_Front").gameObject;
			Stars [2] = base.transform.Search ("Star_Right").gameObject;

			// These two objects are looked up by name across the whole scene, so the particle
			// systems need not sit under this panel.
			GameObject fire = GameObject.Find ("PlayerWon");
			GameObject fruits = GameObject.Find ("Particles_WinScreen_Fruit");
			WinParticles = new ParticleSystem[5];
			WinParticles [0] = fire.transform.Search ("BellParticles").GetComponent<ParticleSystem> ();
			WinParticles [1] = fruits.transform.Search ("Won_Bananas").GetComponent<ParticleSystem> ();
			WinParticles [2] = fruits.transform.Search ("Won_Grapes").GetComponent<ParticleSystem> ();
			WinParticles [3] = fruits.transform.Search ("Won_Plums").GetComponent<ParticleSystem> ();
			WinParticles [4] = fruits.transform.Search ("Won_Strawberries").GetComponent<ParticleSystem> ();


			Header = base.transform.Search ("Header").gameObject;
			HeaderLost = base.transform.Search ("HeaderLost").gameObject;

			BuyButton = base.transform.Search("BuyButton").gameObject;
			// Hidden at load; nothing in this class shows it again, although Start wires its click
			// handler.
			NGUITools.SetActive (BuyButton, false);

			// Transform.Find with a plain name only checks direct children, so each Label must sit
			// directly under Header or Player.
			headerLabel = base.transform.Find("Header").transform.Find("Label").GetComponent<UILabel>();
			playerLabel = base.transform.Find("Player").transform.Find("Label").GetComponent<UILabel>();
			playerLostLabel = base.transform.Find("Player").transform.Find("LabelLost").GetComponent<UILabel>();
		}

		// Use this for initialization
		void Start ()
		{
			UIEventListener.Get(QuitButton).onClick += OnQuitButtonClick;
			UIEventListener.Get(RestartButton).onClick += OnRestartButtonClick;

			UIEventListener.Get(BuyButton).onClick += OnBuyClicked;
	
			// The timer exists only after Start, so OnDestroy and StartCrownTimer both depend on
			// Start having run.
			crownTimer = gameObject.AddComponent<UnityTimer>();
			crownTimer.Delay = 0.5f;
			crownTimer.RepeatCount = 1;           
			crownTimer.timerComplete += OnCrownTimerComplete;

			// Each entry gets its list index as ID, so P1_feedback is 0 and P4_feedback is 3,
			// matching the player indices used in AppearOnScreen.
			playerFeedbacks = new List<GameObject>();
			playerFeedbacks.Add(transform.FindChild("P1_feedback").gameObject);
			playerFeedbacks[playerFeedbacks.Count - 1].GetComponent<PlayerFeedback>().ID = playerFeedbacks.Count - 1;
			playerFeedbacks.Add(transform.FindChild("P2_feedback").gameObject);
			playerFeedbacks[playerFeedbacks.Count - 1].GetComponent<PlayerFeedback>().ID = playerFeedbacks.Count - 1;
			playerFeedbacks.Add(transform.FindChild("P3_feedback").gameObject);
			playerFeedbacks[playerFeedbacks.Count - 1].GetComponent<PlayerFeedback>().ID = playerFeedbacks.Count - 1;
			playerFeedbacks.Add(transform.FindChild("P4_feedback").gameObject);
			playerFeedbacks[playerFeedbacks.Count - 1].GetComponent<PlayerFeedback>().ID = playerFeedbacks.Count - 1;
			// Applies the current font once the buttons are resolved; UpdateLabels can be called
			// again whenever the font changes.
			UpdateLabels();
		}

		void OnDestroy()
		{
			UIEventListener.Get(QuitButton).onClick -= OnQuitButtonClick;
			UIEventListener.Get(RestartButton).onClick -= OnRestartButtonClick;

			if (crownTimer.Running || crownTimer.Paused)
			{
				crownTimer.ResetTimer();
			}
			crownTimer.timerComplete -= OnCrownTimerComplete;
		}

		/// <summary>
		/// pWin selects the winning or losing look; a player still in the game (gameOver false)
		/// gets a positive feedback only on the winning screen, and such a player's slot picks the
		/// corner for the badge.
		/// </summary>
		public void AppearOnScreen(bool pWin)
		{
			if (pWin)
            {
				Core.soundController.playSoundEffect(SoundController.SoundEffect.GameCongratulations);
                MiddleSunburst.GetComponent<UITexture>().enabled = true;
                for (int i = 0; i < Stars.Length; i++)
                {
                    Stars[i].GetComponent<UISprite>().enabled = true;
                }
				for (int i = 0; i < WinParticles.Length; i++) {
					WinParticles [i].enableEmission = true;
				}
				Header.SetActive(true);
				HeaderLost.SetActive(false);

				playerLabel.enabled = true;
				playerLostLabel.enabled = false;
            }
            else
            {
                MiddleSunburst.GetComponent<UITexture>().enabled = false;
                for (int i = 0; i < Stars.Length; i++)
                {
                    Stars[i].GetComponent<UISprite>().enabled = false;
                }
				for (int i = 0; i < WinParticles.Length; i++) {
					// Clear removes particles already alive, so the losing screen shows none, and
					// disabling emission stops new ones.
					WinParticles [i].Clear ();
					WinParticles [i].enableEmission = false;
				}
				Header.SetActive(false);
				HeaderLost.SetActive(true);

				playerLabel.enabled = false;
				playerLostLabel.enabled = true;
            }
			// Badge and corner sunburst stay hidden while their anchors move, and are shown again
			// below only on a win.
			CornerPlayerWon.GetComponent<UISprite> ().enabled = false;
			CornerSunburst.GetComponent<UITexture> ().enabled = false;
			// Converts NGUI virtual pixels to camera pixels for the anchor offsets: with a camera
			// 1536 pixels high and an activeHeight of 768 the factor is 2, so a sprite 100 wide is
			// offset by 50 * 2 = 100 screen pixels.
			float pixelSizeAdjustment = (float)Core.gameController.winCamera.pixelHeight / NGUITools.FindInParents<UIRoot>(this.gameObject).activeHeight;
			// The player index addresses playerFeedbacks directly, so players.Count must not exceed
			// four. If several players are not game over, the last one decides the corner.
			for (int i = 0; i < PlayersModel.Instance.players.Count; i++)
			{
				// Slots with PlayerType.None are skipped, so their feedback objects are left as
				// they were.
				if (PlayersModel.Instance.players [i].playerType != PlayerVO.PlayerType.None) {
					playerFeedbacks [i].GetComponent<PlayerFeedback> ().ShowWin (pWin && !PlayersModel.Instance.players [i].gameOver);
					if (!PlayersModel.Instance.players [i].gameOver) {
						// Each case pins the badge to that player's corner and shifts it inward by
						// half its sprite size, with the offset signs chosen per corner. It also
						// gives the badge a corner-specific rotation and moves the sunburst to the
						// same corner.
						switch (i) {
						case 0:
							CornerPlayerWon.GetComponent<UIAnchor> ().side = UIAnchor.Side.TopLeft;
							CornerPlayerWon.GetComponent<UIAnchor> ().pixelOffset = new Vector2 ((CornerPlayerWon.GetComponent<UISprite> ().width / 2) * pixelSizeAdjustment, -(CornerPlayerWon.GetComponent<UISprite> ().height / 2) * pixelSizeAdjustment);
							CornerPlayerWon.transform.rotation = Quaternion.Euler (0, 0, 180);
							CornerSunburst.GetComponent<UIAnchor> ().side = UIAnchor.Side.TopLeft;
							break;
						case 1:
							CornerPlayerWon.GetComponent<UIAnchor> ().side = UIAnchor.Side.TopRight;
							CornerPlayerWon.GetComponent<UIAnchor> ().pixelOffset = new Vector2 (-(CornerPlayerWon.GetComponent<UISprite> ().width / 2) * pixelSizeAdjustment, -(CornerPlayerWon.GetComponent<UISprite> ().height / 2) * pixelSizeAdjustment);
							CornerPlayerWon.transform.rotation = Quaternion.Euler (0, 0, 90);
							CornerSunburst.GetComponent<UIAnchor> ().side = UIAnchor.Side.TopRight;
							break;
						case 2:
							CornerPlayerWon.GetComponent<UIAnchor> ().side = UIAnchor.Side.BottomRight;
							CornerPlayerWon.GetComponent<UIAnchor> ().pixelOffset = new Vector2 (-(CornerPlayerWon.GetComponent<UISprite> ().width / 2) * pixelSizeAdjustment, (CornerPlayerWon.GetComponent<UISprite> ().height / 2) * pixelSizeAdjustment);
							CornerPlayerWon.transform.rotation = Quaternion.Euler (0, 0, 0);
							CornerSunburst.GetComponent<UIAnchor> ().side = UIAnchor.Side.BottomRight;
							break;
						case 3:
							CornerPlayerWon.GetComponent<UIAnchor> ().side = UIAnchor.Side.BottomLeft;
							CornerPlayerWon.GetComponent<UIAnchor> ().pixelOffset = new Vector2 ((CornerPlayerWon.GetComponent<UISprite> ().width / 2) * pixelSizeAdjustment, (CornerPlayerWon.GetComponent<UISprite> ().height / 2) * pixelSizeAdjustment);
							CornerPlayerWon.transform.rotation = Quaternion.Euler (0, 0, 270);
							CornerSunburst.GetComponent<UIAnchor> ().side = UIAnchor.Side.BottomLeft;
							break;
						}
					}
				}
			}
			// BroadcastMessage calls Update on every script of these objects and their children,
			// so the anchors apply the new side and offset at once instead of waiting for the next
			// frame.
			CornerPlayerWon.GetComponent<UISprite> ().BroadcastMessage ("Update");
			CornerSunburst.GetComponent<UITexture> ().BroadcastMessage ("Update");
			// On a loss the corner elements stay hidden even though their anchors were updated.
			if (pWin) {
				CornerPlayerWon.GetComponent<UISprite> ().enabled = true;
				CornerSunburst.GetComponent<UITexture> ().enabled = true;
			}
		}

		/// <summary>
		/// Zero-duration tweens snap the crown to its starting pose at once; resetting before
		/// starting makes a repeated call start the wait over.
		/// </summary>
		public void StartCrownTimer() 
	  { 
			TweenPosition.Begin(PlayerCrown, 0, startPos);
			TweenRotation.Begin (PlayerCrown, 0, rotQuat);
			crownTimer.ResetTimer();
			crownTimer.StartTimer();
	  } 
		
		/// <summary>
		/// When the active font is the default one, both headers use cooperBlackOrange with
		/// DefaultColor; any other font is used directly with HeaderColor. Buttons and player
		/// labels always take the current font.
		/// </summary>
		public void UpdateLabels()
		{
			QuitButton.transform.Find ("Label").GetComponent<UILabel> ().font = FontManager.Instance.CurrentFont;
			RestartButton.transform.Find ("Label").GetComponent<UILabel> ().font = FontManager.Instance.CurrentFont;

			headerLabel.font = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackOrange : FontManager.Instance.CurrentFont;
			headerLabel.color = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.HeaderColor;
			playerLabel.font = FontManager.Instance.CurrentFont;
			playerLostLabel.font = FontManager.Instance.CurrentFont;
			HeaderLost.transform.Search("Label").GetComponent<UILabel>().font = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackOrange : FontManager.Instance.CurrentFont;
			HeaderLost.transform.Search("Label").GetComponent<UILabel>().color = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.HeaderColor;
		}

		#region event handlers
	
		/// <summary>
		/// Runs when the crown timer completes, after StartCrownTimer has snapped the crown to
		/// startPos, and animates it over half a second.
		/// </summary>
		private void OnCrownTimerComplete(object sender, EventArgs data) 
		{ 
			TweenPosition.Begin(PlayerCrown, 0.3f, rotPos);
			TweenPosition.Begin(PlayerCrown,0.5f,endPos);
			TweenRotation.Begin (PlayerCrown, 0.5f, new Quaternion());
		}
		
		private void OnRestartButtonClick(GameObject go)
		{
			// The play count is stored before the restart event is raised, so it is saved even if
			// nobody is subscribed.
			Core.preferenceController.TimesPlayed = Core.timesPlayed + 1;
			OnRestartGame(this,new EventArgs());
		}
		
		private void OnRestartGame(object sender, EventArgs data)
		{
			// With no subscribers a click does nothing, not even the click sound.
			if (RestartGame != null) {
				Core.soundController.playSoundEffect (SoundController.SoundEffect.MenuButtonClick);
				RestartGame.Invoke (this, data);
			}
		}

		private void OnQuitButtonClick(GameObject go)
		{
			OnQuitToMainMenu(this,new EventArgs());
		}
		
		private void OnQuitToMainMenu(object sender, EventArgs data)
		{
			if (QuitToMainMenu != null) {
				Core.soundController.playSoundEffect (SoundController.SoundEffect.MenuButtonClick);
				QuitToMainMenu.Invoke(this, data);
			}
		}

		/// <summary>
		/// Reachable only if BuyButton is shown again, since Awake hides it.
		/// </summary>
		private void OnBuyClicked(GameObject go)
		{
			VersionManager.GoToStore ();
		}

		#endregion
	}
}
