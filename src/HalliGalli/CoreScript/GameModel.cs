using UnityEngine;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// State of the card game in the Game scene: the screen it is on (State), the step of play
    /// (Phase) and the pause flags. Only GameController changes it. It lives and dies with the Game
    /// scene; Awake publishes the latest instance as Instance.
    /// </summary>
    public class GameModel : MonoBehaviour {
        #region Enums
        public enum State {
            None,
            PlayerSelect,
            Play,
            Win,
            Lose,
            GameOver
        }

        public enum Phase {
            None,
            DealingCards,
            DetermineFirstPlayer,
            Discard,
            Claim,
            ObtainProfit,
            PayPenalty,
            StaleMate,
            Lose,
            GameOver
        }
        #endregion

        #region Public Variables
        /// <summary>
        /// True while the pause screen is open during play.
        /// </summary>
        public bool isGamePaused = false;
        /// <summary>
        /// Set when GameController quits to the menu, cleared when player selection starts.
        /// </summary>
        public bool isGameStopped = false;
        #endregion

        #region Getters/Setters
        public static GameModel Instance { get; private set; }

        public State CurrentState { get; set; }

        public Phase CurrentPhase { get; set; }
        #endregion

        #region Unity standard methods
        private void Awake() {
            Instance = this;
        }
        #endregion
    }
}
