/*
 * On the first enable it plays the scoreboard tutorial animation and records that in PlayerPrefs,
 * since an unset key reads as 0. The two button handlers only log analytics events.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class ScoreBoardScreen : MonoBehaviour {
	void OnEnable(){
		if (PlayerPrefs.GetInt ("scoreBoardScreen") == 0) {
			transform.GetComponent<Animator> ().SetBool ("Tutorial", true);
			PlayerPrefs.SetInt ("scoreBoardScreen", 1);
		}
	}
	public void OnHomeButtonClicked(){
		GameAnalytics.NewDesignEvent ("Events:UI Flows:ScoreScreen:Flows:UI_ScoreScreen_MainScreen", 1f);
	}
	public void OnRePlayButtonClicked(){
		GameAnalytics.NewDesignEvent ("Events:UI Flows:ScoreScreen:Flows:UI_ScoreScreen_PlayAgain", 1f);
	}
}
