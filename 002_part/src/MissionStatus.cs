/*
 * A read-only version of the mission panel. It shows the current mission, each task's progress and
 * done marker, the next mission and the coin multiplier, but has no wallet display and no
 * skipping. Awake checks the wiring, and UpdateDisplay rebuilds the whole view on enable and again
 * every frame. The per-task arrays are indexed by task Id and need at least three entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
using Core.Missions;

public class MissionStatus : MonoBehaviour {
	
	public Text currentMissionID;
	public Text[] taskID;
	public GameObject[] taskBGCompleted;
	public GameObject[] taskBGInComplete;
	public Text[] taskRatio;
	public Text[] taskDescription;
	public GameObject[] taskDoneText;
	public GameObject nextMissionPanel;
	public Text nextMissionID;
	public Text coinMultiplierValue;

	/// <summary>
	/// Checks slots 0 to 2 of the per-task arrays and the next-mission fields, throwing with the
	/// field name when one is missing.
	/// </summary>
	void Awake ()
	{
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
			if (null == taskDoneText [i]) {
				throw new System.NullReferenceException ("taskDoneButton[" + i + "]");
			}
		}
		if (null == nextMissionPanel) {
			throw new System.NullReferenceException ("nextMissionPanel");
		}
		if (null == nextMissionID) {
			throw new System.NullReferenceException ("nextMissionID");
		}

		if (null == coinMultiplierValue) {
			throw new System.NullReferenceException ("coinMultiplierValue");
		}
	}
	
	void OnEnable ()
	{
		UpdateDisplay ();
	}
	
	void Update ()
	{
		UpdateDisplay ();
	}
	
	
	void UpdateDisplay ()
	{
		Mission mission = MissionManager.Instance.CurrentMission;
		
		currentMissionID.text = (mission.id + 1).ToString();
		
		// Each task fills the slots at its zero-based Id and is shown one-based, so Id 0 appears
		// as 1. Progress reads as Achieved/Goal, such as 3/10.
		foreach (Task task in mission.tasks) {
			taskID [task.Id].text = (task.Id + 1).ToString();
			
			if (task.IsComplete) {
				taskBGCompleted [task.Id].SetActive (true);
				taskBGInComplete [task.Id].SetActive (false);
				taskDoneText [task.Id].SetActive (true);
			} else {
				taskBGCompleted [task.Id].SetActive (false);
				taskBGInComplete [task.Id].SetActive (true);
				taskDoneText [task.Id].SetActive (false);
			}
			
			taskRatio [task.Id].text = task.Achieved + "/" + task.Goal;
			taskDescription [task.Id].text = task.Description;
		}
		
		// Runs every frame along with the rest of the refresh.
		MissionManager.Instance.GrantAccumulatedRewards ();		
		nextMissionID.text = MissionManager.Instance.NextMission != null ? (MissionManager.Instance.NextMission.id + 1).ToString() : "" ;		
		// Shown one higher than the stored multiplier.
		coinMultiplierValue.text = (MissionManager.Instance.CoinMultiplier + 1).ToString ();
	}
}
