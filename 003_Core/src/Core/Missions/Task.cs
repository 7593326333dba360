/*
 * Tracks progress toward one mission goal and keeps it in PlayerPrefs under keys that end in the
 * task id. Update feeds in progress and Skip forces the goal; both end in the private Complete,
 * which sets the flag and raises OnComplete. ResetTracker clears an unfinished one-run task
 * between runs. WriteToPlayerPrefs and LoadFromPlayerPrefs save and restore the achieved count and
 * the completion flag together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core.Missions
{
	/// <summary>
	/// One goal of a mission; progress either adds up or is replaced, and a task that reached its
	/// goal no longer changes.
	/// </summary>
	public class Task
	{
		public enum UpdateType { Increment, Overwrite }

		private class PlayerPrefsStrings
		{
			/// <summary>
			/// The task id is appended to each prefix, so every task gets its own pair of keys.
			/// </summary>
			public const string ACHIEVED = "Task.Achieved.";
			public const string IS_COMPLETE = "Task.IsComplete.";
		}

		public delegate void TaskEvent(Task task);
		public event TaskEvent OnComplete;
		public event TaskEvent OnSkipped;

		public Task(int id, string description, string type, long target, UpdateType updateType, bool inOneRun, long score, List<Reward> rewards)
		{
			this.id = id;
			this.description = description;
			this.type = type;
			this.goal = target;
			this.updateType = updateType;
			this.inOneRun = inOneRun;
			this.score = score;
		}

		public int Id
		{
			get { return id; }
		}

		public string Description
		{
			get { return description; }
		}

		public string Type
		{
			get { return type; }
		}

		public long Goal
		{
			get { return goal; }
		}

		public long Achieved
		{
			get { return achieved; }
		}

		public bool IsComplete
		{
			get { return isComplete; }
		}

		/// <summary>
		/// Coins charged to skip the task: its score.
		/// </summary>
		public long SkipCost
		{
			get { return score; }
		}

		/// <summary>
		/// Increment adds value and Overwrite replaces it. With a goal of 10, Increment fed 4 then
		/// 7 reaches 11 and completes on the second call; Overwrite fed 4 then 7 leaves 7 and stays
		/// open.
		/// </summary>
		public void Update(long value)
		{
			// After completion, calls are ignored, so achieved keeps the value it had when the
			// goal was reached.
			if (isComplete)
			{
				return;
			}

			if (UpdateType.Increment == updateType)
			{
				achieved += value;
			}
			else
			{
				achieved = value;
			}

			if (achieved >= goal)
			{
				Complete();
			}
		}

		public void Skip()
		{
			if (isComplete)
			{
				return;
			}

			// achieved is raised to the goal before OnSkipped fires, so listeners already see a
			// full tracker; OnSkipped always runs before OnComplete.
			achieved = goal;
			if (null != OnSkipped)
			{
				OnSkipped(this);
			}
			Complete();
		}

		/// <summary>
		/// A one-run task that was not finished starts again from zero.
		/// </summary>
		public void ResetTracker()
		{
			if (inOneRun && !isComplete)
			{
				achieved = 0;
			}
		}

		public void WriteToPlayerPrefs()
		{
			// The long count is saved as text, because PlayerPrefs stores ints and not longs.
			PlayerPrefs.SetString(PlayerPrefsStrings.ACHIEVED + id, achieved.ToString());
			PlayerPrefs.SetInt(PlayerPrefsStrings.IS_COMPLETE + id, isComplete ? 1 : 0);
		}

		public void LoadFromPlayerPrefs()
		{
			// A missing key reads as "0"; stored text that is not a number makes Convert.ToInt64
			// throw.
			achieved = Convert.ToInt64(PlayerPrefs.GetString(PlayerPrefsStrings.ACHIEVED + id, "0"));
			isComplete = PlayerPrefs.GetInt(PlayerPrefsStrings.IS_COMPLETE + id) == 1;
		}

		private void Complete()
		{
			isComplete = true;
			if (null != OnComplete)
			{
				OnComplete(this);
			}
		}

		private int id;
		private string description;
		private string type;
		private long goal;
		private long achieved;
		private bool isComplete;
		private UpdateType updateType;
		private bool inOneRun;
		private long score;
	}
}
