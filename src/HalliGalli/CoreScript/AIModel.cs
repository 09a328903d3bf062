using System;
using System.Collections.Generic;
using UnityEngine;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// The mind of one computer player (a component on PlayersModel.aiPrefab). PlayersModel asks it
    /// to decide after every turn change; it then thinks for a response time drawn from its
    /// difficulty and raises OnDiscard, OnHittingTheBell or OnClaimingTheBell with itself as sender.
    /// Only one thought is pending at a time: a new one replaces the old one.
    /// </summary>
    public class AIModel : MonoBehaviour {
        #region Enums
        public enum Actions {
            None,
            DiscardingACard,
            HittingTheBell,
            ClaimingTheBell
        }
        #endregion

        #region Static
        /// <summary>
        /// The numbers of each difficulty. Games outside the Tweak store play on these; the Tweak
        /// store overwrites them from tweakSettings.xml (TweakSettings.LoadValues).
        /// </summary>
        public static Dictionary<AIDifficulty, DifficultySettings> difficultySettings = new Dictionary<AIDifficulty, DifficultySettings> {
            // Slow, sees five of a kind half of the time and rings by mistake once in 25 looks.
            { AIDifficulty.Easy,   new DifficultySettings(1.2f, 2.4f, 6, 3, 25, 1) },
            // Sees five of a kind two times out of three and rings by mistake once in 40 looks.
            { AIDifficulty.Normal, new DifficultySettings(0.8f, 1.6f, 6, 4, 40, 1) },
            // Fast, sees five of a kind five times out of six and rings by mistake once in 80 looks.
            { AIDifficulty.Hard,   new DifficultySettings(0.5f, 1.0f, 6, 5, 80, 1) }
        };
        #endregion

        #region Events
        public event EventHandler OnDiscard;
        public event EventHandler OnHittingTheBell;
        public event EventHandler OnClaimingTheBell;
        #endregion

        #region Getters/Setters
        /// <summary>
        /// The seat of this computer player (0..3).
        /// </summary>
        public int PlayerID { get; set; }
        #endregion

        #region Private Variables
        private DifficultySettings settings;

        /// <summary>
        /// None while it is not thinking.
        /// </summary>
        private Actions pendingAction = Actions.None;
        private float thinkingTimeLeft;
        private bool isPaused = false;
        #endregion

        #region Unity standard methods
        private void Update() {
            if (pendingAction == Actions.None || isPaused) {
                return;
            }

            thinkingTimeLeft -= Time.deltaTime;
            if (thinkingTimeLeft <= 0) {
                // The thought is over before it is acted on, so a listener may start a new one.
                Actions l_action = pendingAction;
                pendingAction = Actions.None;
                Act(l_action);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Takes the numbers of the difficulty. A difficulty without numbers (None) plays Normal.
        /// </summary>
        public void Init(AIDifficulty pDifficulty) {
            if (!difficultySettings.TryGetValue(pDifficulty, out settings)) {
                settings = difficultySettings[AIDifficulty.Normal];
            }
        }

        /// <summary>
        /// Looks at the table: with five of a kind it rings when its die of rightDiceSides lands
        /// within rightDiceSidesValid, without five of a kind it rings by mistake when its die of
        /// wrongDiceSides lands within wrongDiceSidesValid. Otherwise it discards when it is its
        /// turn, and waits when it is not.
        /// </summary>
        /// <param name="pAreThereFiveOfAKind">Whether the discard piles show five of a kind.</param>
        /// <param name="pCurrentPlayer">The seat whose turn it is.</param>
        public void DecideWhatToDo(bool pAreThereFiveOfAKind, int pCurrentPlayer) {
            // The table has changed, so an earlier thought no longer fits.
            CancelThinking();

            if (pAreThereFiveOfAKind) {
                if (RollDie(settings.rightDiceSides, settings.rightDiceSidesValid)) {
                    StartThinkingAbout(Actions.HittingTheBell);
                    return;
                }
            } else {
                if (RollDie(settings.wrongDiceSides, settings.wrongDiceSidesValid)) {
                    StartThinkingAbout(Actions.HittingTheBell);
                    return;
                }
            }

            if (pCurrentPlayer == PlayerID) {
                StartThinkingAbout(Actions.DiscardingACard);
            }
        }

        /// <summary>
        /// Starts thinking about an action; it is carried out after pDelay plus a response time
        /// drawn between the difficulty's min and max. Replaces any thought still pending.
        /// </summary>
        public void StartThinkingAbout(Actions pAction, float pDelay = 0) {
            pendingAction = pAction;
            thinkingTimeLeft = pDelay + UnityEngine.Random.Range(settings.minResponseTime, settings.maxResponseTime);
        }

        /// <summary>
        /// Forgets the pending thought.
        /// </summary>
        public void CancelThinking() {
            pendingAction = Actions.None;
        }

        /// <summary>
        /// Holds the pending thought; Unpause goes on with the time that was left.
        /// </summary>
        public void Pause() {
            isPaused = true;
        }

        public void Unpause() {
            isPaused = false;
        }

        /// <summary>
        /// Throws a die with pSides sides (1..pSides); true when it shows pValid or less.
        /// </summary>
        private bool RollDie(int pSides, int pValid) {
            // Random.Range with ints leaves out the maximum.
            return UnityEngine.Random.Range(1, pSides + 1) <= pValid;
        }

        private void Act(Actions pAction) {
            // A thought that no longer fits the phase of the game is dropped; the next turn change
            // or Discard phase asks for a new decision.
            if (!FitsCurrentPhase(pAction)) {
                return;
            }

            switch (pAction) {
                case Actions.DiscardingACard:
                    OnDiscardHandler(this, EventArgs.Empty);
                    break;
                case Actions.HittingTheBell:
                    OnHittingTheBellHandler(this, EventArgs.Empty);
                    break;
                case Actions.ClaimingTheBell:
                    OnClaimingTheBellHandler(this, EventArgs.Empty);
                    break;
            }
        }

        /// <summary>
        /// Cards are flicked in the Discard phase and to pick the first player, the bell is rung in
        /// the Discard and StaleMate phases, and the drag symbol is claimed in the Claim phase.
        /// </summary>
        private bool FitsCurrentPhase(Actions pAction) {
            // Without a game (an AI on its own) every thought is acted on.
            if (GameModel.Instance == null) {
                return true;
            }

            GameModel.Phase l_phase = GameModel.Instance.CurrentPhase;
            switch (pAction) {
                case Actions.DiscardingACard:
                    return l_phase == GameModel.Phase.Discard || l_phase == GameModel.Phase.DetermineFirstPlayer;
                case Actions.HittingTheBell:
                    return l_phase == GameModel.Phase.Discard || l_phase == GameModel.Phase.StaleMate;
                case Actions.ClaimingTheBell:
                    return l_phase == GameModel.Phase.Claim;
                default:
                    return false;
            }
        }
        #endregion

        #region EventHandlers
        protected void OnDiscardHandler(object sender, EventArgs data) {
            if (OnDiscard != null) {
                OnDiscard(this, data);
            }
        }

        protected void OnHittingTheBellHandler(object sender, EventArgs data) {
            if (OnHittingTheBell != null) {
                OnHittingTheBell(this, data);
            }
        }

        protected void OnClaimingTheBellHandler(object sender, EventArgs data) {
            if (OnClaimingTheBell != null) {
                OnClaimingTheBell(this, data);
            }
        }
        #endregion
    }
}
