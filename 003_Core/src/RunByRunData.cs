/*
 * Records one analytics row per run and uploads it to a Parse class named "RunByRunData", keeping
 * rows in PlayerPrefs until their upload is started. Game-start and game-end events snapshot
 * wallet balances and per-run counters from Metrics, and mission events set flags. Log then runs
 * three steps in order: it writes the rows held in memory back to PlayerPrefs, appends the new
 * row, and uploads every stored row from the highest entry number down. Rows whose upload fails go
 * back into the failedToUpload list. That list is written back on the next Log or on quit, and
 * Awake reloads it at the next launch.
 */
#pragma warning disable 0067
#pragma warning disable 0169

using System;
using System.Collections.Generic;
using System.Text;
using Core;
using Core.Missions;
using Parse;
using UnityEngine;

public class RunByRunData : Singleton<RunByRunData>
{
    /// <summary>
    /// Key names in PlayerPrefs. A stored row lives under LOG_ENTRY plus its number, for example
    /// "RunByRunData.Log.Entry.3", and LOG_LAST_ENTRY_ID holds the highest number in use.
    /// </summary>
    class PlayerPrefsStrings
    {
        public const string INSTALLED = "RunByRunData.Installed";
        public const string INSTALL_DATE = "RunByRunData.InstallDate";
        public const string TODAY = "RunByRunData.Today";
        public const string RUN_OF_THE_DAY = "RunByRunData.RunOfTheDay";
        public const string LOG_LAST_ENTRY_ID = "RunByRunData.Log.LastEntryID";
        public const string LOG_ENTRY = "RunByRunData.Log.Entry.";
    }

    /// <summary>
    /// Days since the stored install date, computed when a row is added; 36 hours after install
    /// gives 1.5.
    /// </summary>
    double ageInDays;

    /// <summary>
    /// runDistance, runTimeInSeconds, levelDuringCrash and score are not assigned in this class;
    /// whatever they hold when Log runs goes into the row.
    /// </summary>
    public long runDistance;
    public double runTimeInSeconds;

    /// <summary>
    /// Wallet balances captured at game start, so a row shows what the player had before the run.
    /// </summary>
    long coinOpeningBalance;
    long heartOpeningBalance;
    long helmetOpeningBalance;

    long coinsCollected;
    long heartsCollected;
    long magnetsCollected;
    long helmetsUsed;
    long heartsSpent;

    public long levelDuringCrash;
    public long score;

    long flyOversTaken;
    long slideUnderObstacles;

    bool anyMissionCompleted;
    bool anyTaskCompleted;
    int tasksCompleted;

    /// <summary>
    /// Rows waiting to be uploaded or stored. Upload continuations add to it from other threads, so
    /// code that can run while uploads are pending locks on the list itself.
    /// </summary>
    List<Dictionary<string, string>> failedToUpload = new List<Dictionary<string, string>>();

    string DUID;
    DateTime dateStamp = DateTime.UtcNow;
    string OS = "Android";

    /// <summary>
    /// Install time is stored as UTC ticks in a string. When the key is missing the getter returns
    /// the current time, and reading never writes the key.
    /// </summary>
    DateTime InstallDate
	{
		get { 
			return new DateTime(Convert.ToInt64(PlayerPrefs.GetString(PlayerPrefsStrings.INSTALL_DATE, DateTime.UtcNow.Ticks.ToString())));
		}
		set {
			PlayerPrefs.SetString(PlayerPrefsStrings.INSTALL_DATE, value.Ticks.ToString());
		}
	}

    DateTime Today {
		get { 
			return new DateTime(Convert.ToInt64(PlayerPrefs.GetString(PlayerPrefsStrings.TODAY, DateTime.UtcNow.Ticks.ToString())));
		}
		set {
			PlayerPrefs.SetString(PlayerPrefsStrings.TODAY, value.Ticks.ToString());
		}
	}

    /// <summary>
    /// A missing key reads as 0, so the first row of a fresh install gets run number 1.
    /// </summary>
    int RunOfTheDay {
		get { 
			return PlayerPrefs.GetInt(PlayerPrefsStrings.RUN_OF_THE_DAY);
		}
		set {
			PlayerPrefs.SetInt(PlayerPrefsStrings.RUN_OF_THE_DAY, value);
		}
	}

    /// <summary>
    /// Mission number written to each row; it starts at 1 and is changed by the mission-complete
    /// and game-end handlers.
    /// </summary>
    int currentMissionID = 1;

