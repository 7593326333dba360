/*
 * Base for a manager that walks an ordered list of missions, one current mission at a time,
 * indexed by currentMissionID and stored in PlayerPrefs. UpdateMission feeds task progress into
 * the current mission. When HandleOnTaskComplete finds all of its tasks complete, the rewards are
 * collected, OnMissionComplete fires, and the next mission loads, or OnEndOfMissions fires after
 * the last one. Progress is saved on pause, scoreboard display, mission advance and quit, and
 * trackers reset at game end. Rewards other than mystery boxes wait for GrantAccumulatedRewards.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Core;
using Core.Missions;

namespace Core.Missions
{
public abstract class MissionManagerBase : MonoBehaviour {
	
	private const string CURRENT_MISSION_ID = "MissionManager.CurrentMissionID";
	
	// Event Declarations
	public delegate void TaskEvent(Task task);
	public delegate void MissionEvent(Mission mission);
	public delegate void GenericEvent();
	
	// Events
	public event TaskEvent OnTaskComplete;
	public event MissionEvent OnMissionComplete;
	public event MissionEvent OnNextMissionLoad;
	public event GenericEvent OnEndOfMissions;
	protected abstract void MarkAlreadyFinishedTasksAsComplete ();
	
	public int TotalMissionCount 
	{
		get { return missions.Count; }
	}

	public Mission LastMissionCompleted
	{
		get {return lastMissionCompleted;}
	}

	public List<Reward> AccumulatedRewards
	{
		get {return accumulatedRewards;}
		set {accumulatedRewards = value;}
	}
	
	public Mission CurrentMission
	{
		get 
		{
			// Null when currentMissionID is past the list, for example when no missions are
			// loaded.
			if (missions.Count > currentMissionID)
			{
				return missions[currentMissionID];
			}
			return null;
		}
	}
	
	public Mission NextMission
	{
		get 
		{
			// Null when the current mission is the last one.
			if (missions.Count > currentMissionID + 1)
			{
			
				return missions[currentMissionID + 1];

			}
			return null;
		}
	}

	protected List<string> taskTypes = new List<string> ();
	
	protected List<Mission> missions = new List<Mission> ();

	protected uint NR_TASKS_PER_MISSION;

	protected int currentMissionID;

	protected Mission lastMissionCompleted;

	protected List<Reward> accumulatedRewards = new List<Reward>();
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected void Awake ()
	{
		// With an empty list, or a stored index past its end, nothing loads and currentMissionID
		// keeps its value.
		LoadFromPlayerPrefs();
		GameStateManager.Instance.OnGamePause += HandleOnGamePause;
		GameStateManager.Instance.OnScoreBoardDisplay += HandleOnScoreBoardDisplay;
		GameStateManager.Instance.OnGameStart += HandleOnGameStart;
		GameStateManager.Instance.OnGameEnd += HandleOnGameEnd;
	}

	void HandleOnGameEnd ()
	{
		ResetTrackers();
	}

	void HandleOnGameStart ()
	{
		lastMissionCompleted = null;
	}

	void HandleOnScoreBoardDisplay ()
	{
		WriteToPlayerPrefs();
	}
	
	void HandleOnGamePause ()
	{
		WriteToPlayerPrefs();
	}
	
	protected void HandleOnMissionComplete (Mission mission)
	{
		// Add the rewards for the mission 
	    foreach(Reward reward in MissionManager.Instance.CurrentMission.rewards)
		{
			if (reward.Description.Equals("MysteryBox"))
			{				
				Metrics.Instance.MysteryBoxesThroughMissions++;
				MysteryBoxManager.Instance.AddAMysteryBox(MysteryBoxManager.Instance.GetFreeGift());
			}
			else
			{
				accumulatedRewards.Add(reward);
			}
		}

		// Notify the callbacks 
		if (null != OnMissionComplete)
			{
			OnMissionComplete (mission);
			}

		// Set after the handlers run, so OnMissionComplete subscribers still see the previous
		// LastMissionCompleted.
		lastMissionCompleted = mission;

		LoadNextMission ();
	}

	public void GrantAccumulatedRewards()
	{
		foreach(Reward reward in accumulatedRewards)
		{
			reward.Grant();
		}
		// Cleared after granting, so each reward is granted once.
		accumulatedRewards.Clear();
	}
	
	protected void HandleOnTaskComplete (Task task)
		{
		// Notify the callbacks 
		if (null != OnTaskComplete)
			{
			OnTaskComplete (task);
			}
		
		// Check if the mission has been completed 
		foreach (Task t in CurrentMission.tasks)
		{
			if (!t.IsComplete)
			{
				return;
			}
		}
		
		// Fire only once 
		HandleOnMissionComplete (CurrentMission);
	}
	
	private void LoadNextMission ()
	{
		// check if we've reached the end 
		if (currentMissionID + 1 >  missions.Count - 1) 
		{
			if (null != OnEndOfMissions)
			{
				OnEndOfMissions();
			}
			return;
		}

		++currentMissionID;

		// If multiple tasks of the current mission have been completed 
		// during a run, mark them as complete 
		MarkAlreadyFinishedTasksAsComplete ();
		
		// Save progress 
		WriteToPlayerPrefs ();
	}
	
	protected void UpdateMission (string taskType , long value)
	{
		// Progress made during the tutorial is dropped.
		if (Singleton<GameStateManager>.Instance.InTutorial)
		{
			return;
		}

		if (missions.Count > currentMissionID)
		{
			missions [currentMissionID].Update (taskType, value);
		}
	}
	
	protected void OnGameFirstLaunch ()
	{
		PlayerPrefs.SetInt (CURRENT_MISSION_ID, 0);
		PlayerPrefs.Save ();
		// Reads back the 0 just stored, so a first launch starts at the first mission.
		currentMissionID = PlayerPrefs.GetInt (CURRENT_MISSION_ID, 0);
		
	}

	public void ResetTrackers()
	{
		if (missions.Count > currentMissionID)
		{
			missions [currentMissionID].ResetTrackers();
		}
	}

	public void LoadFromPlayerPrefs()
	{
		if (false == GameStateManager.Instance.IsRunning)
		{
			// Only a stored index that falls inside the list is adopted.
			if (missions.Count > PlayerPrefs.GetInt (CURRENT_MISSION_ID, 0))
			{
				currentMissionID = PlayerPrefs.GetInt (CURRENT_MISSION_ID, 0);
				missions [currentMissionID].LoadFromPlayerPrefs();
			}
		}
	}

	public void WriteToPlayerPrefs()
	{
		if (missions.Count > currentMissionID)
		{
			// Task progress is written only when the game is not running, because
			// Mission.WriteToPlayerPrefs checks this; the index is written regardless.
			PlayerPrefs.SetInt(CURRENT_MISSION_ID, currentMissionID);		
			missions[currentMissionID].WriteToPlayerPrefs();
			PlayerPrefs.Save();
		}
	}
	
	private void OnApplicationQuit()
	{
		// On quit, pending rewards are granted before progress is saved.
		GrantAccumulatedRewards();
		WriteToPlayerPrefs();
	}
	 
}
}
