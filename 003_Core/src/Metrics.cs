/*
 * Tracks lifetime player statistics and per-run counters, keeping the lifetime values in
 * PlayerPrefs as strings. Awake seeds first-install defaults once per version, OnEnable loads
 * every persisted value, and Start subscribes to GameStateManager's start, pause, resume and end
 * events. Most lifetime setters write through to PlayerPrefs only while no run is in progress.
 * During a run, values stay in memory until WriteToPlayerPrefs flushes them on pause, game end,
 * quit or destruction. The per-run counters are zeroed at each game start and are never persisted.
 */
using System;
using UnityEngine;
using Core;

public class Metrics : Singleton<Metrics> {

	#region Exception

	/// <summary>
	/// Thrown by the HighScore setter when the new value is not strictly greater than the current
	/// one.
	/// </summary>
	public class NotHighScoreException:Exception{
		
		public NotHighScoreException():base(){}
	}

	#endregion

	/// <summary>
	/// OnEnable reads with literal keys equal to these constants, so renaming a key here also needs
	/// the matching literal changed, or saves and loads will use different entries.
	/// </summary>
	private class PlayerPrefsStrings {
		public const string COINS_COLLECTED = "Metrics.CoinsCollected";
		public const string COINS_PLACED = "Metrics.CoinsPlaced";
		public const string COINS_PICKED = "Metrics.CoinsPicked";
		public const string RUN_TIME = "Metrics.RunTime";
		public const string HIGH_SCORE = "Metrics.HighScore";
		public const string TOTAL_RUNS = "Metrics.TotalRuns";
		public const string HELMETS_BOUGHT = "Metrics.HelmetsBought";
		public const string HELMETS_USED = "Metrics.HelmetsUsed";
		public const string LAST_CASH_PURCHASE_AT = "Metrics.LastCashPurchaseAt";
		public const string IAPS_BOUGHT = "Metrics.IAPSBought";
		public const string FREE_GIFTS_OPENED = "Metrics.FreeGiftsOpened";
		public const string MYSTERY_BOXES_COLLECTED = "Metrics.MysteryBoxCollected";
		public const string MYSTERY_BOXES_THROUGH_MISSIONS = "Metrics.MysteryBoxesThroughMissons";
	}
	
	#region CONSTANTS
	
	/// <summary>
	/// Used by OnGameFirstLaunch and as the OnEnable default when no value is stored.
	/// </summary>
	private const long INITIAL_COINS_COLLECTED = 0;
	private const ulong INITIAL_HIGH_SCORE = 0;
	
	#endregion
	
	public Metrics() {}
	
	#region vars
	
	private long coinsCollected;
	private long coinsPlaced;
	private long coinsPicked;
	private double runTime;
	private ulong highScore;
	private long totalRuns;
	private long helmetsBought;
	private long helmetsUsed;
	/// <summary>
	/// Persisted as its Ticks count in a string.
	/// </summary>
	private DateTime lastCashPurchaseAt;
	private long freeGiftsOpened;
	private long mysteryBoxesCollected;
	private long mysteryBoxesThroughMissions;
	
	//One Time Metrics are records achieved in a single run
	//and reset onGameStart.
	
	private long oneTimeCoinsCollected;
	private long oneTimeHeartsCollected;
	private long oneTimeMagnetsCollected;
	private long oneTimeFlyOversTaken;
	public long oneTimeRunDistance;
	public long oneTimeRunTimeInSeconds;
	public long oneTimeHelmetsUsed;
	public long oneTimeHeartsSpent;
	public long oneTimeSlideUnderObstacles;

	#endregion

	

	/// <summary>
	/// Awake compares this with the stored "Metrics.Installed" value. For example, with a stored 1
	/// and a version of 2, OnGameFirstLaunch runs once and 2 is saved, so raising this number
	/// resets coins collected and high score on existing installs.
	/// </summary>
	int version = 1;
	void Awake(){
		if(PlayerPrefs.GetInt("Metrics.Installed", 0) < version){
			OnGameFirstLaunch();
			PlayerPrefs.SetInt("Metrics.Installed", version);
		}
	}

