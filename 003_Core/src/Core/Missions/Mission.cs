/*
 * A mission is an id with lists of tasks and rewards. Update passes a value to each task whose
 * Type matches the given string, then saves the tasks. Saving and loading through PlayerPrefs
 * happen only while GameStateManager reports the game as not running, so these calls do nothing
 * during a run.
 */
using System;
using System.Collections.Generic;

namespace Core.Missions
{
	public class Mission
	{
		public delegate void CompleteEvent(Mission mission);
		public event CompleteEvent OnComplete;

		public Mission(int id, List<Task> tasks, List<Reward> rewards)
		{
			if (null == tasks)
			{
				throw new ArgumentNullException("tasks");
			}

			if (null == rewards)
			{
				throw new ArgumentNullException("rewards");
			}

			this.id = id;
			this.tasks = tasks;
			this.rewards = rewards;
		}

		public void Update(string taskType, long value)
		{
			foreach(Task task in tasks)
			{
				// Matching uses string Equals, so it is case-sensitive.
				if (task.Type.Equals(taskType))
				{
					task.Update(value);
				}
			}

			WriteToPlayerPrefs();
		}

		public void ResetTrackers()
		{
			foreach(Task task in tasks)
			{
				task.ResetTracker();
			}

		}

		public void WriteToPlayerPrefs()
		{
			if (false == GameStateManager.Instance.IsRunning)
			{
				foreach(Task task in tasks)
				{
					task.WriteToPlayerPrefs();
				}
			}
		}

		public void LoadFromPlayerPrefs()
		{
			if (false == GameStateManager.Instance.IsRunning)
			{
				foreach(Task task in tasks)
				{
					task.LoadFromPlayerPrefs();
				}
			}
		}

		public List<Task> tasks = new List<Task>(); 
		public List<Reward> rewards = new List<Reward>(); 
		public int id;
	}
}
