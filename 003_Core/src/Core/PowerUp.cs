using System;
using System.Collections.Generic;
using UnityEngine;

namespace Core
{
	/// <summary>
	/// A timed power-up with upgrade levels; costs and durations are keyed by level, and the level
	/// reached is kept in PlayerPrefs under the power-up's name.
	/// </summary>
	public class PowerUp
	{
		public class FullyUpgradedException : Exception {}

		private class PlayerPrefsStrings
		{
			public const string UPGRADE_LEVEL = "PowerUp.UpgradeLevel.";
		}

		public delegate void PowerUpEvent(PowerUp powerUp);
		public event PowerUpEvent OnActivate;
		public event PowerUpEvent OnElapsed;
		public event PowerUpEvent OnDeactivate;

		private string name;
		private int currentUpgradeLevel;
		private bool isUpgradable;
		private Dictionary<int, long> upgradeCosts;
		private Dictionary<int, double> durations;
		private bool isActive;
		private float elapsedTime;

		public PowerUp(string name, int level, bool isUpgradable, Dictionary<int, long> upgradeCosts, Dictionary<int, double> durations)
		{
			this.name = name;
			this.isUpgradable = isUpgradable;
			this.upgradeCosts = upgradeCosts;
			this.durations = durations;
			// A level saved before wins over the starting level.
			this.currentUpgradeLevel = PlayerPrefs.GetInt(PlayerPrefsStrings.UPGRADE_LEVEL + name, level);
		}

		public string Name
		{
			get { return name; }
		}

		public bool IsActive
		{
			get { return isActive; }
		}

		public int CurrentUpgradeLevel
		{
			get { return currentUpgradeLevel; }
		}

		/// <summary>
		/// Seconds the power-up lasts at the current level.
		/// </summary>
		public double Duration
		{
			get { return durations[currentUpgradeLevel]; }
		}

		/// <summary>
		/// Seconds since the power-up was activated.
		/// </summary>
		public float ElapsedTime
		{
			get { return elapsedTime; }
		}

		public double NextDuration()
		{
			if (!durations.ContainsKey(currentUpgradeLevel + 1))
			{
				throw new FullyUpgradedException();
			}
			return durations[currentUpgradeLevel + 1];
		}

		public long NextUpgradeCost()
		{
			if (!upgradeCosts.ContainsKey(currentUpgradeLevel + 1))
			{
				throw new FullyUpgradedException();
			}
			return upgradeCosts[currentUpgradeLevel + 1];
		}

		/// <summary>
		/// Takes the next level's cost from the wallet, which throws and changes nothing when the
		/// coins fall short.
		/// </summary>
		public void UpgradeToNextLevel()
		{
			Wallet.Instance.CoinCount -= NextUpgradeCost();
			currentUpgradeLevel++;
			WriteToPlayerPrefs();
		}

		public void Activate()
		{
			isActive = true;
			elapsedTime = 0;
			if (null != OnActivate)
			{
				OnActivate(this);
			}
		}

		public void Deactivate()
		{
			if (isActive)
			{
				isActive = false;
				if (null != OnDeactivate)
				{
					OnDeactivate(this);
				}
			}
		}

		public void ForEveryFrame()
		{
			if (isActive)
			{
				elapsedTime += Time.deltaTime;
				if (elapsedTime >= Duration)
				{
					if (null != OnElapsed)
					{
						OnElapsed(this);
					}
					Deactivate();
				}
			}
		}

		public void WriteToPlayerPrefs()
		{
			PlayerPrefs.SetInt(PlayerPrefsStrings.UPGRADE_LEVEL + name, currentUpgradeLevel);
		}
	}
}
