using HalliGalli.GameScript;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// Value object of one seat at the table. A new seat is empty: type None, no colour, no piles.
    /// </summary>
    public class PlayerVO {
        #region Enums
        public enum PlayerType {
            None,
            Human,
            AI
        }

        /// <summary>
        /// The level picked with the AILevel1..3 toggles of the player select screen.
        /// </summary>
        public enum AILevel {
            level1,
            level2,
            level3
        }
        #endregion

        #region Public Variables
        public int ID;
        public PlayerType playerType;
        public PlayersModel.PlayerColors color;
        public AILevel AI_Level;
        /// <summary>
        /// Made when the cards are dealt (GameController.DealCards); null for an empty seat.
        /// </summary>
        public Deck playingPile;
        public Deck discardPile;
        /// <summary>
        /// True once the player is out of the game.
        /// </summary>
        public bool gameOver;
        #endregion

        #region Getters/Setters
        /// <summary>
        /// Same value as gameOver: PlayersModel writes GameOver, everything else reads gameOver.
        /// </summary>
        public bool GameOver {
            get { return gameOver; }
            set { gameOver = value; }
        }

        public bool HasPlayingPileCards {
            get { return playingPile.AmountOfCards > 0; }
        }
        #endregion
    }
}
