using System;
using HalliGalli.GameScript;
using UnityEngine;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// The cards of the game in the Game scene: the 56-card game deck, references to the players'
    /// discard piles and the five-of-a-kind rule. The card moves it is asked for are handed on to
    /// CardsView, and CardsView's CardFlipped and CardsHaveBeenDealt events are raised again here,
    /// so GameController only talks to the model. Awake publishes the latest instance as Instance.
    /// </summary>
    public class CardsModel : MonoBehaviour {
        #region Constants
        /// <summary>
        /// The bell rings right when one suit shows exactly this many fruits on the top cards.
        /// </summary>
        public const int FIVE_OF_A_KIND = 5;

        /// <summary>
        /// How many cards of each rank a suit holds: five One, three Two, three Three, two Four and
        /// one Five, 14 per suit and 56 in all.
        /// </summary>
        private static readonly int[] CARDS_PER_RANK = new int[] { 5, 3, 3, 2, 1 };

        /// <summary>
        /// Deck.Shuffle moves one to four cards from a random place to the bottom per grab, so a
        /// fresh deck needs a few hundred grabs to be well mixed.
        /// </summary>
        private const int SHUFFLE_GRABS = 300;
        #endregion

        #region Events
        public delegate void CardFlippedHandler(object sender, CardEventArgs data);
        public event CardFlippedHandler CardFlipped;

        public delegate void CardsHaveBeenDealtHandler(object sender, EventArgs data);
        public event CardsHaveBeenDealtHandler CardsHaveBeenDealt;
        #endregion

        #region Getters/Setters
        public static CardsModel Instance { get; private set; }

        /// <summary>
        /// Every card of the game. The cards are the same instances the players' piles hold, so
        /// their deckID and deckIndex tell where each card lies now.
        /// </summary>
        public Deck GameCards {
            get { return gameCards; }
        }

        /// <summary>
        /// The discard pile of each seat, null for an empty seat. Filled by GameController.DealCards.
        /// </summary>
        public Deck[] RefDiscardPiles {
            get { return refDiscardPiles; }
        }

        public int TotalAmountOfCards {
            get { return gameCards.AmountOfCards; }
        }

        /// <summary>
        /// The cards on all discard piles together.
        /// </summary>
        public int TotalAmountOfDiscardedCards {
            get {
                int l_amount = 0;
                for (int i = 0; i < refDiscardPiles.Length; i++) {
                    if (refDiscardPiles[i] != null) {
                        l_amount += refDiscardPiles[i].AmountOfCards;
                    }
                }
                return l_amount;
            }
        }

        /// <summary>
        /// TotalAmountOfDiscardedCards as it was at the last TakeTotalAmountOfDiscardedCardsSnapshot.
        /// </summary>
        public int TotalAmountOfDiscardedCardsSnapshot {
            get { return totalAmountOfDiscardedCardsSnapshot; }
        }
        #endregion

        #region Private Variables
        private Deck gameCards = new Deck(Deck.DeckID.Game);
        private Deck[] refDiscardPiles;
        private int totalAmountOfDiscardedCardsSnapshot;
        #endregion

        #region Unity standard methods
        private void Awake() {
            Instance = this;
        }

        private void Start() {
            // Every Awake of the scene has run by now, so CardsView.Instance exists. Both live and
            // die with the Game scene.
            CardsView.Instance.CardFlipped += OnCardFlipped;
            CardsView.Instance.CardsHaveBeenDealt += OnCardsHaveBeenDealt;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Makes a new shuffled game deck of 56 face-down cards for a new game.
        /// </summary>
        public void Reset() {
            // Fresh cards, in order before the shuffle: per suit the ranks from One to Five.
            gameCards = new Deck(Deck.DeckID.Game);
            for (int i_suit = 0; i_suit < CardVO.SuitLength; i_suit++) {
                for (int i_rank = 0; i_rank < CardVO.RankLength; i_rank++) {
                    for (int i_card = 0; i_card < CARDS_PER_RANK[i_rank]; i_card++) {
                        gameCards.AddOnTop(new CardVO((CardVO.Suit)i_suit, (CardVO.Rank)i_rank, Deck.DeckID.Game, -1, CardVO.Orientation.FaceDown));
                    }
                }
            }
            gameCards.Shuffle(SHUFFLE_GRABS);
        }

        /// <summary>
        /// Makes room for one discard pile per seat; the seats' piles are filled in afterwards.
        /// </summary>
        public void InitRefDiscardPiles(int pNumberOfPlayers) {
            refDiscardPiles = new Deck[pNumberOfPlayers];
        }

        /// <summary>
        /// Whether the bell may be rung: over the top cards of all discard piles, one suit's fruits
        /// add up to exactly five. For example A2 and A3 on top make five of a kind, A2, A3 and A1 do not.
        /// </summary>
        public bool AreThereFiveOfAKind() {
            int[] l_fruitsPerSuit = new int[CardVO.SuitLength];

            for (int i = 0; i < refDiscardPiles.Length; i++) {
                if (refDiscardPiles[i] == null || refDiscardPiles[i].AmountOfCards <= 0) {
                    continue;
                }
                // The number of fruits on a card is its rank plus one.
                CardVO l_topCard = refDiscardPiles[i].TopCard;
                l_fruitsPerSuit[(int)l_topCard.suit] += (int)l_topCard.rank + 1;
            }

            for (int i_suit = 0; i_suit < l_fruitsPerSuit.Length; i_suit++) {
                if (l_fruitsPerSuit[i_suit] == FIVE_OF_A_KIND) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Remembers how many cards lie on the discard piles now, before the piles are handed out.
        /// </summary>
        public void TakeTotalAmountOfDiscardedCardsSnapshot() {
            totalAmountOfDiscardedCardsSnapshot = TotalAmountOfDiscardedCards;
        }

        public void ActivateAllTopCards(int[] pTopIndices) {
            CardsView.Instance.ActivateAllTopCards(pTopIndices);
        }

        public void MoveCardToPlayersPlayingPile(int pCardIndex) {
            CardsView.Instance.MoveCardToPlayersPlayingPile(pCardIndex);
        }

        /// <summary>
        /// Lets a computer player flick its top card.
        /// </summary>
        public void VirtuallyTouchTopCard(int pPlayerID, int[] pTopIndices, Camera pPlayCamera) {
            CardsView.Instance.VirtuallyTouchTopCard(pPlayerID, pTopIndices, pPlayCamera);
        }
        #endregion

        #region EventHandlers
        protected void OnCardFlipped(object sender, CardEventArgs data) {
            if (CardFlipped != null) {
                CardFlipped(this, data);
            }
        }

        protected void OnCardsHaveBeenDealt(object sender, EventArgs data) {
            if (CardsHaveBeenDealt != null) {
                CardsHaveBeenDealt(this, data);
            }
        }
        #endregion
    }
}
