/*
 * Holds an ordered list of CardVO where index 0 is the bottom and the last index the top, and
 * keeps each card's deckID and deckIndex matching its position. Adding, removing and replacing
 * cards rewrite those fields, either for the changed card alone or for the whole list through
 * UpdateCards. Shuffle repeatedly cuts a short random run of cards and moves it to the bottom, and
 * the string methods print the deck for debugging.
 */
using System;
using System.Collections.Generic;
using HalliGalli.CoreScript;
using UnityEngine;

namespace HalliGalli.GameScript {
	/// <summary>
	/// Deck that contains i amount of cards.
	/// </summary>
	public class Deck {
		#region Constants
		private const int MAX_CARD_STACK_GRABS = 5;
		#endregion

		#region Enums
		public enum DeckID {
			None = 0,
			ShuffleGrab = 1,
			Master = 2,
			Game = 3,
			Player1 = 4,
			Player2 = 5,
			Player3 = 6,
			Player4 = 7,
			P1_PlayingPile = 8,
			P1_DiscardPile = 9,
			P1_DiscardRef = 10,
			P2_PlayingPile = 11,
			P2_DiscardPile = 12,
			P2_DiscardRef = 13,
			P3_PlayingPile = 14,
			P3_DiscardPile = 15,
			P3_DiscardRef = 16,
			P4_PlayingPile = 17,
			P4_DiscardPile = 18,
			P4_DiscardRef = 19,
		}
		#endregion

		#region Getters/Setters
		public int AmountOfCards {
			get { return cards.Count; }
		}
		
		public CardVO BottomCard {
			get { return cards[BottomIndex]; }
		}

		public int BottomIndex {
			get { return 0; }
		}

		public List<CardVO> Cards {
			get { return cards; }
			set { cards = value; }
		}

		public DeckID ID {
			get { return id; }
		}
		
		public int ShuffleGrabs {
			get { return shuffleGrabs; }
			// Zero or negative requests become 1, so Shuffle always makes at least one cut.
			private set { shuffleGrabs = value < 1 ? 1 : value; }
		}
		
		/// <summary>
		/// On an empty deck TopIndex is -1 and this throws, as does BottomCard.
		/// </summary>
		public CardVO TopCard {
			get { return cards[TopIndex]; }
		}
		
		public int TopIndex {
			get { return cards.Count - 1; }
		}
		#endregion
		
		#region Private Variables
		private DeckID id;
		private List<CardVO> cards = new List<CardVO>();
		private int shuffleGrabs = 1;
		#endregion
		
		#region Implementation
		public Deck(DeckID pID) {
			id = pID;
		}
		
		/// <summary>
		/// Each source card is copied as a new face-down CardVO, so the source cards keep their own
		/// deck fields; the None deck and index -1 given here are overwritten by AddOnTop.
		/// </summary>
		public Deck(DeckID pID, List<CardVO> pCards) {
			id = pID;
			cards = new List<CardVO>();
			foreach (CardVO c in pCards) {
				AddOnTop (
					new CardVO(c.suit, c.rank, DeckID.None, -1, CardVO.Orientation.FaceDown)
					);
			}
		}
		
		public void AddOnTop(CardVO card) {
			cards.Add(card);
			// Only the new card needs its fields set, since the cards below keep their indices.
			cards[cards.Count-1].deckID = id;
			cards[cards.Count-1].deckIndex = cards.Count-1;
		}
		
		/// <summary>
		/// Inserting at 0 shifts every card up one, so all indices are rewritten.
		/// </summary>
		public void AddUnderneath(CardVO card) {
			cards.Insert(0, card);
			UpdateCards();
		}
		
		public int AmountOfCardsOfRank(CardVO.Rank pRank) {
			int l_amount = 0;
			foreach (CardVO card in cards) {
				if ( pRank == card.rank ) {
					l_amount++;
				}
			}
			return l_amount;
		}
		
		public int AmountOfCardsOfSuit(CardVO.Suit pSuit) {
			int l_amount = 0;
			foreach (CardVO card in cards) {
				if ( pSuit == card.suit ) {
					l_amount++;
				}
			}
			return l_amount;
		}
		
		public int AmountOfCardsOfSuitAndRank(CardVO.Suit pSuit, CardVO.Rank pRank) {
			int l_amount = 0;
			foreach (CardVO card in cards) {
				if ( pSuit == card.suit && pRank == card.rank ) {
					l_amount++;
				}
			}
			return l_amount;
		}

		/// <summary>
		/// One line per suit, listing the count of every suit and rank pair by casting
		/// 0..SuitLength-1 and 0..RankLength-1 to the enums.
		/// </summary>
		public string CardAmountOverview() {
			string l_result = string.Empty;

			for (int i_suit = 0; i_suit < CardVO.SuitLength; i_suit++) {
				for (int i_rank = 0; i_rank < CardVO.RankLength; i_rank++) {
					l_result += "[" + ((CardVO.Suit)i_suit).ToString() + ", " + ((CardVO.Rank)i_rank).ToString() + "] x " + 
						AmountOfCardsOfSuitAndRank((CardVO.Suit)i_suit, (CardVO.Rank)i_rank) + " | ";
				}
				l_result += "\n";
			}
			return l_result;
		}
		
