using System;
using HalliGalli.GameScript;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// Value object of one playing card: its fruit suit, its count of fruits, the deck it lies in and
    /// its place there. Decks hand the same instance from pile to pile, so a card is a class and is
    /// compared by reference (CardsView.SyncCards).
    /// </summary>
    public class CardVO {
        #region Enums
        /// <summary>
        /// 0-based and contiguous: Deck casts ints 0..SuitLength-1 to a suit.
        /// </summary>
        public enum Suit {
            A,
            B,
            C,
            D
        }

        /// <summary>
        /// 0-based and contiguous: Deck casts ints 0..RankLength-1 to a rank. The number of fruits
        /// on a card is the rank plus one (One = 1 ... Five = 5).
        /// </summary>
        public enum Rank {
            One,
            Two,
            Three,
            Four,
            Five
        }

        public enum Orientation {
            FaceUp,
            FaceDown
        }
        #endregion

        #region Constants
        public static readonly int SuitLength = Enum.GetValues(typeof(Suit)).Length;
        public static readonly int RankLength = Enum.GetValues(typeof(Rank)).Length;
        #endregion

        #region Public Variables
        public Suit suit;
        public Rank rank;
        /// <summary>
        /// Set by the deck the card is added to (Deck.AddOnTop, AddUnderneath, SetCardAt).
        /// </summary>
        public Deck.DeckID deckID;
        /// <summary>
        /// Position in its deck, 0 is the bottom.
        /// </summary>
        public int deckIndex;
        public Orientation orientation;
        /// <summary>
        /// Set by PlayersModel.GivePlayerCard: whether the player the card was last given to is human.
        /// </summary>
        public bool humanOwned;
        #endregion

        #region Implementation
        public CardVO(Suit pSuit, Rank pRank, Deck.DeckID pDeckID, int pDeckIndex, Orientation pOrientation) {
            suit = pSuit;
            rank = pRank;
            deckID = pDeckID;
            deckIndex = pDeckIndex;
            orientation = pOrientation;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Short name of the card. With pGameDependentSuit the card is named as this game names its
        /// faces (suit letter and fruit count, "A1" .. "D5", like CardMaterials); otherwise by the
        /// enum names ("A.One").
        /// </summary>
        public string ToShortString(bool pGameDependentSuit) {
            if (pGameDependentSuit) {
                // The fruit count is the rank plus one.
                return suit.ToString() + ((int)rank + 1).ToString();
            }
            return suit.ToString() + "." + rank.ToString();
        }

        /// <summary>
        /// Debug line of the card: the short name, optionally the deck and index, optionally the
        /// orientation.
        /// </summary>
        public string ToString(bool pShowDeck, bool pShowOrientation) {
            string l_cardString = ToShortString(true);

            if (pShowDeck) {
                l_cardString += " " + deckID.ToString() + ":" + deckIndex.ToString();
            }
            if (pShowOrientation) {
                l_cardString += " " + orientation.ToString();
            }
            return l_cardString;
        }

        /// <summary>
        /// Everything on one line: name, deck, index, orientation and whether a human owns it.
        /// </summary>
        public string ToFullInfoShortString(bool pGameDependentSuit) {
            return ToShortString(pGameDependentSuit) + " " + deckID.ToString() + ":" + deckIndex.ToString() + " " +
                (orientation == Orientation.FaceUp ? "up" : "down") + (humanOwned ? " human" : string.Empty);
        }
        #endregion
    }
}
