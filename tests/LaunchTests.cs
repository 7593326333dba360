/*
 * Checks what a launch sets up and keeps. Each test calls Launch, which adds Init to a Core object
 * and steps one frame. It then works the Core singletons, such as Wallet, MissionManager,
 * GameStateManager, Metrics and ForceUpdate, and reads their values or the PlayerPrefs they write.
 * Engine.Quit followed by a second Launch plays a restart, so whatever the second launch reads
 * back must have been saved.
 */
using System;
using System.Collections.Generic;
using Core;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 6: launch, the run's lifecycle, the wallet, the high score, frame rates, forced update.</summary>
public class LaunchTests : Play
{
	[Fact]
	public void FirstLaunchFillsTheWalletAndUnlocksTheDefaults()
	{
		Launch();

		// The starting grant of a new install; later tests build their sums on these 3300 coins,
		// 10 hearts and 5 helmets.
		Assert.Equal(3300, Wallet.Instance.CoinCount);
		Assert.Equal(10, Wallet.Instance.HeartCount);
		Assert.Equal(1, Wallet.Instance.HeadStartCount);
		Assert.Equal(5, Wallet.Instance.HelmetCount);
		Assert.Equal(25, MissionManager.Instance.TotalMissionCount);
		Assert.Equal(1, MissionManager.Instance.CoinMultiplier);
		Assert.Equal(0, CharacterManager.Instance.SelectedCharacter.ID);
		Assert.Equal(0, VehicleManager.Instance.SelectedVehicle.ID);
		Assert.Equal(1, HelmetManager.Instance.SelectedHelmet.ID);
		Assert.True(HelmetManager.Instance[1].IsUnlocked);
	}

	[Fact]
	public void SecondLaunchLoadsWhatTheFirstSaved()
	{
		Launch();
		// The next launch must load 3300 - 300 = 3000 coins and 2 of the 3 jumps on the first
		// mission's first task.
		Wallet.Instance.CoinCount -= 300;
		MissionManager.Instance.TrackJump(2);
		Engine.Quit();

		Launch();

		Assert.Equal(3000, Wallet.Instance.CoinCount);
		Assert.Equal(2, MissionManager.Instance.CurrentMission.tasks[0].Achieved);
		Assert.Equal(1, MissionManager.Instance.CoinMultiplier);
	}

	[Fact]
	public void RunLifecycleRaisesEventsSavesOnPauseAndResetsOneRunTasksAtEnd()
	{
		Launch();
		List<string> events = new List<string>();
		GameStateManager game = GameStateManager.Instance;
		game.OnSaveMeDisplay += () => events.Add("saveMe");
		game.OnScoreBoardDisplay += () => events.Add("scoreBoard");
		game.OnScoreBoardCloses += () => events.Add("scoreBoardCloses");

		game.GameStart();
		Assert.True(game.IsRunning);
		Wallet.Instance.CoinCount += 50;
		MissionManager.Instance.TrackScore(1200);
		// Still 3300, because the 50 gained in the run is not written yet; the pause below writes
		// 3350.
		Assert.Equal("3300", PlayerPrefs.GetString("Wallet.CoinCount"));

		game.GamePause();
		Assert.True(game.IsPaused);
		Assert.False(game.IsRunning);
		Assert.Equal("3350", PlayerPrefs.GetString("Wallet.CoinCount"));

		game.GameResume();
		game.SaveMeDisplay();
		game.GameEnd();
		game.ScoreBoardDisplay();
		game.ScoreBoardCloses();

		Assert.True(game.IsGameOver);
		Assert.Equal(new[] { "saveMe", "scoreBoard", "scoreBoardCloses" }, events);
		// "Get a score of 3500 in one run" starts again; "Jump 3 times" keeps its count.
		Assert.Equal(0, MissionManager.Instance.CurrentMission.tasks[2].Achieved);
	}

	[Fact]
	public void WalletCapsHeadStartsAndReportsGainsAndSpending()
	{
		Launch();

		// 98 + 5 would be 103, but the count stops at 99.
		Wallet.Instance.HeadStartCount = 98;
		Wallet.Instance.HeadStartCount += 5;
		Wallet.Instance.CoinCount += 200;
		// 3300 + 200 - 500 = 3000. The 200 gained goes to CoinsCollected and achievementCoin, and
		// the 500 spent goes to UserInfo.ArksSpent; spent hearts and helmets are counted too.
		Wallet.Instance.CoinCount -= 500;
		Wallet.Instance.HeartCount -= 2;
		Wallet.Instance.HelmetCount -= 1;

		Assert.Equal(99, Wallet.Instance.HeadStartCount);
		Assert.Equal(3000, Wallet.Instance.CoinCount);
		Assert.Equal(200, Metrics.Instance.CoinsCollected);
		Assert.Equal(200, AchievementManager.Instance.achievementCoin);
		Assert.Equal("500", PlayerPrefs.GetString("UserInfo.ArksSpent"));
		Assert.Equal("2", PlayerPrefs.GetString("UserInfo.EMPsSpent"));
		Assert.Equal(2, AchievementManager.Instance.achievementHeartsUsed);
		Assert.Equal(1, Metrics.Instance.HelmetsUsed);
	}