	#region Lifecycle Event Handlers

    /// <summary>
    /// The install flag check sets the install date and the first day only on the first launch.
    /// Loading stored rows last moves every unsent row from earlier launches into memory and
    /// removes it from PlayerPrefs.
    /// </summary>
    void Awake() 
	{
        DUID = SystemInfo.deviceUniqueIdentifier;

        if (PlayerPrefs.GetInt(PlayerPrefsStrings.INSTALLED) < 1) 
		{
			DateTime now = DateTime.UtcNow;

			InstallDate = now;
			Today = now;

			PlayerPrefs.SetInt(PlayerPrefsStrings.INSTALLED, 1);
        }
		
		GameStateManager.Instance.OnGameStart += HandleOnGameStart;
        GameStateManager.Instance.OnGameEnd += HandleOnGameEnd;
		MissionManager.Instance.OnMissionComplete += HandleOnMissionComplete;
        MissionManager.Instance.OnTaskComplete += HandleOnTaskComplete;

        LoadFromPlayerPrefs();
    }

    void HandleOnTaskComplete(Task task)
    {
        anyTaskCompleted = true;
        // The count is reset in HandleOnGameStart, so it covers one run.
        tasksCompleted++;
    }

    void HandleOnMissionComplete(Mission mission)
    {
        anyMissionCompleted = true;
        // Sets the mission number to the completed mission's id plus 2; HandleOnGameEnd sets it
        // again from the current mission.
        currentMissionID = mission.id + 2;
    }

    void HandleOnGameEnd()
	{
        coinsCollected = Metrics.Instance.OneTimeCoinsCollected;
        heartsCollected = Metrics.Instance.OneTimeHeartsCollected;
        magnetsCollected = Metrics.Instance.OneTimeMagnetsCollected;
        helmetsUsed = Metrics.Instance.oneTimeHelmetsUsed;
        heartsSpent = Metrics.Instance.oneTimeHeartsSpent;

        flyOversTaken = Metrics.Instance.OneTimeFlyOversTaken;
        slideUnderObstacles = Metrics.Instance.oneTimeSlideUnderObstacles;

        // Current mission id plus 1, or the total mission count plus 1 when there is no current
        // mission; with 20 missions and none current it is 21.
        currentMissionID = (MissionManager.Instance.CurrentMission != null) ? MissionManager.Instance.CurrentMission.id + 1 : MissionManager.Instance.TotalMissionCount + 1;
    }

    /// <summary>
    /// Clears the per-run mission flags and takes the opening balances; these values stay until the
    /// next game start.
    /// </summary>
    void HandleOnGameStart()
	{
        coinOpeningBalance = Wallet.Instance.CoinCount;
        heartOpeningBalance = Wallet.Instance.HeartCount;
        helmetOpeningBalance = Wallet.Instance.HelmetCount;
        
        anyMissionCompleted = false;
        anyTaskCompleted = false;
        tasksCompleted = 0;
	}

    #endregion Lifecycle Event Handlers

    #region Log

