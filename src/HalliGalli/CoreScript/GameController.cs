/*
 * Runs one game scene of a card game built around a shared bell. It switches between the player
 * select, play, win and lose states and, inside play, steps through phases such as dealing,
 * discarding, claiming the bell, penalties and stalemate. SetState and SetPhase both undo the
 * outgoing case, run the incoming case and only then store the new value in GameModel, so entry
 * code still sees the previous value. Model, view, bell, timer and AI events arrive in the
 * handlers, which mostly react by calling SetPhase or SetState again. SceneInit is expected to run
 * before play, since it finds the cameras, panels, bell and pause button that most other methods
 * use.
 */
using UnityEngine;
using System;
using TouchScript;
using TouchScript.Debugging;
using HalliGalli.GameScript;
using HalliGalli.MenuScript;
using Assets.Scenes.Game.Script;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// Unity calls Awake, Update and OnGUI on this MonoBehaviour. Everything else runs from
    /// SceneInit, from the pause keys or from subscribed events, so the order of subscribe and
    /// unsubscribe calls decides which handlers are live in each state and phase.
    /// </summary>
    public class GameController : MonoBehaviour {

        /// <summary>
        /// Seconds between two ticks of the deal timer set in Awake. Each tick moves one card, so a
        /// deck of 40 cards would take about 40 × 0.03 = 1.2 seconds to deal.
        /// </summary>
        public const float CARD_MOVE_TO_PILE_DURATION = 0.03f;

        /// <summary>
        /// Pixel gap from the screen edge and from the quadrant edge, used only by the debug layout
        /// in DrawPlayerCards.
        /// </summary>
        private const int MARGIN = 10;

        #region Contextual references:
        public Camera pauseCamera;
        public Camera playerSelectCamera;
        public Camera playCamera;
        public Camera winCamera;
        public Camera uiCamera;
        public GameObject bell;
        public GameObject pauseButton;
        public GameObject pauseScreenPanel;
		public PauseGamePanel pauseScreen;
		public GameObject playerSelectorPanel;
		public PlayersScreen playersScreen;
        public GameObject winScreenPanel;
        public PlayerWonPanel winScreen;
        public DealCardsAnimation dealCardsAnimation;
        /// <summary>
        /// Name matches used by SceneInit with Array.Find over Camera.allCameras. If no camera has
        /// the exact name, Find returns null and the enabled assignment that follows throws.
        /// </summary>
        private Predicate<Camera> pauseCameraFinder = cam => cam.name == "PauseCamera";
		private Predicate<Camera> playerSelectCameraFinder = cam => cam.name == "PlayerSelectCamera";
        private Predicate<Camera> playCameraFinder = cam => cam.name == "PlayCamera";
        private Predicate<Camera> winCameraFinder = cam => cam.name == "WinCamera";
        private Predicate<Camera> uiCameraFinder = cam => cam.name == "UICamera";
        private float currentScreenWidth;
        private float currentScreenHeight;
        private int dealCardsPlayerIndex;														// Used to pinpoint how far dealing cards has progressed.
        private int dealCounter;
        /// <summary>
        /// Index of the player onto whose pile the claim symbol was dropped.
        /// DragSymbolReleased_Handler stores it, and the ObtainProfit and PayPenalty entries read
        /// it. It is -1 until the first drop.
        /// </summary>
        private int targetPlayer = -1;
        /// <summary>
        /// Ticks every CARD_MOVE_TO_PILE_DURATION seconds while dealing; each tick calls DealACard
        /// through DealTimerHandler.
        /// </summary>
        private UnityTimer dealTimer;
        /// <summary>
        /// Two-second countdown started on entering StaleMate. When it fires, StaleMateTimerHandler
        /// sends the face-up cards back to their owners.
        /// </summary>
        private UnityTimer staleMateTimer;
        /// <summary>
        /// Result of the five-of-a-kind test taken when the bell was touched. It decides whether
        /// the later symbol drop leads to ObtainProfit or PayPenalty.
        /// </summary>
        private bool wasValidTouch;
        #endregion

        #region MonoBehaviour implementation:
        private void Awake() {
            // The timers are added as components here, but their tick handlers are attached only
            // in SetState. Until PlayerSelect or Play is entered, a tick reaches no handler of
            // this controller.
            dealTimer = gameObject.AddComponent<UnityTimer>();
            dealTimer.Delay = CARD_MOVE_TO_PILE_DURATION;
            dealTimer.DebugColor = Color.black;
            dealTimer.DebugX = Screen.width / 2;
            dealTimer.DebugY = Screen.height / 2;

            staleMateTimer = gameObject.AddComponent<UnityTimer>();
            // With RepeatCount 1 the stalemate timer is set up to fire once per start. SetPhase
            // starts it again each time StaleMate is entered.
            staleMateTimer.Delay = 2.0f;
            staleMateTimer.RepeatCount = 1;
        }

        private void OnGUI() {
            // all lines below are debug only             
            if (GameModel.Instance == null) {
                return;
            }
            // OnGUI can run before the game model exists, which is why the null check above
            // returns early. The overlay below is drawn only during Play with the debug flag on.
            if (Flags.IsDebug) {
                if (GameModel.Instance.CurrentState == GameModel.State.Play) {
                    if (BGTextures.Instance && BGTextures.Instance.debugFillTex) {
                        // Dark strip across the top eighth of the screen, behind the full deck
                        // listing. On a 600 pixel tall screen it is 600 / 8 - 4 = 71 pixels high,
                        // leaving the area below it for the per-player listings.
                        GUI.DrawTexture(new Rect(10, 10, Screen.width - 20, Screen.height / 8 - 4), BGTextures.Instance.debugFillTex);
                    }
                    GUI.contentColor = Color.white;

                    // Display all cards
                    GUI.Label(new Rect(10, 10, Screen.width - 20, Screen.height / 2), "Cards " + CardsModel.Instance.GameCards.ToShortString(false, true));

                    // Display player cards
                    for (int counter = 0; counter < PlayersModel.Instance.NUMBER_OF_PLAYERS; counter++) {
                        // Seats of type None draw nothing, so only the quadrants of seated players
                        // are filled.
                        DrawPlayerCards(counter);
                    }
                }
            }
        }

        private void Update() {
            if (GameModel.Instance) {
                // In PlayerSelect and Play, Escape toggles the pause overlay. The enabled state of
                // pauseCamera serves as the paused flag, so this key never runs Pause twice in a
                // row.
                switch (GameModel.Instance.CurrentState) {
                    case GameModel.State.PlayerSelect:
                    case GameModel.State.Play:
                        if (pauseCamera.enabled) {
                            if (Input.GetKeyDown(KeyCode.Escape)) {
                                Unpause();
                            }
                        } else {
                            if (Input.GetKeyDown(KeyCode.Escape)) {
                                Pause();
                            }
                        }
                        break;
                    // In Win, Escape acts like the quit button on the win panel and goes straight
                    // back to the main menu.
                    case GameModel.State.Win:
                        if (Input.GetKeyDown(KeyCode.Escape)) {
                            OnQuitToMainMenu(this, new System.EventArgs());
                        }
                        break;
                }
            }
        }
        #endregion

        #region Methods:
        /// <summary>
        /// Maakt de stapels van de spelers aan en start het delen van de kaarten.
        /// </summary>
        public void DealCards() {
            // Cards are dealt from the highest deck index downwards. With 52 cards, the first tick
            // deals index 51 and the last tick deals index 0.
            dealCounter = CardsModel.Instance.GameCards.AmountOfCards - 1;

            // The discard pile references are prepared for every seat, but only seated players get
            // piles below, so the entries for empty seats are not filled here.
            CardsModel.Instance.InitRefDiscardPiles(PlayersModel.Instance.NUMBER_OF_PLAYERS);
            for (int counter = 0; counter < PlayersModel.Instance.NUMBER_OF_PLAYERS; counter++) {
                // Each of the four seats maps to its own fixed pair of deck identifiers. Any index
                // above 3 matches no case and gets no piles.
                switch (counter) {
                    case 0:
                        if (PlayersModel.Instance.players[0].playerType != PlayerVO.PlayerType.None) {
                            PlayersModel.Instance.players[0].playingPile = new Deck(Deck.DeckID.P1_PlayingPile);
                            PlayersModel.Instance.players[0].discardPile = new Deck(Deck.DeckID.P1_DiscardPile);
                            CardsModel.Instance.RefDiscardPiles[0] = PlayersModel.Instance.players[0].discardPile;
                        }
                        break;
                    case 1:
                        if (PlayersModel.Instance.players[1].playerType != PlayerVO.PlayerType.None) {
                            PlayersModel.Instance.players[1].playingPile = new Deck(Deck.DeckID.P2_PlayingPile);
                            PlayersModel.Instance.players[1].discardPile = new Deck(Deck.DeckID.P2_DiscardPile);
                            CardsModel.Instance.RefDiscardPiles[1] = PlayersModel.Instance.players[1].discardPile;
                        }
                        break;
                    case 2:
                        if (PlayersModel.Instance.players[2].playerType != PlayerVO.PlayerType.None) {
                            PlayersModel.Instance.players[2].playingPile = new Deck(Deck.DeckID.P3_PlayingPile);
                            PlayersModel.Instance.players[2].discardPile = new Deck(Deck.DeckID.P3_DiscardPile);
                            CardsModel.Instance.RefDiscardPiles[2] = PlayersModel.Instance.players[2].discardPile;
                        }
                        break;
                    case 3:
                        if (PlayersModel.Instance.players[3].playerType != PlayerVO.PlayerType.None) {
                            PlayersModel.Instance.players[3].playingPile = new Deck(Deck.DeckID.P4_PlayingPile);
                            PlayersModel.Instance.players[3].discardPile = new Deck(Deck.DeckID.P4_DiscardPile);
                            CardsModel.Instance.RefDiscardPiles[3] = PlayersModel.Instance.players[3].discardPile;
                        }
                        break;
                }
            }

            // Dealing itself happens in the timer ticks. DealCards only prepares the piles and
            // starts the countdown, so it returns before any card has moved.
            dealTimer.StartTimer();
        }

        /// <summary>
        /// Wires the freshly loaded scene together and ends by entering PlayerSelect. The cameras,
        /// panels, bell and pause button it looks up by name must exist in the scene, or the
        /// following member accesses throw.
        /// </summary>
        public void SceneInit() {
            currentScreenWidth = Screen.width;
            currentScreenHeight = Screen.height;

            #region Search references:
            playerSelectCamera = Array.Find(Camera.allCameras, playerSelectCameraFinder);
            playCamera = Array.Find(Camera.allCameras, playCameraFinder);
            winCamera = Array.Find(Camera.allCameras, winCameraFinder);
            pauseCamera = Array.Find(Camera.allCameras, pauseCameraFinder);
            uiCamera = Array.Find(Camera.allCameras, uiCameraFinder);

            // All cameras start disabled. SetState then enables only those the entered state
            // needs, such as the select, play and UI cameras for PlayerSelect.
            playerSelectCamera.enabled = false;
            playCamera.enabled = false;
            winCamera.enabled = false;
            pauseCamera.enabled = false;
            uiCamera.enabled = false;

			// Player select screen.
			playerSelectorPanel = GameObject.Find("PlayerSelectPanel");
            playersScreen = playerSelectorPanel.GetComponent<PlayersScreen>();

            // ALWAYS exclude winScreenPanel from buttons with tag "canReceiveInput"
            winScreenPanel = GameObject.Find("WonPanel");
            winScreen = winScreenPanel.GetComponent<PlayerWonPanel>();
            // Input on the win panel stays off until SetState enters Win or Lose, which enable it
            // again.
            InputUtils.DisableInput(winScreenPanel);

            // ALWAYS exclude pauseScreenPanel from buttons with tag "canReceiveInput"
            pauseScreenPanel = GameObject.Find("PausePanel");
            pauseScreen = pauseScreenPanel.GetComponent<PauseGamePanel>();
            // Unpause is used here as a reset: it leaves the pause panel without input, hides the
            // pause camera and removes any pause panel subscriptions, so the scene starts
            // unpaused. dealCardsAnimation is looked up only further down, which is why Unpause
            // checks it for null.
            Unpause();

            pauseButton = GameObject.Find("PauseButton");
            // The pause button and bell subscriptions last for the whole scene and are removed
            // only in OnQuitToMainMenu.
            pauseButton.GetComponent<PauseButton>().MouseDown += new PauseButton.MouseDownHandler(PauseMouseDown_Handler);

            bell = GameObject.Find("TheBell");
            bell.GetComponent<SimpleBellScript>().TouchDown += new SimpleBellScript.TouchDownHandler(BellMouseDown_Handler);
            bell.GetComponent<SimpleBellScript>().DragSymbolReleased += new SimpleBellScript.DragSymbolReleasedHandler(DragSymbolReleased_Handler);
            
            var mouseInput = GameObject.Find("TouchScriptObject").GetComponent<TouchScript.InputSources.MouseInput>();
            // Mouse input and the touch debugger are switched purely by the global flags.
            mouseInput.enabled = Flags.UseMouseInGame;
            var touchDebugger = GameObject.Find("TouchScriptObject").GetComponent<TouchScript.Debugging.TouchDebugger>();
            touchDebugger.enabled = Flags.ShowInGameTouchVisuals;

            // OnCardsViewStarted removes this subscription the first time it runs, so the select
            // buttons are placed once.
            GameObject.Find("CardsViewObject").GetComponent<CardsView>().Started += new CardsView.StartedHandler(OnCardsViewStarted);

            dealCardsAnimation = GameObject.Find("DealCardsAnimation").GetComponent<DealCardsAnimation>();

            #endregion

            // Entering PlayerSelect attaches the deal timer handler and the StartGame handler,
            // which later leads into Play.
            SetState(GameModel.State.PlayerSelect);
        }

        public void Load() {
            throw new NotImplementedException("Load moet nog ingevuld worden! Voor Win8 als het spel terug uit standby komt.");
        }

        public void Save() {
            throw new NotImplementedException("Load moet nog ingevuld worden! Voor Win8 als het spel in standby gaat (uit geheugen verwijderd wordt).");
        }

        /// <summary>
        /// Lets every seat flip its top card at once. It is used when DetermineFirstPlayer is
        /// entered.
        /// </summary>
        private void ActivateTopCards() {
            CardsModel.Instance.ActivateAllTopCards(PlayersModel.Instance.TopIndicesPlayingPiles);
        }

        /// <summary>
        /// Deals a single card to the next active player; called on every tick of the deal timer.
        /// </summary>
        private void DealACard() {
            // Empty seats are skipped first, so the card always goes to a seated player.
            NextPlayerToDealACard();

            // Detach the card from the deck in the model and attach it to the card piles and models instance.
            PlayersModel.Instance.GivePlayerCard(dealCardsPlayerIndex, CardsModel.Instance.GameCards.GetCardAt(dealCounter), true);
            CardsModel.Instance.MoveCardToPlayersPlayingPile(dealCounter);

            // Adjust the visuals.
            CardsView.Instance.SetTextMesh(dealCardsPlayerIndex, PlayersModel.Instance.PlayingPileAmountOfCards(dealCardsPlayerIndex).ToString());

            // Countdown trace with three cards: the ticks deal indices 2, 1 and 0, the counter
            // drops to -1 and the deal timer is reset. After that, the counter holds the card
            // count again.
            dealCounter--;
            if (dealCounter < 0) {
                dealCounter = CardsModel.Instance.GameCards.AmountOfCards;
                dealTimer.ResetTimer();
            }

            // The seat moves on after every card and wraps from the last seat to 0. With only
            // seats 0 and 2 seated in a four-seat game, cards go to 0, 2, 0, 2, because
            // NextPlayerToDealACard skips seats 1 and 3 on the next tick.
            dealCardsPlayerIndex++;
            if (dealCardsPlayerIndex >= PlayersModel.Instance.NUMBER_OF_PLAYERS) {
                dealCardsPlayerIndex = 0;
            }
        }

        /// <summary>
        /// Print out the cards with OnGUI's GUI.Label.
        /// </summary>
        /// <param name="pPlayerID">Index of the player.</param>
        private void DrawPlayerCards(int pPlayerID) {
            if (PlayersModel.Instance.players[pPlayerID].playerType != PlayerVO.PlayerType.None) {
                float posX1 = 0, posY1 = 0, posX2 = 0, posY2 = 0;

                // Seats are laid out clockwise from the top left: seat 0 top left, 1 top right, 2
                // bottom right, 3 bottom left. On an 800 × 600 screen, seat 1 gets x = 400 + 10 =
                // 410, its playing pile row at y = 10 + 75 = 85 and its discard row at y = 10 +
                // 150 + 20 = 180.
                switch (pPlayerID) {
                    case 0:
                        posX1 = MARGIN; posY1 = MARGIN + (Screen.height / 8);
                        posX2 = MARGIN; posY2 = MARGIN + (Screen.height / 8) * 2 + 20;
                        break;
                    case 1:
                        posX1 = Screen.width / 2 + MARGIN; posY1 = MARGIN + (Screen.height / 8);
                        posX2 = Screen.width / 2 + MARGIN; posY2 = MARGIN + (Screen.height / 8) * 2 + 20;
                        break;
                    case 2:
                        posX1 = Screen.width / 2 + MARGIN; posY1 = Screen.height / 2 + MARGIN + (Screen.height / 8);
                        posX2 = Screen.width / 2 + MARGIN; posY2 = Screen.height / 2 + MARGIN + (Screen.height / 8) * 2 + 20;
                        break;
                    case 3:
                        posX1 = MARGIN; posY1 = Screen.height / 2 + MARGIN + (Screen.height / 8);
                        posX2 = MARGIN; posY2 = Screen.height / 2 + MARGIN + (Screen.height / 8) * 2 + 20;
                        break;
                }

                // Display playing pile cards
                if (BGTextures.Instance && BGTextures.Instance.debugFillTex) {
                    GUI.DrawTexture(new Rect(posX1, posY1, Screen.width / 2 - 20, Screen.height / 8 + 20 - 2), BGTextures.Instance.debugFillTex);
                }
                GUI.contentColor = Color.white;

                GUI.Label(new Rect(posX1, posY1, Screen.width / 2 - 20, Screen.height / 2 - 20), "PP " + PlayersModel.Instance.players[pPlayerID].playingPile.ToShortString(false, true));

                // Display discard pile cards
                if (BGTextures.Instance && BGTextures.Instance.debugFillTex) {
                    GUI.DrawTexture(new Rect(posX2, posY2, Screen.width / 2 - 20, Screen.height / 8 + 20 - 2), BGTextures.Instance.debugFillTex);
                }
                GUI.contentColor = Color.white;

                GUI.Label(new Rect(posX2, posY2, Screen.width / 2 - 20, Screen.height / 2 - 20), "DP " + PlayersModel.Instance.players[pPlayerID].discardPile.ToShortString(false, true));
            }
        }

        /// <summary>
        /// Recursively skips seats of type None, wrapping from the last seat to 0, and stops at the
        /// first seated player. At least one seat must be seated, because with none the recursion
        /// never reaches a stop.
        /// </summary>
        private void NextPlayerToDealACard() {
            if (PlayersModel.Instance.players[dealCardsPlayerIndex].playerType == PlayerVO.PlayerType.None) {
                dealCardsPlayerIndex++;
                if (dealCardsPlayerIndex >= PlayersModel.Instance.NUMBER_OF_PLAYERS) {
                    dealCardsPlayerIndex = 0;
                }
                NextPlayerToDealACard();
            }
        }

        /// <summary>
        /// Opens the pause overlay and freezes whatever is running in the current state; Unpause
        /// undoes each step. The pause panel events are subscribed here and removed there, so they
        /// reach this controller only while the overlay is up.
        /// </summary>
        private void Pause() {
            // Register the UI components:
            pauseScreen.ResumeGame += new PauseGamePanel.ResumeGameHandler(OnResumeGame);
            pauseScreen.RestartGame += new PauseGamePanel.RestartGameHandler(OnGameRestarted);
            pauseScreen.QuitToMainMenu += new PauseGamePanel.QuitToMainMenuHandler(OnQuitToMainMenu);

            switch (GameModel.Instance.CurrentState) {
                case GameModel.State.Play:
                    // Pause models:
                    GameModel.Instance.isGamePaused = true;

                    // Running card tweens are frozen only when the iTween list has any entries.
                    if(iTween.tweens.Count > 0) {
                        iTweenHelper.Pause();
                    }
                   
                    // Bell touches are blocked only in the two phases where the bell may be rung.
                    // Unpause re-enables them for the same phases.
                    switch (GameModel.Instance.CurrentPhase) {
                        case GameModel.Phase.Discard:
                            bell.GetComponent<SimpleBellScript>().CanReceiveTouch = false;
                            break;
                        case GameModel.Phase.StaleMate:
                            bell.GetComponent<SimpleBellScript>().CanReceiveTouch = false;
                            break;
                    }
                    if (bell) {
                        bell.GetComponent<SimpleBellScript>().Pause();
                    }
                    // Timers are paused only while running, so Unpause can use their Paused flags
                    // to resume just the ones stopped here.
                    if (dealTimer.Running) {
                        dealTimer.PauseTimer();
                    }
                    if (staleMateTimer.Running) {
                        staleMateTimer.PauseTimer();
                    }
                    PlayersModel.Instance.Pause();

                    // Pause views:
                    CardsView.Instance.Pause();
                    // Restarting is offered from the pause panel during play but hidden during
                    // player select, where no game has been dealt yet.
                    if (!pauseScreen.ShowRestart) {
                        pauseScreen.ShowRestart = true;
                    }
                    break;
                case GameModel.State.PlayerSelect:
                    InputUtils.DisableInput(playerSelectorPanel);
                    playersScreen.Pause();
                    if (pauseScreen.ShowRestart) {
                        pauseScreen.ShowRestart = false;
                    }
                    break;
            }

            dealCardsAnimation.Pause();
            PopUpContainer.Instance.Pause();

            // Core.adController may be null, so the advert is shown only when an ad controller
            // exists. Unpause hides it under the same check.
            if (Core.adController != null) {
                Core.adController.ShowAd();
            }

            // Input on the pause panel is enabled last, after everything underneath has been
            // frozen. The pause camera then acts as the paused flag read by Update and
            // PauseMouseDown_Handler.
            InputUtils.EnableInput(pauseScreenPanel);
            pauseCamera.enabled = true;
        }

        /// <summary>
        /// Closes the overlay and undoes Pause. Removing a delegate that is not subscribed does
        /// nothing in C#, so Unpause may also run without a preceding Pause, as SceneInit and
        /// OnGameRestarted use it.
        /// </summary>
        private void Unpause() {
            // Remove the UI registrations:
            pauseScreen.ResumeGame -= new PauseGamePanel.ResumeGameHandler(OnResumeGame);
            pauseScreen.RestartGame -= new PauseGamePanel.RestartGameHandler(OnGameRestarted);
            pauseScreen.QuitToMainMenu -= new PauseGamePanel.QuitToMainMenuHandler(OnQuitToMainMenu);

            switch (GameModel.Instance.CurrentState) {
                case GameModel.State.Play:
                    // Besides undoing Pause, each phase gets back the input it needs: the current
                    // player's top card in Discard, the bell in Discard and StaleMate, and every
                    // top card in DetermineFirstPlayer.
                    switch (GameModel.Instance.CurrentPhase) {
                        case GameModel.Phase.Discard:
                            bell.GetComponent<SimpleBellScript>().CanReceiveTouch = true;
                            CardsView.Instance.ActivateTopCard(PlayersModel.Instance.currentPlayer, PlayersModel.Instance.TopIndicesPlayingPiles[PlayersModel.Instance.currentPlayer]);
                            break;
                        case GameModel.Phase.StaleMate:
                            bell.GetComponent<SimpleBellScript>().CanReceiveTouch = true;
                            break;
                        case GameModel.Phase.DetermineFirstPlayer:
                            CardsModel.Instance.ActivateAllTopCards(PlayersModel.Instance.TopIndicesPlayingPiles);
                            break;
                    }
                    if (bell) {
                        bell.GetComponent<SimpleBellScript>().Unpause();
                    }
                    PlayersModel.Instance.Unpause();

                    // Unpause views:
                    CardsView.Instance.Unpause();
                    // Only timers reporting Paused are resumed; an idle timer is left alone.
                    if (dealTimer.Paused) {
                        dealTimer.ResumeTimer();
                    }
                    if (staleMateTimer.Paused) {
                        staleMateTimer.ResumeTimer();
                    }

                    // Unpause models:
                    GameModel.Instance.isGamePaused = false;

                    if (iTween.tweens.Count > 0) {
                        iTweenHelper.Resume();
                    }
                    break;
                case GameModel.State.PlayerSelect:
                    InputUtils.EnableInput(playerSelectorPanel);
                    playersScreen.Unpause();
                    break;
            }

            if (dealCardsAnimation != null) {
                dealCardsAnimation.Unpause(PlayersModel.Instance.PlayersActive);
            }
            PopUpContainer.Instance.Unpause();

            if (Core.adController != null) {
                Core.adController.HideAd();
            }

            InputUtils.DisableInput(pauseScreenPanel);
            pauseCamera.enabled = false;
        }

        /// <summary>
        /// Refreshes the card count shown for each seated player. A player who is out shows 0
        /// instead of the model's pile count.
        /// </summary>
        private void SyncPlayingPileCardAmounts() {
            for (int playerCounter = 0; playerCounter < PlayersModel.Instance.NUMBER_OF_PLAYERS; playerCounter++) {
                if (PlayersModel.Instance.players[playerCounter].playerType != PlayerVO.PlayerType.None) {
                    if (PlayersModel.Instance.players[playerCounter].gameOver) {
                        CardsView.Instance.SetTextMesh(playerCounter, "0");
                    } else {
                        CardsView.Instance.SetTextMesh(playerCounter, PlayersModel.Instance.PlayingPileAmountOfCards(playerCounter).ToString());
                    }
                }
            }
        }
        #endregion

        #region Event handling:
        /// <summary>
        /// On an interaction by a human or AI player of the bell trigger, the touch on the bell will be checked to see if it is correct or not.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">Data.</param>
        private void BellMouseDown_Handler(object sender, System.EventArgs data) {
            // Only Discard and StaleMate react to the bell; a touch in any other phase, such as
            // Claim, is ignored. Both cases stop AI thinking, hide the turn indicators, rewind
            // card animations for all players (-1) and record whether five of a kind is showing
            // before moving to Claim.
            switch (GameModel.Instance.CurrentPhase) {
                case GameModel.Phase.Discard:
                    PlayersModel.Instance.CancelAllAIThinking();
                    CardsView.Instance.HideAllActivePlayerIndicators();
                    CardsView.Instance.RewindAnimations(-1, PlayersModel.Instance.TopIndicesPlayingPiles);
                    wasValidTouch = CardsModel.Instance.AreThereFiveOfAKind();
                    if (wasValidTouch) {
                        Core.soundController.playSoundEffect(SoundController.SoundEffect.GameBellRinging);
                        bell.GetComponent<SimpleBellScript>().CorrectRingAnimation();
                    } else {
                        Core.soundController.playSoundEffect(SoundController.SoundEffect.GameBellMistake);
                        bell.GetComponent<SimpleBellScript>().WrongRingAnimation();
                    }
                    SetPhase(GameModel.Phase.Claim);
                    break;
                case GameModel.Phase.StaleMate:
                    PlayersModel.Instance.CancelAllAIThinking();
                    CardsView.Instance.HideAllActivePlayerIndicators();
                    CardsView.Instance.RewindAnimations(-1, PlayersModel.Instance.TopIndicesPlayingPiles);
                    wasValidTouch = CardsModel.Instance.AreThereFiveOfAKind();
                    if (wasValidTouch) {
                        Core.soundController.playSoundEffect(SoundController.SoundEffect.GameBellRinging);
                        bell.GetComponent<SimpleBellScript>().CorrectRingAnimation();
                    } else {
                        Core.soundController.playSoundEffect(SoundController.SoundEffect.GameBellMistake);
                        bell.GetComponent<SimpleBellScript>().WrongRingAnimation();
                    }
                    // The stalemate countdown is reset before Claim starts. The Claim entry in
                    // SetPhase also resets it if it is still running.
                    staleMateTimer.ResetTimer();
                    SetPhase(GameModel.Phase.Claim);
                    break;
            }
        }

        /// <summary>
        /// This model delegate will do the required containement of cards in the deck of the player data. Afterwards, will request the game's view to update the cards visually accordingly.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="data">Data containing the flipped card.</param>
        private void CardFlipped_Handler(object sender, CardEventArgs data) {
            // Discard the played cards.
            PlayersModel.Instance.DiscardFromAnimation(data.CardVO);

            // Adjust the visuals of the discarded card.
            CardsView.Instance.SyncCards(CardsModel.Instance.GameCards, data.CardVO);
        }

        /// <summary>
        /// One-shot handler subscribed on entering ObtainProfit. Once the won cards reach the
        /// winner's pile, it removes itself, lets the current player flip again and returns to
        /// Discard.
        /// </summary>
        private void CardsArrivedAtWinner_Handler(object sender, System.EventArgs data) {
            CardsView.Instance.CardsArrivedAtWinner -= new CardsView.CardsArrivedAtWinnerHandler(CardsArrivedAtWinner_Handler);
            CardsView.Instance.ActivateTopCard(PlayersModel.Instance.currentPlayer, PlayersModel.Instance.TopIndicesPlayingPiles[PlayersModel.Instance.currentPlayer]);
            SetPhase(GameModel.Phase.Discard);
        }

        /// <summary>
        /// Subscribed while in DealingCards. The SetPhase call here leaves that phase, and its exit
        /// case removes this subscription.
        /// </summary>
        private void CardsHaveBeenDealt_Handler(object sender, System.EventArgs data) {
            SetPhase(GameModel.Phase.DetermineFirstPlayer);
        }
        
        /// <summary>
        /// Same one-shot pattern as CardsArrivedAtWinner_Handler, subscribed on entering
        /// PayPenalty.
        /// </summary>
        private void CardsReachedOwnPile_Handler(object sender, System.EventArgs data) {
            CardsView.Instance.CardsReachedOwnPile -= new CardsView.CardsReachedOwnPileHandler(CardsReachedOwnPile_Handler);
            CardsView.Instance.ActivateTopCard(PlayersModel.Instance.currentPlayer, PlayersModel.Instance.TopIndicesPlayingPiles[PlayersModel.Instance.currentPlayer]);
            print("<color=#0080FF>discard action</color>");
            SetPhase(GameModel.Phase.Discard);
        }

        /// <summary>
        /// Attached to the deal timer in SetState each time PlayerSelect is entered.
        /// </summary>
        private void DealTimerHandler(object sender, EventArgs e) {
            DealACard();
        }

        /// <summary>
        /// Ends a claim. The drop target becomes targetPlayer, then wasValidTouch from the earlier
        /// bell touch picks the reward or the penalty phase.
        /// </summary>
        private void DragSymbolReleased_Handler(object sender, PlayerEventArgs data) {
            targetPlayer = data.PlayerID;
            if (wasValidTouch) {
                SetPhase(GameModel.Phase.ObtainProfit);
            } else {
                SetPhase(GameModel.Phase.PayPenalty);
            }
        }
        
        /// <summary>
        /// During DetermineFirstPlayer, the first card anyone discards starts normal play by
        /// switching to Discard. In Discard, a discard only plays the sound and updates that
        /// player's count.
        /// </summary>
        protected void OnCardDiscarded(object sender, PlayerEventArgs e) {
            switch (GameModel.Instance.CurrentPhase) {
                case GameModel.Phase.DetermineFirstPlayer:
                    Core.soundController.playSoundEffect(SoundController.SoundEffect.GameCardFlick);
                    CardsView.Instance.SetTextMesh(PlayersModel.Instance.currentPlayer, PlayersModel.Instance.PlayingPileAmountOfCards(PlayersModel.Instance.currentPlayer).ToString());
                    CardsView.Instance.RewindAnimations(PlayersModel.Instance.currentPlayer, PlayersModel.Instance.TopIndicesPlayingPiles);
                    SetPhase(GameModel.Phase.Discard);  
                    break;
                case GameModel.Phase.Discard:
                    Core.soundController.playSoundEffect(SoundController.SoundEffect.GameCardFlick);
                    CardsView.Instance.SetTextMesh(PlayersModel.Instance.currentPlayer, PlayersModel.Instance.PlayingPileAmountOfCards(PlayersModel.Instance.currentPlayer).ToString());
                    break;
            }
        }

        /// <summary>
        /// One-shot completion of the stalemate return animation. The model gives the face-up cards
        /// back and shuffles them, and the view is rebuilt for the remaining players. Entering
        /// Discard while the phase is still StaleMate then disables the top cards and advances the
        /// player.
        /// </summary>
        private void OnCardsMovedBackToPlayingPiles(object sender, System.EventArgs data) {
            CardsView.Instance.CardsMovedBackToPlayingPiles -= new CardsView.CardsMovedBackToPlayingPilesHandler(OnCardsMovedBackToPlayingPiles);
            PlayersModel.Instance.ReturnCardsToOwnersAndShuffleThem();
            CardsView.Instance.ResetCards(PlayersModel.Instance.RemainingPlayers);
            CardsView.Instance.SyncCards(CardsModel.Instance.GameCards, null); // Update the cards in all piles.
            CardsView.Instance.DisableAllCards();
            CardsView.Instance.ActivateTopCard(PlayersModel.Instance.currentPlayer, PlayersModel.Instance.TopIndicesPlayingPiles[PlayersModel.Instance.currentPlayer]);
            SyncPlayingPileCardAmounts();
            SetPhase(GameModel.Phase.Discard);
        }

        private void OnConsequenceHandled(object sender, PlayerEventArgs e) {
            // The game is won when exactly one player remains; with more players left, this
            // handler changes nothing.
            if (PlayersModel.Instance.RemainingPlayers.Count == 1) {
                SetState(GameModel.State.Win);
            }
        }

        private void OnGameStarted(object sender, System.EventArgs data) {
            SetState(GameModel.State.Play);
        }

        /// <summary>
        /// Restarts from the pause panel or the win/lose panel. dealCounter is not reset here,
        /// because DealCards recomputes it when Play is entered again.
        /// </summary>
        private void OnGameRestarted(object sender, System.EventArgs data) {
            // Kill tweens.
            iTweenHelper.Stop();

            // Timertjes revert.
            dealTimer.ResetTimer();
            if (staleMateTimer.Running || staleMateTimer.Paused) {
                staleMateTimer.ResetTimer();
            }

            // Reset deal cards.
            dealCardsPlayerIndex = 0;

            // Reset hidden stuff.
            CardsView.Instance.HideAllStackShadows();

            // Reset normal state stuff.
            Unpause();

            // Reset colour of profile background.
            PlayersBGView.Instance.AssignPlayerBackgrounds(PlayersModel.Instance.players);

            bell.GetComponent<SimpleBellScript>().Reset();
            dealCardsAnimation.Reset();
            PopUpContainer.Instance.Reset();

            // SetState(Play) first runs the exit of the current state, which removes the Play or
            // Win/Lose subscriptions, and then adds the Play ones again. Restarting from inside
            // Play therefore leaves no handler attached twice, and the models are reset and the
            // cards dealt again.
            SetState(GameModel.State.Play);
        }

        /// <summary>
        /// Runs after each turn change. A stalemate hands over to StaleMate; otherwise the new
        /// current player's top card is enabled and, unless that player is out, marked as active.
        /// AI players are then told whether five of a kind is currently showing.
        /// </summary>
        private void OnPlayerChanged(object sender, PlayerEventArgs e) {
            if (PlayersModel.Instance.IsStaleMate) {
                SetPhase(GameModel.Phase.StaleMate);
            } else {
                CardsView.Instance.ActivateTopCard(PlayersModel.Instance.currentPlayer, PlayersModel.Instance.TopIndicesPlayingPiles[PlayersModel.Instance.currentPlayer]);
                
                if (!PlayersModel.Instance.players[PlayersModel.Instance.currentPlayer].gameOver)
                {
                    CardsView.Instance.ShowActivePlayerIndicator(PlayersModel.Instance.currentPlayer);
                }
                
            }
            PlayersModel.Instance.MakeAIThink(CardsModel.Instance.AreThereFiveOfAKind(), "onplayerchanged event, triggered by nextplayer");
        }

        /// <summary>
        /// Updates the out player's stack and background and hides an AI player's hand. The game
        /// ends as lost once no human player is still active.
        /// </summary>
        private void OnPlayerGameOver(object sender, PlayerEventArgs data) {
            if (data.PlayerID == PlayersModel.Instance.currentPlayer) {
                print("<b><color=#FF0000>!!!!!</color> Possible problem in the past <color=#FF0000>!!!!!</color></b>");                
            }
            CardsView.Instance.SetEmptyCardStackGameOver(data.PlayerID);
            PlayersBGView.Instance.SetGameOverTexture(data.PlayerID);
            if (PlayersModel.Instance.players[data.PlayerID].playerType == PlayerVO.PlayerType.AI)
            {
                AIsView.Instance.HideHand(data.PlayerID);
            }
            if (PlayersModel.Instance.IsStaleMate) print("stalemate");
            if (!PlayersModel.Instance.AreThereStillActiveHumanPlayers) {
                SetPhase(GameModel.Phase.Lose);
            }
        }

        private void OnResumeGame(object sender, System.EventArgs data) {
            Unpause();
        }

        /// <summary>
        /// Shared quit path for Escape on the win screen and for the quit buttons on the pause and
        /// win/lose panels. A paused game is unpaused first, so the pause overlay's subscriptions
        /// and advert are undone before the scene changes.
        /// </summary>
        private void OnQuitToMainMenu(object sender, System.EventArgs data) {
            GameModel.Instance.isGameStopped = true;

            if (GameModel.Instance.isGamePaused) {
                Unpause();
            }

            // Kill timers.
            dealTimer.ResetTimer();

            // Reset deal cards.
            dealCardsPlayerIndex = 0;
            dealCounter = 0;
            // Tick handlers and the scene-long bell and pause button subscriptions are removed, so
            // the timers and the bell no longer call into this controller after the menu scene is
            // requested.
            dealTimer.timer -= new UnityTimer.TimerHandler(DealTimerHandler);
            staleMateTimer.timer -= new UnityTimer.TimerHandler(StaleMateTimerHandler);
            iTweenHelper.Stop();
            iTween.tweens.Clear();

            // Remove UI registrations.
            pauseButton.GetComponent<PauseButton>().MouseDown -= new PauseButton.MouseDownHandler(PauseMouseDown_Handler);
            bell.GetComponent<SimpleBellScript>().TouchDown -= new SimpleBellScript.TouchDownHandler(BellMouseDown_Handler);
            bell.GetComponent<SimpleBellScript>().DragSymbolReleased -= new SimpleBellScript.DragSymbolReleasedHandler(DragSymbolReleased_Handler);

            // SetPhase(None) runs the exit case of the current phase. SetState(None) runs the exit
            // case of the current state, removing its model and panel subscriptions.
            SetPhase(GameModel.Phase.None);
            SetState(GameModel.State.None);

            PlayersModel.Instance.ClearPlayers();
            Core.sceneController.PreloadScene(SceneController.MENU_SCENE);
            
        }

        /// <summary>
        /// Ignored while the overlay is already open, which keeps Pause from subscribing the pause
        /// panel handlers twice.
        /// </summary>
        private void PauseMouseDown_Handler(object sender, System.EventArgs data) {
            if (pauseCamera.enabled) {
                return;
            }
            Core.soundController.playSoundEffect(SoundController.SoundEffect.GameOpenPauseMenu);
            Pause();
        }

        /// <summary>
        /// A delegate method on the staleMateTimer that moves cards back to the hands of the players.
        /// </summary>
        /// <param name="sender">The UnityTimer instance.</param>
        /// <param name="e">Event args for current event.</param>
        private void StaleMateTimerHandler(object sender, System.EventArgs e) {
            // Fires at the end of a stalemate countdown. The completion handler is attached right
            // after the animation starts; then the turn passes on and the timer is reset for the
            // next stalemate.
            CardsView.Instance.MoveCardsBackToPlayersPlayingPiles(PlayersModel.Instance.RemainingPlayers);
            CardsView.Instance.CardsMovedBackToPlayingPiles += new CardsView.CardsMovedBackToPlayingPilesHandler(OnCardsMovedBackToPlayingPiles);
            PlayersModel.Instance.NextPlayer("stalematetimer");
            staleMateTimer.ResetTimer();
        }

        /// <summary>
        /// Do the stuff when CardsView indicats it's ready.
        /// </summary>
        /// <param name="sender">Object that send the event.</param>
        /// <param name="data">Data related to the event.</param>
        private void OnCardsViewStarted(object sender, System.EventArgs data) {
            GameObject.Find("CardsViewObject").GetComponent<CardsView>().Started -= new CardsView.StartedHandler(OnCardsViewStarted);
            CardsView.Instance.HideAllActivePlayerIndicators();
            // The select buttons are laid over the playing pile positions, so CardsView must have
            // started before they can be placed.
            playersScreen.SetPlayerSelectButtons(CardsView.Instance.PlayingPileRect, CardsView.playingPileRotations);
        }

        /// <summary>
        /// A field on AIModel was set because an AI instance did not find an advantage in making a meaningful move.
        /// </summary>
        /// <param name="sender">Contains a ref to AIModel.</param>
        /// <param name="data">Data associated with the event.</param>
        private void OnAIDiscarded(object sender, System.EventArgs data) {
            // AI discards go through the same top-card touch path as a human, with playCamera
            // passed along.
            CardsModel.Instance.VirtuallyTouchTopCard((sender as AIModel).PlayerID, PlayersModel.Instance.TopIndicesPlayingPiles, playCamera);
        }

        /// <summary>
        /// The decision was made to let the AI hit the bell.
        /// </summary>
        /// <param name="sender">Contains a ref to the AIModel instance.</param>
        /// <param name="data">Data associated with the event.</param>
        private void OnAIHittingTheBell(object sender, System.EventArgs data) {
            int playerID = (sender as AIModel).PlayerID;

            // If there are no cards for two AI players, is on the verge of deadlocking.
            if (PlayersModel.Instance.RemainingPlayers.Count <= 2 && CardsModel.Instance.TotalAmountOfDiscardedCards <= 0) {
                PlayersModel.Instance.PreventGameFromLockingUp(playerID);
                return;
            }

            // Force the bell instance to act as if was touched on a specified position.
            var targetLocation = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            int fingerID = 0;
            // Other AI players have their thinking cancelled before this player's virtual touch is
            // sent.
            PlayersModel.Instance.CancelAIThinkingExcept(playerID);
            // Each AI seat touches the bell with its own negative finger id, from -5 to -8, at a
            // point 10% of the way from the screen centre toward its corner of the playing pile
            // area. With the centre at (400, 300) and seat 0's corner at (100, 500), the touch
            // lands at (370, 320).
            switch (playerID) {
                case 0:
                    fingerID = -5;
                    targetLocation = Vector2.Lerp(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), new Vector2(CardsView.Instance.PlayingPileRect.xMin, CardsView.Instance.PlayingPileRect.yMax), 0.1f);
                    break;
                case 1:
                    fingerID = -6;
                    targetLocation = Vector2.Lerp(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), new Vector2(CardsView.Instance.PlayingPileRect.xMax, CardsView.Instance.PlayingPileRect.yMax), 0.1f);
                    break;
                case 2:
                    fingerID = -7;
                    targetLocation = Vector2.Lerp(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), new Vector2(CardsView.Instance.PlayingPileRect.xMax, CardsView.Instance.PlayingPileRect.yMin), 0.1f);
                    break;
                case 3:
                    fingerID = -8;
                    targetLocation = Vector2.Lerp(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), new Vector2(CardsView.Instance.PlayingPileRect.xMin, CardsView.Instance.PlayingPileRect.yMin), 0.1f);
                    break;
            }
            bell.GetComponent<SimpleBellScript>().VirtuallyTouch(playerID, new TouchPoint(fingerID, targetLocation));
        }

        /// <summary>
        /// The decision was made to to let the AI hit the bell and claim the profit, if there is any.
        /// </summary>
        /// <param name="sender">Contains a ref to the AIModel instance.</param>
        /// <param name="data">Data associated with the event.</param>
        private void OnAIClaimingTheBell(object sender, System.EventArgs data) {
            // The drag starts 25 pixels off the screen centre, diagonally toward the AI's corner,
            // and ends at the matching corner of the playing pile area. Its y is mirrored against
            // Screen.height: on a 600 pixel tall screen, a rect y of 100 becomes 500.
            Vector2 startLocation = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            Vector2 targetLocation = Vector2.zero;
            int fingerID = 0;
            switch ((sender as AIModel).PlayerID) {
                case 0:
                    fingerID = -5;
                    startLocation = new Vector2(startLocation.x - 25, startLocation.y + 25);
                    targetLocation = new Vector2(CardsView.Instance.PlayingPileRect.x, Screen.height - CardsView.Instance.PlayingPileRect.y);
                    break;
                case 1:
                    fingerID = -6;
                    startLocation = new Vector2(startLocation.x + 25, startLocation.y + 25);
                    targetLocation = new Vector2(CardsView.Instance.PlayingPileRect.xMax, Screen.height - CardsView.Instance.PlayingPileRect.y);
                    break;
                case 2:
                    fingerID = -7;
                    startLocation = new Vector2(startLocation.x + 25, startLocation.y - 25);
                    targetLocation = new Vector2(CardsView.Instance.PlayingPileRect.xMax, Screen.height - CardsView.Instance.PlayingPileRect.yMax);
                    break;
                case 3:
                    fingerID = -8;
                    startLocation = new Vector2(startLocation.x - 25, startLocation.y - 25);
                    targetLocation = new Vector2(CardsView.Instance.PlayingPileRect.x, Screen.height - CardsView.Instance.PlayingPileRect.yMax);
                    break;
            }            
            bell.GetComponent<SimpleBellScript>().VirtuallyTouchDragSymbol(new TouchPoint(fingerID, startLocation), new TouchPoint(fingerID, targetLocation));
        }
        #endregion

        #region Accessors:
        /// <summary>
        /// Activeert een nieuwe toestand en behandelt voorgaande toestanden.
        /// </summary>
        /// <param name="pNewPhase">toestand welke geactiveerd wordt.</param>
        public void SetPhase(GameModel.Phase pNewPhase) {
            // Logs the transition, runs the exit case of the old phase and then the entry case of
            // the new one. Most exits only withdraw bell input or a subscription that belongs to
            // that one phase.
            Debug.Log("class <color=#008080>GameController</color> | function <color=#000000>SetPhase</color> | Going from phase '" + GameModel.Instance.CurrentPhase + "' to '" + pNewPhase + "'");
            if (DebugLayer.Instance) {
                DebugLayer.Instance.AddDebugData("class <color=#008080>GameController</color> | function <color=#000000>SetPhase</color> | Going from phase '" + GameModel.Instance.CurrentPhase + "' to '" + pNewPhase + "'");
            }
            switch (GameModel.Instance.CurrentPhase) {
                case GameModel.Phase.None:
                    break;
                case GameModel.Phase.DealingCards:
                    CardsModel.Instance.CardsHaveBeenDealt -= new CardsModel.CardsHaveBeenDealtHandler(CardsHaveBeenDealt_Handler);
                    break;
                case GameModel.Phase.DetermineFirstPlayer:
                    CardsView.Instance.DisableAllTopCards(PlayersModel.Instance.TopIndicesPlayingPiles);
                    break;
                case GameModel.Phase.Discard:
                    bell.GetComponent<SimpleBellScript>().CanReceiveTouch = false;
                    break;
                case GameModel.Phase.Claim:
                    break;
                case GameModel.Phase.ObtainProfit:
                    break;
                case GameModel.Phase.StaleMate:
                    bell.GetComponent<SimpleBellScript>().CanReceiveTouch = false;
                    break;
                case GameModel.Phase.Lose:
                    break;
                case GameModel.Phase.GameOver:
                    break;
            }
            switch (pNewPhase) {
                case GameModel.Phase.None:
                    break;
                case GameModel.Phase.DealingCards:
                    // CardsHaveBeenDealt is subscribed before dealing starts, so the end of
                    // dealing leads to DetermineFirstPlayer.
                    CardsModel.Instance.CardsHaveBeenDealt += new CardsModel.CardsHaveBeenDealtHandler(CardsHaveBeenDealt_Handler);
                    dealCardsAnimation.Init(PlayersModel.Instance.PlayersActive);
                    DealCards();
                    break;
                case GameModel.Phase.DetermineFirstPlayer:
                    CardsView.Instance.ShowActivePlayerIndicators(PlayersModel.Instance.PlayersActive);
                    // CardFlipped stays subscribed for the rest of Play and is removed in the Play
                    // exit of SetState.
                    CardsModel.Instance.CardFlipped += new CardsModel.CardFlippedHandler(CardFlipped_Handler);
                    ActivateTopCards();
                    PlayersModel.Instance.GiveAIChanceToStartTheGame();
                    break;
                case GameModel.Phase.Discard:
                    // CurrentPhase still holds the old phase here. Coming from StaleMate, all top
                    // cards are disabled and the turn passes on before the stalemate check below.
                    if (GameModel.Instance.CurrentPhase == GameModel.Phase.StaleMate) {
                        CardsView.Instance.DisableAllTopCards(PlayersModel.Instance.TopIndicesPlayingPiles);
                        PlayersModel.Instance.NextPlayer("discard after stalemate ");
                    }
                    if (PlayersModel.Instance.IsStaleMate) {
                        // During Discard entry, a stalemate hands over to the StaleMate phase. The
                        // nested call records StaleMate as current, so the return must keep the last
                        // line of SetPhase from overwriting it with Discard.
                        SetPhase(GameModel.Phase.StaleMate);
                        return;
                    } else {
                        print("current player: <color=#00FF00>" + PlayersModel.Instance.currentPlayer.ToString() + "</color>");
                        CardsView.Instance.ShowActivePlayerIndicator(PlayersModel.Instance.currentPlayer);
                        // The bell opens for touches only when there is no stalemate, right before
                        // AI players are told whether five of a kind is showing.
                        bell.GetComponent<SimpleBellScript>().CanReceiveTouch = true;
                        PlayersModel.Instance.MakeAIThink(CardsModel.Instance.AreThereFiveOfAKind(), "Discard phase");
                    }
                    break;
                case GameModel.Phase.Claim:
                    CardsView.Instance.DisableAllTopCards(PlayersModel.Instance.TopIndicesPlayingPiles);
                    bell.GetComponent<SimpleBellScript>().PlayersActive = PlayersModel.Instance.PlayersActive;

                    // Only the AI whose id matches the bell's AI in control starts claiming. When
                    // none matches, no AI is started.
                    foreach(GameObject ai in PlayersModel.Instance.AIs) {
                        if(ai.GetComponent<AIModel>().PlayerID == bell.GetComponent<SimpleBellScript>().AIPlayerInControlID) {
                            ai.GetComponent<AIModel>().StartThinkingAbout(AIModel.Actions.ClaimingTheBell);
                            break;
                        }
                    }
                    
                    if (staleMateTimer.Running) {
                        staleMateTimer.ResetTimer();
                    }
                    break;
                case GameModel.Phase.ObtainProfit:
                    CardsView.Instance.CardsArrivedAtWinner += new CardsView.CardsArrivedAtWinnerHandler(CardsArrivedAtWinner_Handler);
                    CardsView.Instance.DisableAllCards();
                    // The discarded-card total is snapshotted before PlayerWinsDiscardPiles
                    // changes the piles, and the view animation reads the snapshot rather than the
                    // live total.
                    CardsModel.Instance.TakeTotalAmountOfDiscardedCardsSnapshot();
                    PlayersModel.Instance.PlayerWinsDiscardPiles(targetPlayer);
                    CardsView.Instance.SyncCards(CardsModel.Instance.GameCards, null);
                    CardsView.Instance.PlayerWinsDiscardPiles(targetPlayer, PlayersModel.Instance.players[targetPlayer].playingPile.AmountOfCards, CardsModel.Instance.TotalAmountOfDiscardedCardsSnapshot);
                    Core.soundController.playSoundEffect(SoundController.SoundEffect.GameCardsCollect);
                    SyncPlayingPileCardAmounts();
                    break;
                case GameModel.Phase.PayPenalty:
                    CardsView.Instance.CardsReachedOwnPile += new CardsView.CardsReachedOwnPileHandler(CardsReachedOwnPile_Handler);
                    CardsView.Instance.DisableAllCards();
                    CardsModel.Instance.TakeTotalAmountOfDiscardedCardsSnapshot();
                    // Counted before the penalty, since PlayerPaysPenalty can take the target out
                    // of RemainingPlayers. Trace: with two players left before the penalty and two
                    // after, the view shows the first non-target player winning the cards. With
                    // three before and two after, the flag is true and the cards only go back to
                    // their own piles.
                    bool hadThreePlayersBeforePenalty = PlayersModel.Instance.RemainingPlayers.Count == 3;
                    if (PlayersModel.Instance.players[targetPlayer].HasPlayingPileCards) {
                        Core.soundController.playSoundEffect(SoundController.SoundEffect.GameCardsCollect);
                    }
                    PlayersModel.Instance.PlayerPaysPenalty(targetPlayer);
                    CardsView.Instance.SyncCards(CardsModel.Instance.GameCards, null);
                    if (PlayersModel.Instance.RemainingPlayers.Count <= 2 && !hadThreePlayersBeforePenalty) {
                        foreach(int i in PlayersModel.Instance.RemainingPlayers) {
                            if(i != targetPlayer) {
                                CardsView.Instance.WinCardsAndGoToOwnPiles(i, CardsModel.Instance.TotalAmountOfDiscardedCardsSnapshot);
                                break;
                            }
                        }
                    } else {
                        CardsView.Instance.GoToOwnPiles();
                    }
                    SyncPlayingPileCardAmounts();
                    break;
                case GameModel.Phase.StaleMate:
                    bell.GetComponent<SimpleBellScript>().CanReceiveTouch = true;
                    CardsView.Instance.DisableAllCards();
                    CardsView.Instance.HideAllActivePlayerIndicators();
                    // A running or paused countdown is reset first, so every entry into StaleMate
                    // starts a full two seconds.
                    if (staleMateTimer.Running || staleMateTimer.Paused) {
                        staleMateTimer.ResetTimer();
                    }
                    staleMateTimer.StartTimer();
                    print("starttimer");
                    break;
                case GameModel.Phase.Lose:
                    PlayersModel.Instance.CancelAllAIThinking();
                    // Pending one-shot animation handlers are removed, so a finishing animation
                    // cannot switch back to Discard after the game is lost.
                    CardsView.Instance.CardsArrivedAtWinner -= new CardsView.CardsArrivedAtWinnerHandler(CardsArrivedAtWinner_Handler);
                    CardsView.Instance.CardsReachedOwnPile -= new CardsView.CardsReachedOwnPileHandler(CardsReachedOwnPile_Handler);
                    Core.gameController.SetState(GameModel.State.Lose);
                    break;
                case GameModel.Phase.GameOver:
                    // GameOver as a phase ends in the Win state.
                    Core.gameController.SetState(GameModel.State.Win);
                    break;
            }
            // CurrentPhase is only updated here, after both switches. Code in the entry cases
            // still sees the old phase, which the Discard entry's StaleMate check relies on. An
            // early return skips this line, because the nested call has already set the phase.
            GameModel.Instance.CurrentPhase = pNewPhase;
        }

        /// <summary>
        /// Activeert een nieuwe toestand en behandelt voorgaande toestanden.
        /// </summary>
        /// <param name="pNewState">toestand welke geactiveerd wordt.</param>
        public void SetState(GameModel.State pNewState) {
            // Handeling the unitialization of the current state.
            Debug.Log("class <color=#008080>GameController</color> | function <color=#000000>SetState</color> | Going from state '" + GameModel.Instance.CurrentState + "' to '" + pNewState + "'");
            // Mirrors SetPhase: exit case, entry case, then the stored state, so entry code still
            // reads the old state. Each exit removes the handlers that its entry added, which lets
            // OnGameRestarted re-enter Play from Play without doubling them.
            switch (GameModel.Instance.CurrentState) {
                case GameModel.State.None:
                    break;
                case GameModel.State.PlayerSelect:
                    playersScreen.StartGame -= new PlayersScreen.StartGameHandler(OnGameStarted);
                    InputUtils.DisableInput(playerSelectorPanel);
                    playerSelectCamera.enabled = false;
                    uiCamera.enabled = false;
                    break;
                case GameModel.State.Play:
                    PlayersModel.Instance.CardDiscarded -= new PlayersModel.CardDiscardedHandler(OnCardDiscarded);
                    PlayersModel.Instance.ConsequenceHandled -= new PlayersModel.ConsequenceHandledHandler(OnConsequenceHandled);
                    PlayersModel.Instance.PlayerChanged -= new PlayersModel.PlayerChangedHandler(OnPlayerChanged);
                    PlayersModel.Instance.AIDiscarded -= new PlayersModel.AIDiscardedHandler(OnAIDiscarded);
                    PlayersModel.Instance.AIHittingTheBell -= new PlayersModel.AIHittingTheBellHandler(OnAIHittingTheBell);
                    PlayersModel.Instance.AIClaimingTheBell -= new PlayersModel.AIClaimingTheBellHandler(OnAIClaimingTheBell);
                    CardsModel.Instance.CardFlipped -= new CardsModel.CardFlippedHandler(CardFlipped_Handler);
                    PlayersModel.Instance.PlayerGameOver -= new PlayersModel.PlayerGameOverHandler(OnPlayerGameOver);
                    playCamera.enabled = false;
                    uiCamera.enabled = false;
                    break;
                case GameModel.State.Win:
                    winScreen.RestartGame -= new PlayerWonPanel.RestartGameHandler(OnGameRestarted);
                    winScreen.QuitToMainMenu -= new PlayerWonPanel.QuitToMainMenuHandler(OnQuitToMainMenu);
                    InputUtils.DisableInput(winScreenPanel);
                    // winCamera stays on when moving to GameOver.
                    if(pNewState != GameModel.State.GameOver) {
                        winCamera.enabled = false;
                    }
                    break;
                case GameModel.State.Lose:
                    winScreen.RestartGame -= new PlayerWonPanel.RestartGameHandler(OnGameRestarted);
                    winScreen.QuitToMainMenu -= new PlayerWonPanel.QuitToMainMenuHandler(OnQuitToMainMenu);
                    InputUtils.DisableInput(winScreenPanel);
                    if (pNewState != GameModel.State.GameOver) {
                        winCamera.enabled = false;
                    }
                    break;
            }

            switch (pNewState)
            {
                case GameModel.State.None:
                    break;
                case GameModel.State.PlayerSelect:
                    playersScreen.StartGame += new PlayersScreen.StartGameHandler(OnGameStarted);
                    // Removing before adding leaves a single DealTimerHandler on the timer however
                    // often PlayerSelect is entered, because removing an absent delegate does
                    // nothing.
                    dealTimer.timer -= new UnityTimer.TimerHandler(DealTimerHandler);
                    dealTimer.timer += new UnityTimer.TimerHandler(DealTimerHandler);
                    GameModel.Instance.isGameStopped = false;
                    InputUtils.EnableInput(playerSelectorPanel);
                    PlayersBGView.Instance.SetPlayerSelectNoPlayerIntensity();
                    playerSelectCamera.enabled = true;
                    playCamera.enabled = true;
                    uiCamera.enabled = true;
                    break;
                case GameModel.State.Play:
                    if (Core.adController != null) {
                        Core.adController.RequestInterstitial();
                    }

                    PlayersModel.Instance.CardDiscarded += new PlayersModel.CardDiscardedHandler(OnCardDiscarded);
                    PlayersModel.Instance.ConsequenceHandled += new PlayersModel.ConsequenceHandledHandler(OnConsequenceHandled);
                    PlayersModel.Instance.PlayerChanged += new PlayersModel.PlayerChangedHandler(OnPlayerChanged);
                    PlayersModel.Instance.PlayerGameOver += new PlayersModel.PlayerGameOverHandler(OnPlayerGameOver);
                    PlayersModel.Instance.AIDiscarded += new PlayersModel.AIDiscardedHandler(OnAIDiscarded);
                    PlayersModel.Instance.AIHittingTheBell += new PlayersModel.AIHittingTheBellHandler(OnAIHittingTheBell);
                    PlayersModel.Instance.AIClaimingTheBell += new PlayersModel.AIClaimingTheBellHandler(OnAIClaimingTheBell);
                    // The stalemate handler uses the same remove-then-add pattern, so repeated
                    // restarts keep a single subscription.
                    staleMateTimer.timer -= new UnityTimer.TimerHandler(StaleMateTimerHandler);
                    staleMateTimer.timer += new UnityTimer.TimerHandler(StaleMateTimerHandler);
                    
                    CardsModel.Instance.Reset(); // note: So when the game is not restarted, these models get reinitialized to a start of game state.
                    PlayersModel.Instance.Reset();
                    CardsView.Instance.Reset(CardsModel.Instance.GameCards, PlayersModel.Instance.PlayersActive);
                    PlayersBGView.Instance.SetPlayNoPlayerIntensity();

                    AIsView.Instance.ResetAIs();

                    if(CardsView.Instance.AreCardsHidden) {
                        CardsView.Instance.ShowCards();
                    }

                    playCamera.enabled = true;
                    uiCamera.enabled = true;

                    // Note: The all flow of actions begin at the following:
                    //        - Game controlled will initiate a deal quick non-interactive-animation.
                    //        - Game controller will initiate an animated card flipping.
                    //        - Game controller during this animated card flipping on which player is arriving at again.
                    SetPhase(GameModel.Phase.DealingCards);
                    break;
                case GameModel.State.Win:
                    if (Core.adController != null) {
                        Core.adController.ShowInterstitial();
                    }

                    // Win and Lose share one panel and the same restart and quit handlers;
                    // AppearOnScreen receives true for Win and false for Lose.
                    winScreen.RestartGame += new PlayerWonPanel.RestartGameHandler(OnGameRestarted);
                    winScreen.QuitToMainMenu += new PlayerWonPanel.QuitToMainMenuHandler(OnQuitToMainMenu);
                    InputUtils.EnableInput(winScreenPanel);
                    winScreen.AppearOnScreen(true);
                    winCamera.enabled = true;
                    break;
                case GameModel.State.Lose:
                    winScreen.RestartGame += new PlayerWonPanel.RestartGameHandler(OnGameRestarted);
                    winScreen.QuitToMainMenu += new PlayerWonPanel.QuitToMainMenuHandler(OnQuitToMainMenu);
                    InputUtils.EnableInput(winScreenPanel);
                    winScreen.AppearOnScreen(false);
                    winCamera.enabled = true;
                    break;
            }
            // Stored last, after both switches, as in SetPhase.
            GameModel.Instance.CurrentState = pNewState;
        }
        #endregion
    }
}