	void OnEnable(){
		// Counters are stored as strings because long and ulong do not fit PlayerPrefs' 32-bit
		// int; Convert throws if a stored string cannot be parsed.
		coinsCollected = Convert.ToInt64(PlayerPrefs.GetString("Metrics.CoinsCollected", "" + INITIAL_COINS_COLLECTED));
		coinsPlaced = Convert.ToInt64(PlayerPrefs.GetString("Metrics.CoinsPlaced", "0"));
		coinsPicked = Convert.ToInt64(PlayerPrefs.GetString("Metrics.CoinsPicked", "0"));

		runTime = Convert.ToDouble(PlayerPrefs.GetString("Metrics.RunTime", "0.0"));
		highScore = Convert.ToUInt64(PlayerPrefs.GetString("Metrics.HighScore", "" + INITIAL_HIGH_SCORE));
		totalRuns = Convert.ToInt64(PlayerPrefs.GetString("Metrics.TotalRuns", "0"));
		helmetsBought = Convert.ToInt64(PlayerPrefs.GetString("Metrics.HelmetsBought", "0"));
		helmetsUsed = Convert.ToInt64(PlayerPrefs.GetString("Metrics.HelmetsUsed", "0"));
		// With no stored value, the default is the current UTC ticks, so LastCashPurchaseAt reads
		// as load time until a purchase is saved.
		lastCashPurchaseAt = new DateTime(Convert.ToInt64(
			PlayerPrefs.GetString("Metrics.LastCashPurchaseAt", DateTime.UtcNow.Ticks.ToString())));
		// No default is passed, so a missing key yields PlayerPrefs' empty string and the comma
		// list starts empty.
		iapsBought = PlayerPrefs.GetString("Metrics.IAPSBought");
		freeGiftsOpened = Convert.ToInt64(PlayerPrefs.GetString("Metrics.FreeGiftsOpened", "0"));
		mysteryBoxesCollected = Convert.ToInt64(PlayerPrefs.GetString("Metrics.MysteryBoxCollected", "0"));
		mysteryBoxesThroughMissions = Convert.ToInt64(PlayerPrefs.GetString("Metrics.MysteryBoxesThroughMissons", "0"));
	}

	void Start()
	{
		// Subscribing here, after Awake and OnEnable, means values are already loaded when the
		// first event arrives.
		GameStateManager.Instance.OnGameStart += OnGameStart;
		GameStateManager.Instance.OnGamePause += OnGamePause;
		GameStateManager.Instance.OnGameResume += OnGameResume;
		GameStateManager.Instance.OnGameEnd += OnGameEnd;
	}

	void OnDestroy()
	{
		WriteToPlayerPrefs();
	}

	/// <summary>
	/// Writes only the lifetime fields; the one-time counters are not saved.
	/// </summary>
	private void WriteToPlayerPrefs()
	{
		PlayerPrefs.SetString(PlayerPrefsStrings.COINS_COLLECTED, coinsCollected.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.COINS_PLACED, coinsPlaced.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.COINS_PICKED, coinsPicked.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.RUN_TIME, runTime.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.HIGH_SCORE, highScore.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.TOTAL_RUNS, totalRuns.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.HELMETS_BOUGHT, helmetsBought.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.HELMETS_USED, helmetsUsed.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.LAST_CASH_PURCHASE_AT, lastCashPurchaseAt.Ticks.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.IAPS_BOUGHT, iapsBought);
		PlayerPrefs.SetString(PlayerPrefsStrings.FREE_GIFTS_OPENED, freeGiftsOpened.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.MYSTERY_BOXES_COLLECTED, mysteryBoxesCollected.ToString());
		PlayerPrefs.SetString(PlayerPrefsStrings.MYSTERY_BOXES_THROUGH_MISSIONS, mysteryBoxesThroughMissions.ToString());
	}

