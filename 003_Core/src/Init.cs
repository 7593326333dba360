/*
 * Runs the base initialization, then touches each singleton's Instance once so that every manager
 * is requested at startup.
 */
using UnityEngine;
using Core;

public class Init : Core.Init {
	void Awake () {
		base.Awake();

		// Initialize Singletons
		GameStateManager gameStateManager = GameStateManager.Instance;
		AchievementManager achievementManager = AchievementManager.Instance;
		Wallet wallet = Wallet.Instance;
		Metrics metrics = Metrics.Instance;
		PowerUpManager powerUpManager = PowerUpManager.Instance;
		UserInfo userInfo = UserInfo.Instance;
		LevelManager levelManager = LevelManager.Instance;
		RideIndiaConfig rideIndiaConfig = RideIndiaConfig.Instance;
		LocalNotificationManager localNotificationManager = LocalNotificationManager.Instance;
		MissionManager missionManager = MissionManager.Instance;
		RunByRunData runByRunData = RunByRunData.Instance;
		AdManager adManager = AdManager.Instance;
		// These come after GameStateManager because their first-run selection goes through setters
		// that read GameStateManager.Instance.IsRunning.
		CharacterManager characterManager = CharacterManager.Instance;
		VehicleManager vehicleManager = VehicleManager.Instance;
		HelmetManager helmetManager = HelmetManager.Instance;
	}
}