		/// <summary>
		/// Cards removed here keep their old deckID and deckIndex.
		/// </summary>
		public void Clear() {
			cards.Clear();
		}
		
		public void FlipAllCards() {
			for (int i=0; i<cards.Count; i++) {
				FlipCardAt(i);
			}
		}
		
		public void FlipCardAt(int pIndex) {
			cards[pIndex].orientation = (cards[pIndex].orientation == CardVO.Orientation.FaceUp ? 
				CardVO.Orientation.FaceDown : CardVO.Orientation.FaceUp);
		}

		public CardVO GetCardAt(int pIndex) {
			return cards[pIndex];
		}
		
		/// <summary>
		/// Later cards shift down one, so all indices are renumbered.
		/// </summary>
		public CardVO RemoveCardAt(int pIndex) {
			CardVO l_card = GetCardAt(pIndex);
			cards.RemoveAt(pIndex);
			
			UpdateCards();
			return l_card;
		}
		
		#region Update Cards
		/// <summary>
		/// Only the placed card is updated; the card it replaces keeps its old deckID and
		/// deckIndex.
		/// </summary>
		public void SetCardAt(int pIndex, CardVO pCard) {
			cards[pIndex] = pCard;
			cards[pIndex].deckID = id;
			cards[pIndex].deckIndex = pIndex;
		}
		#endregion
		
		#region Shuffle
		public void Shuffle(int pShuffleGrabs) {
			ShuffleGrabs = pShuffleGrabs;
			
			int l_shuffle1stGrabIndex = 0;
			int l_shuffleGrabAmount = 0;
			
			Deck l_shuffleGrabDeck;
			
			for (int i=0; i < shuffleGrabs; i++) {
				// grab an amount from this deck
				l_shuffle1stGrabIndex = UnityEngine.Random.Range(0, cards.Count - 1);
				l_shuffleGrabAmount = UnityEngine.Random.Range(1, MAX_CARD_STACK_GRABS);
				
				// check overflow
				if (l_shuffleGrabAmount + l_shuffle1stGrabIndex >= cards.Count) {
					l_shuffleGrabAmount = cards.Count - l_shuffle1stGrabIndex;
				}
				
				// move shuffle grabs to new deck
				l_shuffleGrabDeck = new Deck(DeckID.ShuffleGrab);
				for (int j=0; j < l_shuffleGrabAmount; j++) {
					l_shuffleGrabDeck.AddOnTop(cards[j + l_shuffle1stGrabIndex]);
				}
				
				// move remaining cards from this deck to top of shuffle grab deck
				for (int j = l_shuffle1stGrabIndex + l_shuffleGrabAmount - 1; j >= l_shuffleGrabAmount; j--) {
					cards[j] = cards[j - l_shuffleGrabAmount];
					cards[j].deckIndex = j;
				}
				
				// reinsert shuffle grab deck
				for (int j = 0; j < l_shuffleGrabAmount; j++) {
					cards[j] = l_shuffleGrabDeck.GetCardAt(j);
					// Resets the deckID that the temporary ShuffleGrab deck gave these cards.
					cards[j].deckID = id;
					cards[j].deckIndex = j;
				}
				
				// clean up
				l_shuffleGrabDeck.Clear();
			}
		}
		#endregion

		#region Serialization
		#region ToShortString
		/// <summary>
		/// Reversed order lists top to bottom, otherwise bottom to top, and both end with the
		/// count, as in Top [a, b] Bot | cards x 2.
		/// </summary>
		public string ToShortString(bool pReversedOrder, bool pGameDependentSuit) {
			string l_deckString = string.Empty;
			
			if (pReversedOrder) {
				l_deckString += "Top [" ;
				for (int i=cards.Count-1; i>=0; i--) {
					l_deckString += cards[i].ToShortString(pGameDependentSuit);
					if ( i != 0 ) { l_deckString += ", "; }
				}
				l_deckString += "] Bot";
				l_deckString += " | cards x " + AmountOfCards.ToString();
			} 
			else {
				l_deckString += "Bot [";
				for (int i=0; i<cards.Count; i++) {
					l_deckString += cards[i].ToShortString(pGameDependentSuit);
					if ( i != (cards.Count - 1) ) { l_deckString += ", "; }
				}
				l_deckString += "] Top";
				l_deckString += " | cards x " + AmountOfCards.ToString();
			}

			return l_deckString;
		}
		#endregion

		#region ToString
		/// <summary>
		/// With pShowIndices each card is prefixed by its position, as in Bot [0:a, 1:b] Top.
		/// </summary>
		public string ToString(bool pShowIndices = false){
			string l_deckString = "Deck ID = " + id + " | cards x " + AmountOfCards.ToString() + "\n";
			
			l_deckString += "Bot [";
			for (int i=0; i<cards.Count; i++) {
				if(pShowIndices){
					l_deckString += i.ToString() + ":";
				}
				l_deckString += i != (cards.Count -1) ? cards[i].ToString() + ", " : cards[i].ToString();
			}

			l_deckString += "] Top";
			return l_deckString;
		}
		#endregion
		#endregion

		#region Utility
		private void UpdateCards() {
			for (int i=0 ; i < cards.Count; i++) {
				cards[i].deckID = id;
				cards[i].deckIndex = i;
			}
		}
		#endregion
		#endregion
	}
}
