/*
 * Tests PlayersModel against seat layouts written as short strings. Seats builds a model from such
 * a string and records the PlayerChanged and PlayerGameOver events into m_changed and m_out. Piles
 * prints the model back in the same notation, without the type letter, so one string comparison
 * checks every seat after a move. Timed effects are checked by running PlayerLoop frames after the
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using HalliGalli.CoreScript;
using HalliGalli.GameScript;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Turn order, stalemate, penalty, winnings, the stalemate return and colour picks of PlayersModel.</summary>
	public class PlayersModelTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so these event logs start empty every time.
		/// </summary>
		readonly List<int> m_changed = new List<int>();
		readonly List<int> m_out = new List<int>();

		/// <summary>
		/// Four seats, e.g. "H5/2 - A0/1x H3/0": a human with 5 playing-pile and 2 discard-pile cards, an
		/// empty seat, a computer that is out, a human with 3 cards. Card suits follow the seat.
		/// </summary>
		PlayersModel Seats(string pSeats, int pCurrent = 0)
		{
			// Resets the player loop and seeds Random with 7, so any shuffle in a test comes out
			// the same on every run.
			Play.Clean();
			PlayersModel model = new GameObject("PlayersModel").AddComponent<PlayersModel>();
			model.SetupPlayers();
			string[] seats = pSeats.Split(' ');
			for (int i = 0; i < 4; i++)
			{
				PlayerVO p = model.players[i];
				// The seat keeps what SetupPlayers gave it, and Piles prints it as "-" only if
				// that is PlayerType.None.
				if (seats[i] == "-")
				{
					continue;
				}
				p.playerType = seats[i][0] == 'H' ? PlayerVO.PlayerType.Human : PlayerVO.PlayerType.AI;
				p.gameOver = seats[i].EndsWith("x");
				// For "A0/1x" the type letter is cut and the trailing x trimmed, leaving ["0",
				// "1"].
				string[] n = seats[i].Substring(1).TrimEnd('x').Split('/');
				// Seat i takes the deck IDs 3*i entries after seat 0's, e.g. seat 2 uses
				// P1_PlayingPile + 6.
				p.playingPile = new Deck(Deck.DeckID.P1_PlayingPile + 3 * i);
				p.discardPile = new Deck(Deck.DeckID.P1_DiscardPile + 3 * i);
				for (int c = 0; c < int.Parse(n[0]); c++)
				{
					// The suit is the seat index and ranks cycle through five, so 7 cards get
					// ranks 0..4, 0, 1. Playing cards lie face down and discard cards face up.
					p.playingPile.AddOnTop(new CardVO((CardVO.Suit)i, (CardVO.Rank)(c % 5), Deck.DeckID.None, -1, CardVO.Orientation.FaceDown));
				}
				for (int c = 0; c < int.Parse(n[1]); c++)
				{
					p.discardPile.AddOnTop(new CardVO((CardVO.Suit)i, (CardVO.Rank)(c % 5), Deck.DeckID.None, -1, CardVO.Orientation.FaceUp));
				}
			}
			model.currentPlayer = pCurrent;
			// The handlers are added after seating, so only the test's own calls are logged.
			model.PlayerChanged += (s, e) => m_changed.Add(e.PlayerID);
			model.PlayerGameOver += (s, e) => m_out.Add(e.PlayerID);
			return model;
		}

		static string Piles(PlayersModel pModel)
		{
			return string.Join(" ", pModel.players.Select(p => p.playerType == PlayerVO.PlayerType.None ? "-"
				: p.playingPile.AmountOfCards + "/" + p.discardPile.AmountOfCards + (p.gameOver ? "x" : "")));
		}

		[Theory]
		[InlineData("H5/0 H0/3 H2/0 -", 0, 2)]      // a seat without playing-pile cards is passed over
		[InlineData("- A2/0x H2/0 H1/0", 3, 2)]     // wraps past the last seat, over an empty and an out seat
		[InlineData("H0/1 H0/2 - A3/0x", 1, 1)]     // stalemate: the turn stays, PlayerChanged still fires
		public void NextPlayerGoesToTheNextLiveSeatWithCards(string pSeats, int pFrom, int pTo)
		{
			PlayersModel model = Seats(pSeats, pFrom);
			model.NextPlayer("test");
			Assert.Equal(pTo, model.currentPlayer);
			// Exactly one PlayerChanged event, even in the stalemate row where the turn does not
			// move.
			Assert.Equal(new[] { pTo }, m_changed);
		}

		[Theory]
		[InlineData("H0/4 A0/2 - -", true)]        // discard piles don't count
		[InlineData("H0/4 A1/0 - -", false)]
		[InlineData("H0/4 A3/0x - -", true)]       // an out player's cards don't count
		public void StaleMateWhenNoLivePlayerHasPlayingPileCards(string pSeats, bool pExpected)
		{
			Assert.Equal(pExpected, Seats(pSeats).IsStaleMate);
		}

		[Fact]
		public void PenaltyWithFourPlayersGivesEachOtherPlayerOneCardUnderneath()
		{
			PlayersModel model = Seats("H5/1 A2/0 H2/0 A2/0", 1);
			List<CardVO> given = model.players[1].playingPile.Cards.ToList();

			model.PlayerPaysPenalty(1);

			// The payer's 2 cards go out one per seat from the next seat on: the top card to seat
			// 2, the other to seat 3. Seat 0 gets none, and the payer, left with 0/0, is out.
			Assert.Equal("5/1 0/0x 3/0 3/0", Piles(model));
			Assert.Equal(new[] { 1 }, m_out);
			Assert.Equal(2, model.currentPlayer);    // the payer had the turn: it moves on
			// the top card goes to the next seat, underneath, and becomes human-owned there
			Assert.Same(given[1], model.players[2].playingPile.BottomCard);
			Assert.True(given[1].humanOwned);
			Assert.Same(given[0], model.players[3].playingPile.BottomCard);
			Assert.False(given[0].humanOwned);
			// The card put underneath takes index 0 of the receiving pile.
			Assert.Equal(0, model.players[2].playingPile.BottomCard.deckIndex);
		}

		[Fact]
		public void PenaltyWithThreePlayersSkipsTheEmptySeat()
		{
			PlayersModel model = Seats("H5/1 A2/0 - H2/2", 3);
			model.PlayerPaysPenalty(1);
			// Seat 2 is empty, so the two cards go to seat 3 and then wrap round to seat 0.
			Assert.Equal("6/1 0/0x - 3/2", Piles(model));
			Assert.Equal(3, model.currentPlayer);
		}

		[Fact]
		public void PenaltyOfAPlayerWithoutPlayingPileCardsPutsThemOut()
		{
			PlayersModel model = Seats("H0/3 A2/1 H2/0 -", 0);
			model.PlayerPaysPenalty(0);
			Assert.Equal("0/3x 2/1 2/0 -", Piles(model));
			Assert.Equal(new[] { 0 }, m_out);
			Assert.Equal(new[] { 1 }, m_changed);
		}

		[Fact]
		public void PenaltyWithTwoPlayersGivesTheOpponentAllDiscardPiles()
		{
			PlayersModel model = Seats("H4/3 - A2/2 H0/0x", 0);
			model.PlayerPaysPenalty(0);
			// The opponent's 2 playing cards, its own 2 discards and the payer's 3 discards make
			// 7.
			Assert.Equal("4/0 - 7/0 0/0x", Piles(model));
			Assert.Equal(2, model.currentPlayer);
		}

		[Fact]
		public void WinnerTakesEveryDiscardPileUnderneathAndTheTurn()
		{
			PlayersModel model = Seats("H1/2 A0/3 H0/1x A2/1", 3);
			List<CardVO> own = model.players[1].discardPile.Cards.ToList();
			int consequences = 0;
			model.ConsequenceHandled += (s, e) => consequences++;

			model.PlayerWinsDiscardPiles(1);

			// an out seat's leftover card goes too, without a second game-over; seat 0 keeps its playing card
			Assert.Equal("1/0 7/0 0/0x 2/0", Piles(model));
			Assert.Empty(m_out);
			Assert.Equal(1, model.currentPlayer);
			// The winner's former bottom discard card must sit at index 4 of the new playing pile.
			Assert.Same(own[0], model.players[1].playingPile.Cards[4]);
			Assert.All(model.players[1].playingPile.Cards, c => Assert.Equal(CardVO.Orientation.FaceDown, c.orientation));

			// the consequence is handled one second later
			PlayerLoop.Run(0.9f);
			// After 0.9 s the one-second delay has not yet passed. The next 0.2 s crosses it.
			Assert.Equal(0, consequences);
			PlayerLoop.Run(0.2f);
			Assert.Equal(1, consequences);
		}

		[Fact]
		public void WinningPutsAPlayerLeftWithNothingOut()
		{
			PlayersModel model = Seats("H0/2 A3/1 H2/0 -", 1);
			model.PlayerWinsDiscardPiles(1);
			// Seat 0 had no playing cards, and losing its discards leaves it with nothing, so it
			// is out.
			Assert.Equal("0/0x 6/0 2/0 -", Piles(model));
			Assert.Equal(new[] { 0 }, m_out);
		}

		[Fact]
		public void StaleMateReturnsEachLivePlayersDiscardPileShuffled()
		{
			PlayersModel model = Seats("H0/5 A0/4x - A0/3", 0);
			List<CardVO> pile = model.players[0].discardPile.Cards.ToList();

			model.ReturnCardsToOwnersAndShuffleThem();

			Assert.Equal("5/0 0/4x - 3/0", Piles(model));
			Deck back = model.players[0].playingPile;
			// Ordering both sides by hash code compares them as sets: the same card objects came
			// back.
			Assert.Equal(pile.OrderBy(c => c.GetHashCode()), back.Cards.OrderBy(c => c.GetHashCode()));
			// The seed 7 from Clean gives an order different from the discard pile's.
			Assert.NotEqual(pile, back.Cards);
			Assert.All(back.Cards, c => Assert.True(c.humanOwned && c.orientation == CardVO.Orientation.FaceDown));
		}

		[Theory]
		[InlineData("red blue", PlayersModel.PlayerColors.green)]
		[InlineData("green blue red purple", PlayersModel.PlayerColors.none)]
		public void NextFreeColourIsTheFirstUntakenInOrder(string pTaken, PlayersModel.PlayerColors pExpected)
		{
			PlayersModel model = Seats("- - - -");
			string[] taken = pTaken.Split(' ');
			for (int i = 0; i < taken.Length; i++)
			{
				// Seats 0 onward take the listed colours by enum name.
				model.players[i].color = (PlayersModel.PlayerColors)System.Enum.Parse(typeof(PlayersModel.PlayerColors), taken[i]);
			}
			Assert.Equal(pExpected, model.NextFreeColor());
			// Seat 0 always holds a taken colour, so that colour must not count as available.
			Assert.False(model.ColorAvailable(model.players[0].color));
			Assert.True(pExpected == PlayersModel.PlayerColors.none || model.ColorAvailable(pExpected));
		}
	}
}
