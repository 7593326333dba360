/*
 * Checks the progression systems after a launch: power-up timing and upgrade costs, pickups rolled
 * from the pools during a run, mission tasks and their rewards, and mystery boxes. It also covers
 * migration of old saved keys, unlocks and local notifications. Tests seed PlayerPrefs before
 * Launch to start from a saved state, and they use QuitAtMission with a second Launch to begin at
 * a given mission. Engine.Quit followed by Launch checks what was saved.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Missions;
using UnityEngine;
using Xunit;

/// <summary>Jobs 12, 15, 18, 20, 22 and 25: power-ups, pickups, missions, mystery boxes, the shop, notifications.</summary>
public class ProgressTests : Play
{
	[Fact]
	public void APowerUpRunsForItsDurationAndUpgradesForCoins()
	{
		Launch();
		PowerUp magnet = PowerUpManager.Instance[PowerUpManager.Instance.Magnet];
		List<string> events = new List<string>();
		magnet.OnActivate += p => events.Add("activate");
		magnet.OnElapsed += p => events.Add("elapsed");
		magnet.OnDeactivate += p => events.Add("deactivate");

		magnet.Activate();
		// 290 frames is about 4.83 s and 310 frames about 5.17 s, so the level 0 magnet ends
		// between them; by then the three handlers have fired once each, in order.
		Frames(290);
		Assert.True(magnet.IsActive);
		Frames(20);
		Assert.False(magnet.IsActive);
		Assert.Equal(new[] { "activate", "elapsed", "deactivate" }, events);

		// Level 1 costs 1000 of the 3300 coins, leaving 2300, and raises the duration to 8 s. The
		// new level is saved.
		magnet.UpgradeToNextLevel();
		Assert.Equal(1, magnet.CurrentUpgradeLevel);
		Assert.Equal(8, magnet.Duration);
		Assert.Equal(2300, Wallet.Instance.CoinCount);
		Engine.Quit();
		Launch();
		Assert.Equal(1, PowerUpManager.Instance[PowerUpManager.Instance.Magnet].CurrentUpgradeLevel);
	}

	[Fact]
	public void APowerUpAtItsLastLevelCannotBeUpgraded()
	{
		// Level 5 is the last. The shield lasts 25 s, and asking for the next duration or an
		// upgrade throws and spends nothing.
		PlayerPrefs.SetInt("PowerUp.UpgradeLevel.Shield", 5);
		Launch();
		PowerUp shield = PowerUpManager.Instance[PowerUpManager.Instance.Shield];

		Assert.Equal(25, shield.Duration);
		Assert.Throws<PowerUp.FullyUpgradedException>(() => shield.NextDuration());
		Assert.Throws<PowerUp.FullyUpgradedException>(() => shield.UpgradeToNextLevel());
		Assert.Equal(3300, Wallet.Instance.CoinCount);
		// 3300 - 2500 leaves 800, too few for the SkyDrive's first upgrade, so the upgrade throws
		// and the level stays 0.
		Wallet.Instance.CoinCount -= 2500;
		PowerUp skyDrive = PowerUpManager.Instance[PowerUpManager.Instance.SkyDrive];
		Assert.Throws<Wallet.NotEnoughCoinsException>(() => skyDrive.UpgradeToNextLevel());
		Assert.Equal(0, skyDrive.CurrentUpgradeLevel);
	}

	[Fact]
	public void PickupsAreRolledFromTheLevelsOddsWithinTheRunsCaps()
	{
		Launch();
		GameStateManager.Instance.GameStart();
		PowerUpManager manager = PowerUpManager.Instance;

		// 300 rolls in one run with the seed Play sets. Respawners stop at 2 and mystery boxes at
		// 1 per run, a roll may give null, and each object handed out is inactive.
		List<GameObject> picked = Enumerable.Range(0, 300).Select(i => manager.GetPowerUp()).ToList();

		Assert.Equal(2, picked.Count(p => manager.respawnerPool.Contains(p)));
		Assert.Equal(1, picked.Count(p => manager.mysteryBoxPool.Contains(p)));
		Assert.InRange(picked.Count(p => manager.magnetPool.Contains(p)), 150, 230);
		Assert.Contains(picked, p => manager.twoXMultiplierPool.Contains(p));
		Assert.Contains(picked, p => manager.boosterPool.Contains(p));
		Assert.All(picked.Where(p => null != p), p => Assert.False(p.activeInHierarchy));
		GameStateManager.Instance.GameEnd();
		// A new run lifts the caps, so a mystery box can be rolled again.
		GameStateManager.Instance.GameStart();
		Assert.Contains(Enumerable.Range(0, 300).Select(i => manager.GetPowerUp()), p => manager.mysteryBoxPool.Contains(p));
	}

	[Fact]
	public void ACompletedMissionGrantsItsRewardsAndLoadsTheNext()
	{
		Launch();
		MissionManager missions = MissionManager.Instance;
		List<Task> completed = new List<Task>();
		missions.OnTaskComplete += completed.Add;

		// Mission 0 needs 3 jumps, 2 + 1 left moves that add up to 3, and a score of 3600 that
		// passes 3500. The third completion loads mission 1 and books a mystery box as a reward.
		missions.TrackJump(3);
		missions.TrackMoveLeft(2);
		missions.TrackMoveLeft(1);
		missions.TrackScore(3600);

		Assert.Equal(3, completed.Count);
		Assert.Equal(1, missions.CurrentMission.id);
		Assert.Equal(0, missions.LastMissionCompleted.id);
		Assert.Equal(1, Metrics.Instance.MysteryBoxesThroughMissions);
		missions.GrantAccumulatedRewards();
		Assert.Equal(2, missions.CoinMultiplier);
		Engine.Quit();
		Launch();
		Assert.Equal(1, MissionManager.Instance.CurrentMission.id);
		Assert.Equal(0, MissionManager.Instance.CurrentMission.tasks[0].Achieved);
	}

	[Fact]
	public void TasksIncrementOrOverwriteAndStayDoneOnceComplete()
	{
		Launch();
		Mission mission = MissionManager.Instance.CurrentMission;

		// Jumps add (1 + 1 = 2) while scores overwrite (1000, then 400, leaves 400). The task
		// completes at 3, so of the two further reports of 5 only the first counts, stopping at 2
		// + 5 = 7.
		MissionManager.Instance.TrackJump(1);
		MissionManager.Instance.TrackJump(1);
		MissionManager.Instance.TrackScore(1000);
		MissionManager.Instance.TrackScore(400);
		Assert.Equal(2, mission.tasks[0].Achieved);
		Assert.Equal(400, mission.tasks[2].Achieved);

		MissionManager.Instance.TrackJump(5);
		MissionManager.Instance.TrackJump(5);
		Assert.True(mission.tasks[0].IsComplete);
		Assert.Equal(7, mission.tasks[0].Achieved);

		GameStateManager.Instance.TutorialStart();
		MissionManager.Instance.TrackMoveLeft(3);
		Assert.Equal(0, mission.tasks[1].Achieved);
	}

	[Fact]
	public void AnUpgradeLevelTaskTakesTheLevelReachedNotTheSumOfReports()
	{
		PlayerPrefs.SetInt("PowerUp.UpgradeLevel.SkyDrive", 1);
		Launch();
		QuitAtMission(16);
		Launch();
		// The loop walks a copy of the list taken before any skip. Skipping all of mission 16's
		// tasks loads the next mission, whose third task wants flyover level 3.
		foreach (Task task in MissionManager.Instance.CurrentMission.tasks.ToList())
		{
			task.Skip();
		}
		Wallet.Instance.CoinCount += 5000;
		PowerUpManager.Instance[PowerUpManager.Instance.SkyDrive].UpgradeToNextLevel();
		// SkyDrive goes from the saved level 1 to 2. The task takes 2, the level reached, so it
		// stays incomplete.
		MissionManager.Instance.FlyOverUpgraded();

		Task flyOver = MissionManager.Instance.CurrentMission.tasks[2];
		Assert.Equal("Upgrade flyover to level 3", flyOver.Description);
		Assert.Equal(2, flyOver.Achieved);
		Assert.False(flyOver.IsComplete);
	}

	[Fact]
	public void TheEndOfTheMissionListIsAnnounced()
	{
		Launch();
		QuitAtMission(24);
		Launch();
		int announced = 0;
		// Mission 24 is the last of the 25. Completing it raises OnEndOfMissions once and leaves
		// it as the current mission.
		MissionManager.Instance.OnEndOfMissions += () => announced++;

		foreach (Task task in MissionManager.Instance.CurrentMission.tasks.ToList())
		{
			task.Skip();
		}

		Assert.Equal(1, announced);
		Assert.Equal(24, MissionManager.Instance.CurrentMission.id);
	}

	[Fact]
	public void MysteryBoxesCreditOnceShowOneViewAtATimeAndSurviveARestart()
	{
		Launch();
		MysteryBox box = new MysteryBox(600, 0, 0);

		// Opening a box credits it: 3300 + 600 = 3900 coins and 10 + 3 = 13 hearts. The later
		// AddContentsToWallet call adds no second 600, and the second box's view waits until the
		// first is dismissed.
		MysteryBoxManager.Instance.OpenMysteryBox(box);
		MysteryBoxManager.Instance.OpenMysteryBox(new MysteryBox(0, 3, 0));
		box.AddContentsToWallet();
		Frames(1);

		Assert.Equal(3900, Wallet.Instance.CoinCount);
		Assert.Equal(13, Wallet.Instance.HeartCount);
		GameObject view = GameObject.Find("MysteryBoxUI");
		Assert.Equal("600 Coins", view.transform.Find("Canvas/Panel/Reward/RewardAmount").GetComponent<UnityEngine.UI.Text>().text);
		view.GetComponent<MysteryBoxUI>().OnOkayClick();
		Frames(1);
		Assert.Equal("3 Hearts", GameObject.Find("MysteryBoxUI").transform.Find("Canvas/Panel/Reward/RewardAmount").GetComponent<UnityEngine.UI.Text>().text);

		// Boxes added but not opened survive the restart. The chain reaction must then add between
		// 2 and 3000 to coins and hearts together, beyond the 13 hearts already held.
		MysteryBoxManager.Instance.AddAMysteryBox(new MysteryBox(1000, 0, 0));
		MysteryBoxManager.Instance.AddAMysteryBox(new MysteryBox(1000, 0, 0));
		Engine.Quit();
		Launch();
		long coins = Wallet.Instance.CoinCount;
		MysteryBoxManager.Instance.TriggerMysteryBoxChainReaction();
		Assert.InRange(Wallet.Instance.CoinCount + Wallet.Instance.HeartCount, coins + 13 + 2, coins + 13 + 3000);
	}

	[Fact]
	public void OldSavedKeysMigrateOnTheFirstLaunchOfThisVersion()
	{
		// Old numbered keys are one above the new IDs: Character3 unlocks character 2, scooter2
		// unlocks vehicle 1 and Helmet3 unlocks helmet 2. Character with the value 2 selects
		// character 2. Character3 is removed, and the unlocks survive a restart.
		PlayerPrefs.SetInt("Character", 2);
		PlayerPrefs.SetInt("Character3", 1);
		PlayerPrefs.SetInt("scooter2", 1);
		PlayerPrefs.SetInt("Helmet3", 1);

		Launch();

		Assert.Equal(2, CharacterManager.Instance.SelectedCharacter.ID);
		Assert.False(PlayerPrefs.HasKey("Character3"));
		Assert.True(CharacterManager.Instance[2].IsUnlocked);
		Assert.True(VehicleManager.Instance[1].IsUnlocked);
		Assert.True(HelmetManager.Instance[2].IsUnlocked);
		Engine.Quit();
		Launch();
		Assert.True(CharacterManager.Instance[2].IsUnlocked);
		Assert.True(VehicleManager.Instance[1].IsUnlocked);
	}

	[Fact]
	public void VehiclesAndHelmetsUnlockForCoinsAndABoughtHelmetCountsForMissions()
	{
		Launch();
		QuitAtMission(4);
		Launch();
		VehicleManager vehicles = VehicleManager.Instance;

		Assert.Throws<Vehicle.NotEnoughResources>(() => vehicles[1].Unlock());
		Assert.Throws<VehicleManager.LockedVehicleException>(() => vehicles.SelectedVehicle = vehicles[1]);
		// 3300 + 2000 = 5300 pays for vehicle 1 and the helmet pack exactly, leaving 0. The pack
		// takes the helmets from 5 to 8 and counts for mission 4's second task.
		Wallet.Instance.CoinCount += 2000;
		vehicles[1].Unlock();
		vehicles.SelectedVehicle = vehicles[1];
		HelmetManager.Instance.BuyHelmet();

		Assert.Equal(1, vehicles.SelectedVehicle.ID);
		Assert.Equal(8, Wallet.Instance.HelmetCount);
		Assert.Equal(0, Wallet.Instance.CoinCount);
		Assert.Equal(1, MissionManager.Instance.CurrentMission.tasks[1].Achieved);
		Assert.Throws<Wallet.NotEnoughResourcesException>(() => HelmetManager.Instance.BuyHelmet());
		Assert.Throws<HelmetManager.LockedHelmetException>(() => HelmetManager.Instance.SelectedHelmet = HelmetManager.Instance[0]);
	}

	[Fact]
	public void RemindersAreScheduledAndAClickedNotificationGivesHearts()
	{
		Launch();
		UTNotifications.Manager device = UTNotifications.Manager.Instance;

		// The launch schedules reminders 1, 2 and 3. Clicking reminder 3 gives 10 hearts, taking
		// the count from 10 to 20.
		Assert.Equal(new[] { 1, 2, 3 }, device.Scheduled.Keys.OrderBy(k => k));
		Assert.False(LocalNotificationManager.Instance.IsFreeGiftAvailable());
		device.Click(3);
		Assert.Equal(20, Wallet.Instance.HeartCount);

		Engine.Quit();
		// A gift start time 5 hours back makes the free gift available. Collecting it ends that
		// and schedules reminder 1.
		PlayerPrefs.SetString("LocalNotificationManager.GiftStartTime", System.DateTime.UtcNow.AddHours(-5).Ticks.ToString());
		Launch();
		Assert.True(LocalNotificationManager.Instance.IsFreeGiftAvailable());
		LocalNotificationManager.Instance.OnGiftCollected();
		Assert.False(LocalNotificationManager.Instance.IsFreeGiftAvailable());
		Assert.True(UTNotifications.Manager.Instance.Scheduled.ContainsKey(1));
	}
}
