/*
 * Checks the card rules on their own. Deck's add, remove, flip and shuffle must keep each card's
 * deckIndex and deckID in step with its place. CardsModel.AreThereFiveOfAKind judges the top cards
 * of the discard piles, and CardsModel.Reset builds the 56-card deck. Cards are built from
 * two-character names by Card and stacked bottom first by Pile, and AssertIndexed runs after each
 * move. The CardsModel tests call Play.Clean first and make the model as a component on a new
 * GameObject.
 */
using System.Collections.Generic;
using System.Linq;
using HalliGalli.CoreScript;
using HalliGalli.GameScript;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The deck moves every pile rests on, and the bell's five-of-a-kind rule.</summary>
	public class CardRulesTests
	{
		/// <summary>"A2" = suit A with two fruits.</summary>
		static CardVO Card(string pName)
		{
			// The letter minus 'A' gives the suit index and the digit minus '1' the rank index, so
			// "C3" is suit 2, rank 2. The card starts face down with no deck (DeckID.None, index
			// -1), and the deck assigns both when it takes the card.
			return new CardVO((CardVO.Suit)(pName[0] - 'A'), (CardVO.Rank)(pName[1] - '1'), Deck.DeckID.None, -1, CardVO.Orientation.FaceDown);
		}

		/// <summary>A deck of the cards named, bottom first.</summary>
		static Deck Pile(string pCards, Deck.DeckID pID = Deck.DeckID.P1_PlayingPile)
		{
			Deck deck = new Deck(pID);
			// Empty entries are dropped, so an empty string gives an empty deck and extra spaces
			// do no harm.
			foreach (string name in pCards.Split(' ').Where(s => s.Length > 0))
			{
				deck.AddOnTop(Card(name));
			}
			return deck;
		}

		static void AssertIndexed(Deck pDeck)
		{
			for (int i = 0; i < pDeck.AmountOfCards; i++)
			{
				// This is the invariant every deck move must keep: position i holds deckIndex i,
				// and each card carries its deck's ID.
				Assert.Equal(i, pDeck.Cards[i].deckIndex);
				Assert.Equal(pDeck.ID, pDeck.Cards[i].deckID);
			}
		}

		[Fact]
		public void AddingUnderneathAndRemovingReindexEveryCard()
		{
			Deck deck = Pile("A1 B2");
			AssertIndexed(deck);
			Assert.Equal("B2", deck.TopCard.ToShortString(true));

			CardVO under = Card("C3");
			deck.AddUnderneath(under);
			Assert.Same(under, deck.BottomCard);
			AssertIndexed(deck);

			// Index 0 is the bottom, so this removes the card just slid underneath and leaves the
			// original bottom-first order.
			CardVO removed = deck.RemoveCardAt(0);
			Assert.Same(under, removed);
			Assert.Equal("A1 B2", string.Join(" ", deck.Cards.Select(c => c.ToShortString(true))));
			AssertIndexed(deck);
		}

		[Fact]
		public void FlipAllCardsTurnsEachCardOver()
		{
			Deck deck = Pile("A1 B2 C3");
			deck.FlipCardAt(1);
			// Trace: after flipping index 1 the pile is down, up, down, and flipping all of them
			// turns it into up, down, up.
			deck.FlipAllCards();
			Assert.Equal(new[] { CardVO.Orientation.FaceUp, CardVO.Orientation.FaceDown, CardVO.Orientation.FaceUp },
				deck.Cards.Select(c => c.orientation));
		}

		[Theory]
		[InlineData(56, 300)]
		[InlineData(10, 0)]   // fewer grabs than one still makes one
		public void ShuffleKeepsEveryCardAndReindexes(int pCards, int pGrabs)
		{
			// A fixed seed makes the shuffle repeatable, so the NotEqual check below cannot fail
			// by chance.
			Random.InitState(3);
			Deck deck = new Deck(Deck.DeckID.Game);
			for (int i = 0; i < pCards; i++)
			{
				// Suit i % 4 and rank i % 5 give 20 distinct combinations, repeated, since 4 and 5
				// share no factor.
				deck.AddOnTop(new CardVO((CardVO.Suit)(i % 4), (CardVO.Rank)(i % 5), Deck.DeckID.None, -1, CardVO.Orientation.FaceDown));
			}
			List<CardVO> before = deck.Cards.ToList();

			deck.Shuffle(pGrabs);

			Assert.Equal(pCards, deck.AmountOfCards);
			// Both lists are sorted by the same key, so only which cards are present is compared,
			// not the order the shuffle produced.
			Assert.Equal(before.OrderBy(c => c.GetHashCode()), deck.Cards.OrderBy(c => c.GetHashCode()));
			Assert.NotEqual(before, deck.Cards);
			AssertIndexed(deck);
		}

		[Theory]
		[InlineData("A2|A3", true)]               // exactly five over two top cards
		[InlineData("A2|A3|A1", false)]           // more than five is no five of a kind
		[InlineData("A2|B3", false)]              // five fruits, but of two kinds
		[InlineData("A1 A4|A1||", true)]          // only the top cards count; empty and missing piles are skipped
		public void FiveOfAKindCountsOneSuitOnTheTopCards(string pPiles, bool pExpected)
		{
			Play.Clean();
			CardsModel model = new GameObject("Model").AddComponent<CardsModel>();
			model.InitRefDiscardPiles(4);
			string[] piles = pPiles.Split('|');
			for (int i = 0; i < piles.Length; i++)
			{
				// For "A1 A4|A1||" the split gives "A1 A4", "A1", "" and "". The third entry
				// becomes an empty deck and only the last empty one becomes null, so both kinds of
				// gap are covered. The top cards A4 and A1 then make five of suit A.
				model.RefDiscardPiles[i] = piles[i].Length == 0 && i == piles.Length - 1 ? null : Pile(piles[i], Deck.DeckID.P1_DiscardPile);
			}
			Assert.Equal(pExpected, model.AreThereFiveOfAKind());
		}

		[Fact]
		public void ResetDealsTheFiftySixCardDeckShuffled()
		{
			Play.Clean();
			CardsModel model = new GameObject("Model").AddComponent<CardsModel>();
			model.Reset();
			Deck deck = model.GameCards;

			Assert.Equal(56, deck.AmountOfCards);
			// Per suit this is 5 + 3 + 3 + 2 + 1 = 14 cards, and 14 × 4 suits = 56.
			int[] perRank = { 5, 3, 3, 2, 1 };
			for (int s = 0; s < 4; s++)
			{
				for (int r = 0; r < 5; r++)
				{
					Assert.Equal(perRank[r], deck.AmountOfCardsOfSuitAndRank((CardVO.Suit)s, (CardVO.Rank)r));
				}
			}
			Assert.All(deck.Cards, c => Assert.Equal(CardVO.Orientation.FaceDown, c.orientation));
			// The first five cards from the bottom must not all be A1, the one rank with five
			// copies, as a check that the deck came out shuffled.
			Assert.NotEqual("A1 A1 A1 A1 A1", string.Join(" ", deck.Cards.Take(5).Select(c => c.ToShortString(true))));
		}
	}
}
