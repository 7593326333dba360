using System;
using UnityEngine;
using Core;

/// <summary>
/// The player's totals of coins and hearts spent, kept in PlayerPrefs as strings like the Metrics
/// totals.
/// </summary>
public class UserInfo : Singleton<UserInfo> {

	private class PlayerPrefsStrings {
		public const string ARKS_SPENT = "UserInfo.ArksSpent";
		public const string EMPS_SPENT = "UserInfo.EMPsSpent";
	}

	public void UpdateArksSpent(long coins) {
		PlayerPrefs.SetString(PlayerPrefsStrings.ARKS_SPENT, (Convert.ToInt64(PlayerPrefs.GetString(PlayerPrefsStrings.ARKS_SPENT, "0")) + coins).ToString());
	}

	public void UpdateEMPsSpent(long hearts) {
		PlayerPrefs.SetString(PlayerPrefsStrings.EMPS_SPENT, (Convert.ToInt64(PlayerPrefs.GetString(PlayerPrefsStrings.EMPS_SPENT, "0")) + hearts).ToString());
	}
}
