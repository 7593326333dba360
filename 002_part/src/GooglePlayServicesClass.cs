/*
 * Holds the same leaderboard and achievement string values as GooglePlayGamesServices, under
 * descriptive names instead of numbered ones; for example achievement_trainee has the value of
 * achievement_achievement_1.
 */
using UnityEngine;

public static class GooglePlayServicesClass {
	public const string leaderboard_highscore = "YOUR_LEADERBOARD_ID_HIGHSCORE";
	public const string achievement_jolly_jumper = "YOUR_ACHIEVEMENT_ID_2";
	public const string achievement_trainee = "YOUR_ACHIEVEMENT_ID_1";
	public const string achievement_master_blaster = "YOUR_ACHIEVEMENT_ID_7";
	public const string achievement_safe_rider = "YOUR_ACHIEVEMENT_ID_5";
	public const string achievement_romeo = "YOUR_ACHIEVEMENT_ID_3";
	public const string achievement_graduate = "YOUR_ACHIEVEMENT_ID_6";
	public const string achievement_coin_baron = "YOUR_ACHIEVEMENT_ID_4";
}
