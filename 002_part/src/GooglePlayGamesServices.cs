/*
 * Holds the ID strings for a leaderboard and seven achievements as public compile-time constants
 * in a static class, so the code that reports achievements and scores can refer to them by name.
 */
using UnityEngine;

public static class GooglePlayGamesServices {
	public const string achievement_achievement_5 = "YOUR_ACHIEVEMENT_ID_5";
	public const string achievement_achievement_6 = "YOUR_ACHIEVEMENT_ID_6";
	public const string achievement_achievement_7 = "YOUR_ACHIEVEMENT_ID_7";
	public const string leaderboard_highscore = "YOUR_LEADERBOARD_ID_HIGHSCORE";
	public const string achievement_achievement_1 = "YOUR_ACHIEVEMENT_ID_1";
	public const string achievement_achievement_2 = "YOUR_ACHIEVEMENT_ID_2";
	public const string achievement_achievement_3 = "YOUR_ACHIEVEMENT_ID_3";
	public const string achievement_achievement_4 = "YOUR_ACHIEVEMENT_ID_4";
}
