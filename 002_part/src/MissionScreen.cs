/*
 * Drives the mission panel. It shows coin and heart totals, the current mission's tasks with their
 * progress and skip prices, the next mission and the coin multiplier, and it lets the player spend
 * coins to skip a task. Awake checks that the scene wiring is present. OnEnable subscribes to
 * Wallet and MissionManager events and logs analytics, and after that UpdateDisplay rebuilds the
 * whole view every frame. The per-task UI arrays are indexed directly by task Id, so every Id must
 * fall inside them. When a mission completes, an event queues a popup on DisplayQueue and starts
 * the mystery box chain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
using Core;
using Core.Missions;
using GameAnalyticsSDK;

public class MissionScreen : MonoBehaviour
{
	public Text coinCount;
	public Text heartCount;

	public Text currentMissionID;
	public Text playerName;

	public Text[] taskID;
	public GameObject[] taskBGCompleted;
	public GameObject[] taskBGInComplete;
	public Text[] taskRatio;
	public Text[] taskDescription;
	public GameObject[] taskDoneButton;
	public GameObject[] taskSkipButton;
	public Text[] taskSkipCost;

	public GameObject nextMissionPanel;
	public Text nextMissionID;

	public GameObject notEnoughResourcesDialog;
	public Text coinMultiplierValue;

	public GameObject missionComletedPopUp;
	public Text completedLevel;
	public Text nextLevel;
	public Text nextMultiplier;


	/// <summary>
	/// Fails at load if inspector wiring is missing, naming the field in the exception. The loop
	/// reads slots 0 to 2, so each checked per-task array needs at least three entries or it throws
	/// IndexOutOfRangeException.
	/// </summary>
	void Awake ()
	{
		if (null == coinCount) {
			throw new System.NullReferenceException ("coinCount");
		}
		if (null == heartCount) {
			throw new System.NullReferenceException ("heartCount");
		}
		if (null == currentMissionID) {
			throw new System.NullReferenceException ("currentMissionID");
		}
		if (null == playerName) {
			throw new System.NullReferenceException ("playerName");
		}

		for (int i = 0; i < 3; i++) {
			if (null == taskBGCompleted [i]) {
				throw new System.NullReferenceException ("taskBGCompleted[" + i + "]");
			}
			if (null == taskBGInComplete [i]) {
				throw new System.NullReferenceException ("taskBGInComplete[" + i + "]");
			}
			if (null == taskRatio [i]) {
				throw new System.NullReferenceException ("taskRatio[" + i + "]");
			}
			if (null == taskDescription [i]) {
				throw new System.NullReferenceException ("taskDescription[" + i + "]");
			}
			if (null == taskDoneButton [i]) {
				throw new System.NullReferenceException ("taskDoneButton[" + i + "]");
			}
			if (null == taskSkipButton [i]) {
				throw new System.NullReferenceException ("taskSkipButton[" + i + "]");
			}
			if (null == taskSkipCost [i]) {
				throw new System.NullReferenceException ("taskSkipCost[" + i + "]");
			}
		}
		if (null == nextMissionPanel) {
			throw new System.NullReferenceException ("nextMissionPanel");
		}
		if (null == nextMissionID) {
			throw new System.NullReferenceException ("nextMissionID");
		}

		if (null == notEnoughResourcesDialog) {
			throw new System.NullReferenceException ("notEnoughResourcesDialog");
		}

		if (null == missionComletedPopUp) {
			throw new System.NullReferenceException ("missionComletedPopUp");
		}

		if (null == coinMultiplierValue) {
			throw new System.NullReferenceException ("coinMultiplierValue");
		}
	}

	/// <summary>
	/// Handlers added here are removed in OnDisable. The two must stay paired so a hidden screen
	/// stops receiving wallet and mission events. Both singletons must exist before the screen is
	/// enabled.
	/// </summary>
	void OnEnable ()
	{
		Wallet.Instance.OnCoinCountChanged += HandleOnCoinCountChanged;
		Wallet.Instance.OnHeartCountChanged += HandleOnHeartCountChanged;

		MissionManager.Instance.OnMissionComplete += HandleOnMissionComplete;

		GameAnalytics.NewDesignEvent ("Events:UI Flows:Main:Flows:UI_MainScreen_Missions", 1f);
		GameAnalytics.NewDesignEvent ("Events:UI Flows:Missions:Flows:UI_Missions", 1f);

		UpdateDisplay ();
	}

	void OnDisable ()
	{
		Wallet.Instance.OnCoinCountChanged -= HandleOnCoinCountChanged;
		Wallet.Instance.OnHeartCountChanged -= HandleOnHeartCountChanged;
		
		MissionManager.Instance.OnMissionComplete -= HandleOnMissionComplete;
	}

	/// <summary>
	/// Rebuilds everything each frame, so values that change without raising an event still appear;
	/// the event handlers only refresh the counters sooner.
	/// </summary>
	void Update ()
	{
		UpdateDisplay();
	}

	void UpdateDisplay ()
	{
		coinCount.text = Wallet.Instance.CoinCount.ToString ();
		heartCount.text = Wallet.Instance.HeartCount.ToString ();

		Mission mission = MissionManager.Instance.CurrentMission;

		// Mission ids are zero-based, so mission 0 is shown as 1.
		currentMissionID.text = (mission.id + 1).ToString ();
		playerName.text = "TBD";

		// Each task writes into the slots matching its Id; for example, a task with Id 2 fills the
		// third slot of every per-task array. Slots with no matching task keep their previous
		// state.
		foreach (Task task in mission.tasks) {
			taskID [task.Id].text = (task.Id + 1).ToString();

			// A completed task shows the done button. An incomplete task shows the skip button and
			// its price, and that price is only refreshed while the task is incomplete.
			if (task.IsComplete) {
				taskBGCompleted [task.Id].SetActive (true);
				taskBGInComplete [task.Id].SetActive (false);
				taskDoneButton [task.Id].SetActive (true);
				taskSkipButton [task.Id].SetActive (false);
			} else {
				taskBGCompleted [task.Id].SetActive (false);
				taskBGInComplete [task.Id].SetActive (true);
				taskDoneButton [task.Id].SetActive (false);
				taskSkipButton [task.Id].SetActive (true);

				taskSkipCost [task.Id].text = task.SkipCost.ToString ();
			}

			taskRatio [task.Id].text = task.Achieved + "/" + task.Goal;
			taskDescription [task.Id].text = task.Description;
		}

		// Runs on every refresh, which means every frame while the screen is active.
		MissionManager.Instance.GrantAccumulatedRewards ();

		nextMissionPanel.SetActive (true);

		// Left blank when there is no next mission.
		nextMissionID.text = MissionManager.Instance.NextMission != null ? (MissionManager.Instance.NextMission.id + 1).ToString() : "" ;

		// Shown one higher than the stored value, so a multiplier of 0 reads as 1. The completion
		// popup shows the raw value instead.
		coinMultiplierValue.text = (MissionManager.Instance.CoinMultiplier + 1).ToString ();
	}

	/// <summary>
	/// Button entry points; each one passes a fixed zero-based task Id.
	/// </summary>
	public void SkipTask1 ()
	{
		SkipTask (0);
	}

	public void SkipTask2 ()
	{
		SkipTask (1);
	}

	public void SkipTask3 ()
	{
		SkipTask (2);
	}

	void SkipTask (int taskID)
	{
		GameAnalytics.NewDesignEvent ("Events:UI Flows:Missions:Flows:UI_Missions_" + 
		                              MissionManager.Instance.CurrentMission.id.ToString() + "_" + 
		                              taskID.ToString () + "_Skip", 1f);

		// Tasks are counted before the skip. With three tasks of which two are complete, 2 + 1 ==
		// 3, so this skip finishes the mission and the mission-complete event is sent.
		int totalTaskCnt = 0;
		int completedTaskCnt = 0;
		foreach (Core.Missions.Task task in MissionManager.Instance.CurrentMission.tasks) {
			totalTaskCnt++;
			if (task.IsComplete) {
				completedTaskCnt++;
			}
		}

		foreach (Task task in MissionManager.Instance.CurrentMission.tasks) {
			if (taskID == task.Id) {
				try {
					// Coins are taken before Skip. If the deduction throws
					// NotEnoughCoinsException, Skip is never reached and the not-enough-resources
					// dialog opens instead.
					Wallet.Instance.CoinCount -= task.SkipCost;
					task.Skip ();

					if ((completedTaskCnt + 1) == totalTaskCnt) {
						GameAnalytics.NewDesignEvent ("UI_MissionComplete_" + MissionManager.Instance.CurrentMission.id.ToString () + "_Skip", 1f);
					}

					UpdateDisplay ();
				} catch (Wallet.NotEnoughCoinsException) {
					GameAnalytics.NewDesignEvent ("Events:UI Flows:Missions:Flows:UI_Missions_" + 
					                              MissionManager.Instance.CurrentMission.id.ToString () + "_" + 
					                              taskID.ToString () + "_Skip_NER", 1f);

					notEnoughResourcesDialog.SetActive (true);
				}
				// Stops at the matching Id. An Id with no task does nothing beyond the first
				// analytics event.
				break;
			}
		}
	}

	void HandleOnHeartCountChanged ()
	{
		heartCount.text = Wallet.Instance.HeartCount.ToString ();
	}

	void HandleOnCoinCountChanged ()
	{
		coinCount.text = Wallet.Instance.CoinCount.ToString ();
	}

	/// <summary>
	/// Rewards are granted before NextMission and CoinMultiplier are read, so the popup shows the
	/// values as they stand after the grant. The popup goes through DisplayQueue rather than being
	/// activated here, and OnMissionCompletedPopUpClicked hides it.
	/// </summary>
	void HandleOnMissionComplete (Mission mission)
	{
		MissionManager.Instance.GrantAccumulatedRewards ();

		completedLevel.text = (mission.id + 1).ToString ();
		nextLevel.text = MissionManager.Instance.NextMission != null ? (MissionManager.Instance.NextMission.id + 1).ToString () : "";
		nextMultiplier.text = (MissionManager.Instance.CoinMultiplier).ToString ();
		Singleton<DisplayQueue>.Instance.Add (missionComletedPopUp);
		MysteryBoxManager.Instance.TriggerMysteryBoxChainReaction ();
	}

	public void OnMissionCompletedPopUpClicked ()
	{
		missionComletedPopUp.SetActive (false);
	}

	public void OnCloseClicked ()
	{
		GameAnalytics.NewDesignEvent ("Events:UI Flows:Missions:Flows:UI_Missions_Close", 1f);
		gameObject.SetActive (false);
		
	}

	/// <summary>
	/// Only records analytics; no coins are added here.
	/// </summary>
	public void OnAddCoinsClicked()
	{
		GameAnalytics.NewDesignEvent ("Events:UI Flows:Missions:Flows:UI_Missions_AddCoins", 1f);
	}

	public void OnAddHeartsClicked()
	{
		GameAnalytics.NewDesignEvent ("Events:UI Flows:Missions:Flows:UI_Missions_AddHearts", 1f);
	}

}