    void AddANewLogEntry()
	{
		DateTime now = DateTime.UtcNow;

        ageInDays = new TimeSpan(now.Ticks - InstallDate.Ticks).TotalDays;

		// increment the Run Of The Day
		DateTime today = Today;
		int runOfTheDay = RunOfTheDay + 1;
		// The stored day is replaced and the counter restarted at 1 when any of the year, month or
		// day fields of now is greater than the stored one. On the same day a stored count of 4
		// becomes 5.
		if(
			now.Year > today.Year ||
			now.Month > today.Month ||
			now.Day > today.Day
		)	
		{
			// Same key the Today property setter writes.
			PlayerPrefs.SetString("RunByRunData.Today", now.Ticks.ToString());
			runOfTheDay = 1;
		}
		RunOfTheDay = runOfTheDay;

        // The new row goes under lastId + 1. After PutBackPreviousFailedEntries this is the number
        // of rows put back plus one, so with 2 rows put back the new row is entry 3.
        int lastId = PlayerPrefs.GetInt(PlayerPrefsStrings.LOG_LAST_ENTRY_ID);

        // Each field is written as "name:value;", the format that LoadFromPlayerPrefs and
        // UploadAll split on ';' and then on ':'.
        StringBuilder builder = new StringBuilder();

        builder.Append("DUID:"                  + DUID + ";");
        // The date is taken fresh here, not from the dateStamp field.
        builder.Append("dateStamp:"             + DateTime.UtcNow.ToLongDateString() + ";");
        builder.Append("OS:"                    + OS + ";");
        builder.Append("ageInDays:"             + ageInDays.ToString() + ";");
        builder.Append("runDistance:"           + runDistance.ToString() + ";");
        builder.Append("runTimeInSeconds:"      + runTimeInSeconds.ToString() + ";");
        builder.Append("runOfTheDay:"           + RunOfTheDay.ToString() + ";");
        builder.Append("coinOpeningBalance:"    + coinOpeningBalance.ToString() + ";");
        builder.Append("heartOpeningBalance:"   + heartOpeningBalance.ToString() + ";");
        builder.Append("helmetOpeningBalance:"  + helmetOpeningBalance.ToString() + ";");
        builder.Append("coinsCollected:"        + coinsCollected.ToString() + ";");
        builder.Append("heartsCollected:"       + heartsCollected.ToString() + ";");
        builder.Append("magnetsCollected:"      + magnetsCollected.ToString() + ";");
        builder.Append("helmetsUsed:"           + helmetsUsed.ToString() + ";");
        builder.Append("heartsSpent:"           + heartsSpent.ToString() + ";");
        builder.Append("levelDuringCrash:"      + levelDuringCrash.ToString() + ";");
        builder.Append("score:"                 + score.ToString() + ";");
        builder.Append("flyOversTaken:"         + flyOversTaken.ToString() + ";");
        builder.Append("slideUnderObstacles:"   + slideUnderObstacles.ToString() + ";");
        builder.Append("anyMissionCompleted:"   + anyMissionCompleted.ToString() + ";");
        builder.Append("anyTaskCompleted:"      + anyTaskCompleted.ToString() + ";");
        builder.Append("tasksCompleted:"        + tasksCompleted.ToString() + ";");
        builder.Append("currentMission:"        + currentMissionID.ToString() + ";");

        PlayerPrefs.SetString(PlayerPrefsStrings.LOG_ENTRY + (lastId + 1).ToString(), builder.ToString());
        lastId++;
        PlayerPrefs.SetInt(PlayerPrefsStrings.LOG_LAST_ENTRY_ID, lastId);
        // Saved at once so the row is on disk before any upload starts.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads rows from the highest number down to 1 into failedToUpload, so the list ends up newest
    /// first. Each row is deleted and the last-id counter lowered as it is read, so three stored
    /// rows leave the counter at 0. Numbers with no key are skipped without lowering the counter.
    /// </summary>
    void LoadFromPlayerPrefs()
    {
        int counter = PlayerPrefs.GetInt(PlayerPrefsStrings.LOG_LAST_ENTRY_ID);

        for (int i = counter; 1 <= i; i--)
        {
            Dictionary<string, string> singleRow = new Dictionary<string, string>();

            if (PlayerPrefs.HasKey(PlayerPrefsStrings.LOG_ENTRY + i.ToString()))
            {
                string dataFromPlayerPref = PlayerPrefs.GetString(PlayerPrefsStrings.LOG_ENTRY + i.ToString());
                string[] columnsFromPlayerPref = dataFromPlayerPref.Split(';');

                foreach (string column in columnsFromPlayerPref)
                {
                    string[] keyValue = column.Split(':');

                    // Only pieces with exactly one colon become columns. The empty piece after the
                    // final ';' is dropped, and so is any column whose value holds a ':'.
                    if (keyValue.Length == 2)
                    {
                        singleRow.Add(keyValue[0], keyValue[1]);
                    }
                }

                failedToUpload.Add(singleRow);

                PlayerPrefs.DeleteKey(PlayerPrefsStrings.LOG_ENTRY + i.ToString());
                counter--;
                PlayerPrefs.SetInt(PlayerPrefsStrings.LOG_LAST_ENTRY_ID, counter);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Rewrites PlayerPrefs so it holds exactly the rows in failedToUpload, numbered from 1, and
    /// then empties the list. Every old entry key up to the stored last id is deleted first, so no
    /// stale rows remain when the list is shorter.
    /// </summary>
    void PutBackPreviousFailedEntries()
    {
        int lastId = PlayerPrefs.GetInt(PlayerPrefsStrings.LOG_LAST_ENTRY_ID);

        for (int i = 1; i <= lastId; i++)
        {
            string key = PlayerPrefsStrings.LOG_ENTRY + i.ToString();
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
            }
        }

        PlayerPrefs.SetInt(PlayerPrefsStrings.LOG_LAST_ENTRY_ID, 0);
        PlayerPrefs.Save();

        lastId = 0;

        // Upload continuations add to the list from other threads, so it is read under its lock.
        lock (failedToUpload)
        {
            // The counter is set to the final count before the rows are written, so
            // AddANewLogEntry numbers its row right after them.
            PlayerPrefs.SetInt(PlayerPrefsStrings.LOG_LAST_ENTRY_ID, failedToUpload.Count);

            foreach (Dictionary<string, string> row in failedToUpload)
            {
                StringBuilder builder = new StringBuilder();
                foreach (KeyValuePair<string, string> column in row)
                {
                    builder.Append(column.Key + ":" + column.Value + ";");
                }
                PlayerPrefs.SetString(PlayerPrefsStrings.LOG_ENTRY + (lastId + 1).ToString(), builder.ToString());
                lastId++;
                PlayerPrefs.Save();
            }

            // Cleared because every row is now in PlayerPrefs and will be read again by UploadAll.
            failedToUpload.Clear();
        }
    }

    void UploadSingleLogEntry(Dictionary<string, string> singleRow)
    {
        try
        {
            // Upload is attempted only once the config fetch succeeds; when the fetch or the save
            // fails the row goes back into failedToUpload. The continuations run on other threads,
            // so each upload has its own object and the shared list is changed under its lock.
            ParseConfig.GetAsync().ContinueWith(configTask =>
                {
                    if (configTask.IsFaulted == false)
                    {
                        ParseObject runByRunDataParseObject = new ParseObject("RunByRunData");

                        foreach (KeyValuePair<string, string> column in singleRow)
                        {
                            runByRunDataParseObject.Add(column.Key, column.Value);
                        }

                        runByRunDataParseObject.SaveAsync().ContinueWith(saveTask =>
                            {
                                if (saveTask.IsFaulted)
                                {
                                    lock (failedToUpload)
                                    {
                                        failedToUpload.Add(singleRow);
                                    }
                                }
                            });
                    }
                    else
                    {
                        lock (failedToUpload)
                        {
                            failedToUpload.Add(singleRow);
                        }
                    }
                });
        }
        catch (Exception)
        {
            // Covers exceptions thrown while starting the config fetch; the row goes back to the
            // list, so it is stored again on the next Log or on quit.
            lock (failedToUpload)
            {
                failedToUpload.Add(singleRow);
            }
        }
    }

    /// <summary>
    /// Uses the same reading loop as LoadFromPlayerPrefs but hands each row to
    /// UploadSingleLogEntry. The entry is deleted as soon as its upload is started, so a failed row
    /// then exists only in failedToUpload until PutBackPreviousFailedEntries writes it back.
    /// </summary>
    void UploadAll()
    {
        int counter = PlayerPrefs.GetInt(PlayerPrefsStrings.LOG_LAST_ENTRY_ID);

        for (int i = counter; 1 <= i; i--)
        {
            Dictionary<string, string> singleRow = new Dictionary<string, string>();

            if (PlayerPrefs.HasKey(PlayerPrefsStrings.LOG_ENTRY + i.ToString()))
            {
                string dataFromPlayerPref = PlayerPrefs.GetString(PlayerPrefsStrings.LOG_ENTRY + i.ToString());
                string[] columnsFromPlayerPref = dataFromPlayerPref.Split(';');

                foreach (string column in columnsFromPlayerPref)
                {
                    string[] keyValue = column.Split(':');

                    if (keyValue.Length == 2)
                    {
                        singleRow.Add(keyValue[0], keyValue[1]);
                    }
                }

                UploadSingleLogEntry(singleRow);

                PlayerPrefs.DeleteKey(PlayerPrefsStrings.LOG_ENTRY + i.ToString());
                counter--;
                PlayerPrefs.SetInt(PlayerPrefsStrings.LOG_LAST_ENTRY_ID, counter);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// The order matters. Putting failed rows back first sets the counter the new row is numbered
    /// from, and UploadAll then sends all of them, including the new one.
    /// </summary>
    public void Log()
    {
        PutBackPreviousFailedEntries();
        AddANewLogEntry();
        UploadAll();
    }

    #endregion


    /// <summary>
    /// Stores the rows in failedToUpload at quit time so that Awake reloads them at the next
    /// launch.
    /// </summary>
    void OnApplicationQuit()
    {
        PutBackPreviousFailedEntries();
    }
}
