/*
 * Plays the game end to end through player select and the card table. The Play and Host helpers
 * tap, flick, ring and advance simulated time. Results are read from the models (GameModel,
 * PlayersModel, CardsModel, Core), from text shown on screen, or from lines captured by Output
 * such as sounds. Seats are zero-based in code and one-based in object names, so seat 2 is
 * "Player3" with counter "cardCounterTextNGUI_P3". Several tests end by checking that
 * PlayerLoop.exceptions is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scenes.Game.Script;
using Example;
using HalliGalli.CoreScript;
using HalliGalli.GameScript;
using HalliGalli.PlayerSelectScript;
using TouchScript;
using TouchScript.Gestures.Simple;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Player selection and the card game, driven with the mouse like the example.</summary>
	public class GameJobTests
	{
		static int Counter(int pSeat)
		{
			// The seat is zero-based and the name suffix one-based, so seat 2 reads
			// "cardCounterTextNGUI_P3". int.Parse throws if the label is not a number.
			return int.Parse(Play.Find("cardCounterTextNGUI_P" + (pSeat + 1)).GetComponent<UILabel>().text);
		}

		[Fact]
		public void SeatingColoursAndTheTwoHumanGate()
		{
			using (Output output = new Output())
			{
				Play.ToGame(false, 2);
				Assert.Equal(PlayerVO.PlayerType.Human, Play.Seat(1).playerType);
				Assert.Equal(PlayersModel.PlayerColors.red, Play.Seat(1).color);
				string shown = Play.Shown();
				Assert.Contains("PlayButton/Disabled/Label: Pick at least two players", shown);
				Assert.Contains("SinglePlayerBuy/Label: Buy the full version", shown);

				// With only one human seated, Play is refused, and after a second of play the
				// state is still PlayerSelect.
				Play.Tap("PlayButton");    // one human: the free version does not start
				PlayerLoop.Run(1f);
				Assert.Equal(GameModel.State.PlayerSelect, GameModel.Instance.CurrentState);
				Play.Tap("SinglePlayerBuy/BuyButton");
				// The buy button is checked by the store address it writes to the captured output.
				Assert.Contains("OpenURL: http://play.google.com/store/apps/details?id=nl.talbelio.halligalli", output.Text);

				Play.Tap("Player4/HumanPlayer");
				Assert.Equal(PlayersModel.PlayerColors.green, Play.Seat(3).color);
				shown = Play.Shown();
				Assert.Contains("PlayButton/Enabled/Label: Play", shown);
				Assert.DoesNotContain("SinglePlayerBuy", shown);

				// The extra second and a half lets the seat empty before it is checked.
				Play.Tap("Player2/CancelButton");    // leaving empties the seat; its colour stays kept for it
				PlayerLoop.Run(1.5f);
				Assert.Equal(PlayerVO.PlayerType.None, Play.Seat(1).playerType);
				Assert.Contains("Player2/HumanPlayer/Label: Human", Play.Shown());
				Play.Tap("Player1/HumanPlayer");
				Assert.Equal(PlayersModel.PlayerColors.blue, Play.Seat(0).color);

				// P4 leaves with a second finger while Play is held: the held touch lets go all the same
				Vector2 play, cancel;
				// A held press on Play, plus a second touch (id 9) begun and ended on Player4's
				// cancel through its gesture, checks that releasing Play afterwards does not start
				// a game. With Player2 already gone, Player4 leaving leaves one human, so the gate
				// holds.
				Assert.True(Host.Locate("PlayButton", out play));
				Host.Press(play);
				Assert.True(Host.Locate("Player4/CancelButton", out cancel));
				MetaGesture gesture = Play.Find("Player4").GetComponent<PlayerPanel>().theTouchGesture;
				gesture.BeginTouch(new TouchPoint(9, cancel));
				gesture.EndTouch(new TouchPoint(9, cancel));
				Host.Release(play);
				Assert.Equal(GameModel.State.PlayerSelect, GameModel.Instance.CurrentState);
				Play.Tap("Player4/HumanPlayer");

				Play.Tap("PlayButton");
				Play.Until(() => GameModel.Instance.CurrentPhase == GameModel.Phase.DetermineFirstPlayer, 10);
				// Only the seats that joined remain, 0 and 3, and no computers were added.
				Assert.Equal(new[] { 0, 3 }, PlayersModel.Instance.RemainingPlayers);
				Assert.Equal(0, PlayersModel.Instance.NumberOfAIs);
				Assert.Equal(1, Core.timesPlayed);
			}
		}

		[Fact]
		public void BackGoesToTheMenuAndANewGameDealsOnce()
		{
			Play.ToGame(false);
			Play.Tap("PlayerSelectPanel/BackButton");
			Play.Until(() => Application.loadedLevelName == "Menu", 5);

			PlayerLoop.Run(1f);
			Play.Tap("NewGameButton");
			Play.Until(() => GameModel.Instance != null && GameModel.Instance.CurrentState == GameModel.State.PlayerSelect, 10);
			PlayerLoop.Run(1f);
			Play.Tap("Player1/HumanPlayer");
			Play.Tap("Player2/HumanPlayer");
			Play.Tap("PlayButton");
			float start = Time.time;
			Play.Until(() => GameModel.Instance.CurrentPhase == GameModel.Phase.DetermineFirstPlayer, 10);
			// 56 cards at 0.03 s each take about 1.68 s. A deal running twice would finish near
			// 0.84 s and fall below this range.
			Assert.InRange(Time.time - start, 1.7f, 2.5f);    // one card a tick (0.03 s, a frame here): dealt once, not twice as fast
			// The 56 cards split evenly between the two seats.
			Assert.Equal(new[] { 28, 28 }, new[] { Counter(0), Counter(1) });
			Assert.Empty(PlayerLoop.exceptions);
		}

		[Fact]
		public void DealtGameWithADiscardAndATurnChange()
		{
			using (Output output = new Output())
			{
				Play.ToGame(true, 1, 3);
				Assert.Equal(new[] { 28, 28 }, new[] { Counter(0), Counter(2) });
				Assert.Equal(56, Play.Seat(0).playingPile.AmountOfCards + Play.Seat(2).playingPile.AmountOfCards);

				Play.Flick(2);    // the first card flicked decides who begins
				Assert.Equal(GameModel.Phase.Discard, GameModel.Instance.CurrentPhase);
				Assert.Equal(1, Play.Seat(2).discardPile.AmountOfCards);
				Assert.Equal(27, Counter(2));
				// Seat 2 flicked first, so the turn passes to seat 0.
				Assert.Equal(0, PlayersModel.Instance.currentPlayer);
				Assert.Contains("Sound: GameCardFlick volume 1.00", output.Text);

				Play.Flick(2);    // not its turn: nothing happens
				Assert.Equal(1, Play.Seat(2).discardPile.AmountOfCards);

				Play.Flick(0);
				Assert.Equal(1, Play.Seat(0).discardPile.AmountOfCards);
				Assert.Equal(CardVO.Orientation.FaceUp, Play.Seat(0).discardPile.TopCard.orientation);
				Assert.Equal(27, Counter(0));
				// The turn goes from seat 0 to seat 2, passing over the empty seat 1.
				Assert.Equal(2, PlayersModel.Instance.currentPlayer);
			}
		}

		[Fact]
		public void RightRingClaimedWrongRingPaid()
		{
			using (Output output = new Output())
			{
				Play.ToGame(true, 1, 2, 3);
				Play.FlickUntil(true);
				int[] before = Enumerable.Range(0, 3).Select(i => Play.Seat(i).playingPile.AmountOfCards).ToArray();
				int discarded = CardsModel.Instance.TotalAmountOfDiscardedCards;

				Play.RingAndClaim(0);
				Assert.Contains("Sound: GameBellRinging", output.Text);
				// A right ring moves every discarded card onto the claimer's playing pile, empties
				// all discard piles and gives the claimer the turn.
				Assert.Equal(before[0] + discarded, Play.Seat(0).playingPile.AmountOfCards);
				Assert.Equal(0, CardsModel.Instance.TotalAmountOfDiscardedCards);
				Assert.Equal(0, PlayersModel.Instance.currentPlayer);
				Assert.Equal(GameModel.Phase.Discard, GameModel.Instance.CurrentPhase);
				Assert.Equal(before[0] + discarded, Counter(0));

				Play.Flick(0);
				Play.FlickUntil(false);
				before = Enumerable.Range(0, 3).Select(i => Play.Seat(i).playingPile.AmountOfCards).ToArray();
				Play.RingAndClaim(1);    // a wrong ring: the seat it is dragged to pays each other player a card
				Assert.Contains("Sound: GameBellMistake", output.Text);
				// With three players, the wrong ringer pays one card to each of the two others:
				// seat 1 loses 2 and seats 0 and 2 gain 1 each.
				Assert.Equal(new[] { before[0] + 1, before[1] - 2, before[2] + 1 },
					Enumerable.Range(0, 3).Select(i => Play.Seat(i).playingPile.AmountOfCards));
				Assert.Equal(GameModel.Phase.Discard, GameModel.Instance.CurrentPhase);
			}
		}

		[Fact]
		public void StaleMateReturnsThePilesAfterTwoSeconds()
		{
			Play.ToGame(true, 1, 3);
			// Turns are played until only one card is left across both playing piles.
			while (Play.Seat(0).playingPile.AmountOfCards + Play.Seat(2).playingPile.AmountOfCards > 1)
			{
				Play.Flick(PlayersModel.Instance.currentPlayer);
			}
			List<float> turns = new List<float>();    // when the turn is given: at the last discard, and when the stalemate ends
			PlayersModel.Instance.PlayerChanged += (s, e) => turns.Add(Time.time);
			Play.Flick(PlayersModel.Instance.currentPlayer, 0);
			Play.Until(() => GameModel.Instance.CurrentPhase == GameModel.Phase.StaleMate, 3);
			List<CardVO> discards = Play.Seat(0).discardPile.Cards.ToList();
			// Seat 0 has discarded all 28 of its cards.
			Assert.Equal(28, discards.Count);

			Play.Until(() => turns.Count == 2, 3);
			// The two turn events are about 2 s apart, which is the stalemate's wait before the
			// piles go back.
			Assert.InRange(turns[1] - turns[0], 1.95f, 2.1f);
			Play.Until(() => GameModel.Instance.CurrentPhase == GameModel.Phase.Discard, 3);
			// Each seat's discards return to its own playing pile, so both have 28 again and empty
			// discard piles.
			Assert.Equal(new[] { 28, 0, 28, 0 }, new[] { Play.Seat(0).playingPile.AmountOfCards, Play.Seat(0).discardPile.AmountOfCards,
				Play.Seat(2).playingPile.AmountOfCards, Play.Seat(2).discardPile.AmountOfCards });
			Assert.NotEqual(discards, Play.Seat(0).playingPile.Cards);    // shuffled
			Play.Flick(PlayersModel.Instance.currentPlayer);    // and play goes on
			Assert.Equal(1, CardsModel.Instance.TotalAmountOfDiscardedCards);
		}

		[Fact]
		public void PlayerOutThenResultScreenAndRestart()
		{
			Screen.height = 1080;    // 1.5 screen pixels to a unit of the 720 high UI roots
			// Screen.height is set back in finally, so later tests see 720 even when an assertion
			// fails.
			using (Output output = new Output())
			try
			{
				Play.ToGame(true, 1, 3);
				while (Play.Seat(0).playingPile.AmountOfCards > 0)
				{
					Play.Flick(PlayersModel.Instance.currentPlayer);
				}
				// P3 takes every discard pile: by a right ring, or by P1's penalty (two players left)
				Play.RingAndClaim(CardsModel.Instance.AreThereFiveOfAKind() ? 2 : 0);
				Assert.True(Play.Seat(0).gameOver);
				Assert.Equal(GameModel.State.Win, GameModel.Instance.CurrentState);
				string shown = Play.Shown();
				Assert.Contains("Header/Label: Congratulations!", shown);
				Assert.Contains("Player/Label: You have won!", shown);
				Assert.Contains("Sound: GameCongratulations", output.Text);
				// half the corner sprite (200) and the seat marker (120) inward, in screen pixels
				Assert.Equal(new Vector2(-150, 150), Play.Find("Corner_PlayerWon").GetComponent<UIAnchor>().pixelOffset);
				Assert.Equal(new Vector2(90, -90), Play.Find("P1_feedback/win").GetComponent<UIAnchor>().pixelOffset);

				Play.Tap("WonPanel/RestartButton");    // the same seats play again
				Play.Until(() => GameModel.Instance.CurrentPhase == GameModel.Phase.DetermineFirstPlayer, 10);
				Assert.Equal(GameModel.State.Play, GameModel.Instance.CurrentState);
				Assert.Equal(new[] { 0, 2 }, PlayersModel.Instance.RemainingPlayers);
				Assert.Equal(new[] { 28, 28 }, new[] { Counter(0), Counter(2) });
				// The restart counts as a second game played.
				Assert.Equal(2, Core.timesPlayed);
			}
			finally
			{
				Screen.height = 720;
			}
		}

		[Fact]
		public void PauseHoldsTheGameUntilResumedAndQuitsToTheMenu()
		{
			Play.ToGame(true, 1, 3);
			Play.Flick(0);
			Play.Tap("PauseButton");
			PlayerLoop.Run(0.5f);
			Assert.True(GameModel.Instance.isGamePaused);
			string shown = Play.Shown();
			Assert.Contains("PauseCamera", shown);
			Assert.Contains("RestartButton/Label: Restart", shown);

			Play.Flick(2);    // cards don't move while paused
			// While paused, a flick leaves the discard pile empty.
			Assert.Equal(0, Play.Seat(2).discardPile.AmountOfCards);
			Play.Tap("MusicIconOn");
			// Tapping the music icon in the pause panel sets music volume to 0.
			Assert.Equal(0f, Core.preferenceController.MusicVolume);

			Play.Tap("ResumeButton");
			PlayerLoop.Run(0.5f);
			Assert.False(GameModel.Instance.isGamePaused);
			Play.Flick(2);
			Assert.Equal(1, Play.Seat(2).discardPile.AmountOfCards);

			// Escape opens the pause panel again, from which Quit leads back to the menu.
			Play.Key(KeyCode.Escape);
			PlayerLoop.Run(0.5f);
			Assert.True(GameModel.Instance.isGamePaused);
			Play.Tap("PausePanel/QuitButton");
			Play.Until(() => Application.loadedLevelName == "Menu", 10);
		}

		/// <summary>
		/// Behind the free version's gate: one human (seat 0), the computer seats made as PlayersScreen
		/// does in the paid version; the deal is done.
		/// </summary>
		static void ToGameWithComputers()
		{
			Play.ToGame(false, 1);
			List<int> computers = new List<int> { 1, 2, 3 };
			foreach (int seat in computers)
			{
				// Each of seats 1 to 3 is made a computer through its panel's AI click handler.
				Play.Find("Player" + (seat + 1)).GetComponent<PlayerPanel>().OnAIPlayerClick(Core.gameController.gameObject);
			}
			// The array is indexed by seat: None for the human seat 0 and Normal for the three
			// computers.
			PlayersModel.Instance.RegisterAIs(new[] { AIDifficulty.None, AIDifficulty.Normal, AIDifficulty.Normal, AIDifficulty.Normal });
			AIsView.Instance.Init(computers);
			// Calling OnGameStarted directly skips the Play button and its two-human gate.
			Play.Find("PlayerSelectPanel").GetComponent<PlayersScreen>().OnGameStarted(null, EventArgs.Empty);
			Play.Until(() => GameModel.Instance.CurrentPhase == GameModel.Phase.DetermineFirstPlayer, 10);
		}

		[Fact]
		public void ComputerOpponentsDiscardAndRing()
		{
			int discards = 0, rings = 0;
			ToGameWithComputers();
			PlayersModel.Instance.AIDiscarded += (s, e) => discards++;
			PlayersModel.Instance.AIHittingTheBell += (s, e) => rings++;
			Assert.Equal(3, PlayersModel.Instance.NumberOfAIs);
			// 56 cards over four seats gives 14 each.
			Assert.Equal(14, Play.Seat(1).playingPile.AmountOfCards);
			// Each pass flicks for the human when it is seat 0's discard turn, then runs half a
			// second. The test fails after 200 passes (100 s) without a computer ringing.
			for (int t = 0; rings == 0; t++)
			{
				Assert.True(t < 200, "no computer rang");
				if (PlayersModel.Instance.currentPlayer == 0 && GameModel.Instance.CurrentPhase == GameModel.Phase.Discard)
				{
					Play.Flick(0);
				}
				PlayerLoop.Run(0.5f);
			}
			Assert.True(discards >= 3);
			Play.Until(() => GameModel.Instance.CurrentPhase == GameModel.Phase.Discard, 10);    // the computer claimed and play goes on
			Assert.Empty(PlayerLoop.exceptions);
		}

		[Fact]
		public void AComputerRingingAfterAHumanLeavesTheHumansSymbolAlone()
		{
			ToGameWithComputers();
			Play.Flick(0, 0.2f);
			Play.Until(() => GameModel.Instance.CurrentPhase == GameModel.Phase.Discard, 3);
			Play.Tap("TheBell");
			DragSymbol symbol = GameObject.Find("DragSymbol(Clone)").GetComponent<DragSymbol>();

			// seat 1 rings too late and then claims, as GameController has a computer do it
			SimpleBellScript bell = Play.Find("TheBell").GetComponent<SimpleBellScript>();
			Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
			// Seat 1 touches the bell with its own touch id (-6) at the screen centre, then drags
			// the symbol to its corner.
			bell.VirtuallyTouch(1, new TouchPoint(-6, centre));
			bell.VirtuallyTouchDragSymbol(new TouchPoint(-6, centre), new TouchPoint(-6, Play.Corner(1)));
			PlayerLoop.Run(1f);
			// Unity's Object converts to false once destroyed, so this checks the human's symbol
			// still exists and can still be used.
			Assert.True(symbol);
			Assert.True(symbol.HumansMayInteract);
			Assert.Empty(PlayerLoop.exceptions);
		}
	}
}
