using UnityEngine;
using Core;

/// <summary>
/// Counters that gameplay adds to for achievements.
/// </summary>
public class AchievementManager : Singleton<AchievementManager> {

	public long achievementCoin;
	public int achievementHeartsUsed;
	public int achievementHelmetsUse;
	public int achievementJump;
	public long achievementScore;
}
