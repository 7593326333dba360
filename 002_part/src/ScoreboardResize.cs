/*
 * Runs the scoreboard's first-time tutorial. On the first enable it shows the first tutorial panel
 * and records in PlayerPrefs that it has been seen, and a short coroutine writes the high score
 * into the tutorial panel's text. Buttons move from the first panel to the second and then close
 * both.
 */
using Core;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ScoreboardResize : MonoBehaviour
{
	public GameObject score;
	public GameObject scoreTutorialPanel1;
	public GameObject coinCount;
	public GameObject HighScore;
	public GameObject Upgrade;
	public GameObject LoadingAnim;
	public GameObject facebookPanel;
	public GameObject facebookPanelFTUE;
	public GameObject tutorialPanel1;
	public GameObject tutorialPanel2;
	public GameObject distance;
	public GameObject uiManager;
	private float width;
	private float height;
	public GameObject MissionScreen;

	private void Start ()
	{
		uiManager = GameObject.Find ("UIManager");
	}

	private void OnEnable ()
	{
		width = (float)Screen.width;
		height = (float)Screen.height;		
		base.StartCoroutine (this.updateHighscoreFTUE ());

		// An unset key reads as 0, so the tutorial appears only until this flag has been written
		// as 1.
		if (PlayerPrefs.GetInt("scoreBoardScreen") == 0) {
			tutorialPanel1.SetActive(true);
			PlayerPrefs.SetInt("MainScreen",1);
			PlayerPrefs.SetInt("scoreBoardScreen",1);
		}
	}	

	public void tutorialPane2Active()
	{
		tutorialPanel2.SetActive(true);
		tutorialPanel1.SetActive(false);
	}

	public void tutorialPane2DeActive()
	{
		tutorialPanel2.SetActive(false);
		tutorialPanel1.SetActive(false);
		PlayerPrefs.SetInt("scoreBoardScreen",1);
	}

	/// <summary>
	/// Waits 0.1 seconds before reading the high score. scoreTutorialPanel1 must carry a Text
	/// component.
	/// </summary>
	private IEnumerator updateHighscoreFTUE ()
	{
		yield return new WaitForSeconds (0.1f);
				
		this.scoreTutorialPanel1.GetComponent<Text> ().text = Metrics.Instance.HighScore.ToString ();
	}	
}