	// TOTAL VARS	
	public long CoinsCollected{
		get { return coinsCollected; }

		set { 
			coinsCollected = value;
			// While a run is active only memory changes; the pause and end handlers persist it
			// later.
			if(!GameStateManager.Instance.IsRunning)
				PlayerPrefs.SetString(PlayerPrefsStrings.COINS_COLLECTED, coinsCollected.ToString());
		}
	}
	public long CoinsPlaced{
		get { return coinsPlaced; }

		set { 
			coinsPlaced = value;
			if(!GameStateManager.Instance.IsRunning)
				PlayerPrefs.SetString(PlayerPrefsStrings.COINS_PLACED, coinsPlaced.ToString());
		}
	}
	public long CoinsPicked{
		get { return coinsPicked; }

		set { 
			coinsPicked = value;
			if(!GameStateManager.Instance.IsRunning)
				PlayerPrefs.SetString(PlayerPrefsStrings.COINS_PICKED, coinsPicked.ToString());
		}
	}
	public double RunTime{
		get { return runTime; }

		set { 
			runTime = value;
			if(!GameStateManager.Instance.IsRunning)
				PlayerPrefs.SetString(PlayerPrefsStrings.RUN_TIME, runTime.ToString());
		}
	}
	public ulong HighScore{
		get { return highScore; }

		set { 
			// Equal is not enough: with highScore 500, setting 500 throws and nothing is saved,
			// while 600 tracks a mission, raises OnHighScore, and is stored if no run is active.
			// Callers must compare first or catch NotHighScoreException.
			if(value > highScore){
				MissionManager.Instance.TrackNewHighScore(1);
				highScore = value;

				if(OnHighScore != null){
					OnHighScore();
				}
			}
			else{
				throw new NotHighScoreException();
			}

			if(!GameStateManager.Instance.IsRunning)
				PlayerPrefs.SetString(PlayerPrefsStrings.HIGH_SCORE, highScore.ToString());
		}
	}
	public long TotalRuns{
		get { return totalRuns; }

		set { 
			totalRuns = value;
			if(!GameStateManager.Instance.IsRunning)
				PlayerPrefs.SetString(PlayerPrefsStrings.TOTAL_RUNS, totalRuns.ToString());
		}
	}
	public long HelmetsBought{
		get { return helmetsBought; }
		
		set { 
			helmetsBought = value;
			if(!GameStateManager.Instance.IsRunning)
				PlayerPrefs.SetString(PlayerPrefsStrings.HELMETS_BOUGHT, helmetsBought.ToString());
		}
	}
	public long HelmetsUsed{
		get { return helmetsUsed; }
		
		set { 
			helmetsUsed = value;
			if(!GameStateManager.Instance.IsRunning)
				PlayerPrefs.SetString(PlayerPrefsStrings.HELMETS_USED, helmetsUsed.ToString());
		}
	}
	/// <summary>
	/// Read-only; it changes only through UpdateCashPurchase.
	/// </summary>
	public DateTime LastCashPurchaseAt{
		get { return lastCashPurchaseAt; }
	}
	private string iapsBought = String.Empty;
	public string IAPSBought{
		get { return iapsBought; }
	}
	public void UpdateCashPurchase(string iapBought)
	{
		// Each id gets a trailing comma, so buying "a" then "b" gives "a,b,"; neither this nor the
		// timestamp is saved until the next WriteToPlayerPrefs.
		iapsBought += iapBought + ",";
		lastCashPurchaseAt = DateTime.UtcNow;
	}

	/// <summary>
	/// Unlike the totals above, these setters never write through, so values reach PlayerPrefs only
	/// on a flush.
	/// </summary>
	public long FreeGiftsOpened{
		get { return freeGiftsOpened; }
		set { freeGiftsOpened = value; }
	}
	public long MysteryBoxesCollected{
		get { return mysteryBoxesCollected; }
		set { mysteryBoxesCollected = value; }
	}
	public long MysteryBoxesThroughMissions{
		get { return mysteryBoxesThroughMissions; }
		set { mysteryBoxesThroughMissions = value; }
	}

	// ONE TIME VARS (ONLY IN A SINGLE RUN)
	public long OneTimeCoinsCollected{
		get { return oneTimeCoinsCollected; }
		set { oneTimeCoinsCollected = value; }
	}
	public long OneTimeHeartsCollected{
		get { return oneTimeHeartsCollected; }
		set { oneTimeHeartsCollected = value; }
	}
	public long OneTimeMagnetsCollected{
		get { return oneTimeMagnetsCollected; }
		set { oneTimeMagnetsCollected = value; }
	}
	public long OneTimeFlyOversTaken{
		get { return oneTimeFlyOversTaken; }
		set { oneTimeFlyOversTaken = value; }
	}
	
	#region metric resets
	
	/// <summary>
	/// The public one-time fields, set directly by other code, are cleared here too.
	/// </summary>
	void OnGameStart()
	{
		//Resetting One time metrics.
		oneTimeCoinsCollected = 0;
		oneTimeHeartsCollected = 0;
		oneTimeMagnetsCollected = 0;
		oneTimeFlyOversTaken = 0;
		oneTimeRunDistance = 0;
		oneTimeRunTimeInSeconds = 0;
		oneTimeHelmetsUsed = 0;
		oneTimeHeartsSpent = 0;
		oneTimeSlideUnderObstacles = 0;

	}
	
	void OnGamePause()
	{
		// Flushing on pause keeps totals from the run so far if the app is closed while paused.
		WriteToPlayerPrefs();
	}
	
	void OnGameResume()
	{
		
	}
	
	void OnGameEnd()
	{
		WriteToPlayerPrefs();
	}

	#endregion
	void OnApplicationQuit()
	{
		WriteToPlayerPrefs();
	}
	// FOR FIRST INSTALL
	public void OnGameFirstLaunch()
	{
		PlayerPrefs.SetString(PlayerPrefsStrings.COINS_COLLECTED, INITIAL_COINS_COLLECTED.ToString());
		coinsCollected = INITIAL_COINS_COLLECTED;
		
		PlayerPrefs.SetString(PlayerPrefsStrings.HIGH_SCORE, INITIAL_HIGH_SCORE.ToString());
		highScore = INITIAL_HIGH_SCORE;
	}
	
	public delegate void GenericEvent ();
	/// <summary>
	/// Raised by the HighScore setter after the new value is assigned and before it is persisted.
	/// </summary>
	public event GenericEvent OnHighScore;
}