	[Fact]
	public void SpendingPastZeroThrowsAndChangesNothing()
	{
		Launch();

		// Each subtraction asks for one more than a new install holds, so each one throws and
		// every balance stays as it was.
		Assert.Throws<Wallet.NotEnoughCoinsException>(() => Wallet.Instance.CoinCount -= 3301);
		Assert.Throws<Wallet.NotEnoughHeartsException>(() => Wallet.Instance.HeartCount -= 11);
		Assert.Throws<Wallet.NotEnoughHelmetsException>(() => Wallet.Instance.HelmetCount -= 6);
		Assert.Throws<Wallet.NotEnoughHeadStartsException>(() => Wallet.Instance.HeadStartCount -= 2);

		Assert.Equal(3300, Wallet.Instance.CoinCount);
		Assert.Equal(10, Wallet.Instance.HeartCount);
		Assert.Equal(5, Wallet.Instance.HelmetCount);
		Assert.Equal(1, Wallet.Instance.HeadStartCount);
	}

	[Fact]
	public void AHigherScoreIsStoredAndAnEqualOneThrows()
	{
		Launch();
		int raised = 0;
		Metrics.Instance.OnHighScore += () => raised++;

		// 1200 beats the stored 0 and raises OnHighScore once. An equal or lower score throws
		// without raising it, and 1200 survives the restart.
		Metrics.Instance.HighScore = 1200;

		Assert.Throws<Metrics.NotHighScoreException>(() => Metrics.Instance.HighScore = 1200);
		Assert.Throws<Metrics.NotHighScoreException>(() => Metrics.Instance.HighScore = 900);
		Assert.Equal(1, raised);
		Engine.Quit();
		Launch();
		Assert.Equal(1200UL, Metrics.Instance.HighScore);
	}

	[Fact]
	public void FrameRatesAreAveragedPerBuildLeavingOutPausedRuns()
	{
		PlayerPrefs.SetFloat("gameVersion", 1.5f);
		// Four runs are counted under gameVersion 1.5, and the launch sets the count back to 0.
		PlayerPrefs.SetInt("FrameRate.NumberOfFPSRuns", 4);
		Launch();
		Assert.Equal(0, PlayerPrefs.GetInt("FrameRate.NumberOfFPSRuns"));

		GameStateManager.Instance.GameStart();
		// 130 frames at 1/60 s is about 2.2 s per run. The first run ends unpaused and is counted,
		// but the second is paused before it ends and is left out, so one run is averaged at about
		// 60 fps.
		Frames(130);
		GameStateManager.Instance.GameEnd();
		GameStateManager.Instance.GameStart();
		Frames(130);
		GameStateManager.Instance.GamePause();
		GameStateManager.Instance.GameEnd();

		Assert.Equal(1, PlayerPrefs.GetInt("FrameRate.NumberOfFPSRuns"));
		Assert.InRange(PlayerPrefs.GetFloat("FrameRate.MaxFPS"), 59f, 61f);
	}

	[Fact]
	public void StoredVersionAndBuildDecideTheForcedUpdate()
	{
		Launch();
		ForceUpdate update = ForceUpdate.Instance;

		Assert.False(update.ShouldUpdateBeForced());
		// The current build is 1.6 (441). With both flags true, 1.7 (450) forces the update and
		// schedules the forced-update notification. With false, false nothing is forced. With the
		// first flag true and the second false, build 442 forces and 441 does not.
		update.SetForceUpdate(true, true, 1.7f, 450);
		Assert.True(update.ShouldUpdateBeForced());
		Assert.Equal("1.7 (450)", update.GetVersionString());
		Assert.True(UTNotifications.Manager.Instance.Scheduled.ContainsKey(Macros.FORCED_UPDATE_LOCAL_NOTIFICATION_ID));

		update.SetForceUpdate(false, false, 1.7f, 450);
		Assert.False(update.ShouldUpdateBeForced());
		update.SetForceUpdate(true, false, 1.6f, 442);
		Assert.True(update.ShouldUpdateBeForced());
		update.SetForceUpdate(true, false, 1.6f, 441);
		Assert.False(update.ShouldUpdateBeForced());
	}
}
