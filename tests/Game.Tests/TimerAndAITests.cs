using System.Collections.Generic;
using HalliGalli.CoreScript;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The frame timer every delay of the game uses, and the computer player's decisions.</summary>
	public class TimerAndAITests
	{
		[Fact]
		public void TimerTicksRepeatCountTimesThenCompletes()
		{
			Play.Clean();
			UnityTimer timer = new GameObject("Timer").AddComponent<UnityTimer>();
			timer.Delay = 0.5f;
			timer.RepeatCount = 3;
			List<string> events = new List<string>();
			timer.timer += (s, e) => events.Add("tick" + timer.CurrentCount);
			timer.timerComplete += (s, e) => events.Add("done");

			Assert.True(timer.StartTimer());
			Assert.False(timer.StartTimer());    // a second start does not restart it
			PlayerLoop.Run(0.45f);
			Assert.Empty(events);
			PlayerLoop.Run(3f);

			Assert.Equal(new[] { "tick1", "tick2", "tick3", "done" }, events);
			Assert.False(timer.Running);
		}

		[Fact]
		public void TimerWithoutRepeatCountRunsOn()
		{
			Play.Clean();
			UnityTimer timer = new GameObject("Timer").AddComponent<UnityTimer>();
			timer.Delay = 0.49f;
			timer.RepeatCount = -2;
			int completed = 0;
			timer.timerComplete += (s, e) => completed++;
			timer.StartTimer();
			PlayerLoop.Run(5.1f);
			Assert.Equal(10, timer.CurrentCount);
			Assert.Equal(0, completed);
			Assert.True(timer.Running);
		}

		[Fact]
		public void PausedTimerKeepsItsElapsedTime()
		{
			Play.Clean();
			UnityTimer timer = new GameObject("Timer").AddComponent<UnityTimer>();
			timer.Delay = 1f;
			timer.RepeatCount = 1;
			timer.StartTimer();
			PlayerLoop.Run(0.4f);
			timer.PauseTimer();
			PlayerLoop.Run(2f);
			Assert.Equal(0, timer.CurrentCount);

			Assert.False(timer.StartTimer());    // starting a paused timer resumes it
			Assert.True(timer.Running);
			PlayerLoop.Run(0.5f);
			Assert.Equal(0, timer.CurrentCount);
			PlayerLoop.Run(0.15f);
			Assert.Equal(1, timer.CurrentCount);
		}

		[Fact]
		public void ResetTimerCountsFromZeroAgain()
		{
			Play.Clean();
			UnityTimer timer = new GameObject("Timer").AddComponent<UnityTimer>();
			timer.Delay = 0.5f;
			timer.RepeatCount = 3;
			int completed = 0;
			timer.timerComplete += (s, e) => completed++;
			timer.StartTimer();
			PlayerLoop.Run(1.1f);
			Assert.Equal(2, timer.CurrentCount);

			timer.ResetTimer();
			Assert.Equal(0, timer.CurrentCount);
			Assert.False(timer.Running);
			PlayerLoop.Run(1f);
			Assert.Equal(0, timer.CurrentCount);

			timer.StartTimer();
			PlayerLoop.Run(1.1f);
			Assert.Equal(0, completed);
			PlayerLoop.Run(0.6f);
			Assert.Equal(1, completed);
		}

		/// <summary>
		/// The dice are fixed through the difficulty's numbers: a die always or never lands within
		/// its valid sides. The answer comes after the 0.5 s response time.
		/// </summary>
		[Theory]
		[InlineData(true, 6, 0, false, "bell")]      // five of a kind seen: rings, even off its turn
		[InlineData(true, 0, 1, true, "discard")]    // five of a kind missed: discards on its turn
		[InlineData(false, 6, 1, false, "bell")]     // no five of a kind: rings by mistake
		[InlineData(false, 6, 0, false, "")]         // no mistake, not its turn: waits
		public void AIDecidesWithItsDice(bool pFive, int pRightValid, int pWrongValid, bool pItsTurn, string pExpected)
		{
			Play.Clean();
			DifficultySettings saved = AIModel.difficultySettings[AIDifficulty.Hard];
			try
			{
				AIModel.difficultySettings[AIDifficulty.Hard] = new DifficultySettings(0.5f, 0.5f, 6, pRightValid, 1, pWrongValid);
				AIModel ai = new GameObject("AI").AddComponent<AIModel>();
				ai.Init(AIDifficulty.Hard);
				ai.PlayerID = 2;
				string acted = "";
				ai.OnDiscard += (s, e) => acted += "discard";
				ai.OnHittingTheBell += (s, e) => acted += "bell";

				ai.DecideWhatToDo(pFive, pItsTurn ? 2 : 1);
				PlayerLoop.Run(0.45f);
				Assert.Equal("", acted);
				PlayerLoop.Run(1f);
				Assert.Equal(pExpected, acted);
			}
			finally
			{
				AIModel.difficultySettings[AIDifficulty.Hard] = saved;
			}
		}

		[Fact]
		public void AIThoughtWaitsWhilePausedAndIsDroppedOutOfPhase()
		{
			Play.Clean();
			GameModel game = new GameObject("GameModel").AddComponent<GameModel>();
			game.CurrentPhase = GameModel.Phase.Discard;
			AIModel ai = new GameObject("AI").AddComponent<AIModel>();
			ai.Init(AIDifficulty.None);    // plays Normal: 0.8 to 1.6 s
			int discards = 0, claims = 0;
			ai.OnDiscard += (s, e) => discards++;
			ai.OnClaimingTheBell += (s, e) => claims++;

			ai.StartThinkingAbout(AIModel.Actions.DiscardingACard);
			ai.Pause();
			PlayerLoop.Run(3f);
			Assert.Equal(0, discards);
			ai.Unpause();
			PlayerLoop.Run(0.75f);
			Assert.Equal(0, discards);
			PlayerLoop.Run(1f);
			Assert.Equal(1, discards);

			ai.StartThinkingAbout(AIModel.Actions.ClaimingTheBell);
			PlayerLoop.Run(2f);
			Assert.Equal(0, claims);    // no drag symbol to claim in the Discard phase
		}
	}
}
