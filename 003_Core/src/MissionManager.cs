using System.Collections.Generic;
using Core.Missions;
using Parse;
using UnityEngine;

/// <summary>
/// Responsible for keeping track of all the active missions, tracking statistics for every mission type and updating missions.
/// </summary>
public class MissionManager : MissionManagerBase
{
    public GameObject mysteryBox;

    private static MissionManager instance = null;

    private MissionManager()
    {
    }

    /// <summary>
    /// Use already accumulated statistics like characters unlocked, vehicles unlocked that happened before the mission manager starts listening for events.
    /// </summary>
    protected override void MarkAlreadyFinishedTasksAsComplete()
    {
        CharactersUnlocked();
        VehiclesUnlocked();
        HelmetsUnlocked();
        MagnetUpgraded();
        HelmetsUpgraded();
        FlyOverUpgraded();
    }

    /// <summary>
    /// Trigger during a transition after a mission pops up.
    /// </summary>
    public void TriggerRewarsChainReaction()
    {
        // Granted rewards are collected first and removed in a second loop. Removing from
        // AccumulatedRewards inside the foreach would throw, because the collection would change
        // while being enumerated.
        List<Reward> rewardsToRemove = new List<Reward>();
        foreach (Reward reward in Instance.AccumulatedRewards)
        {
            // Every pending CoinMultiplier is granted at once. Of the rewards that remain, only
            // the first is granted on each call. For example, with [CoinMultiplier, MysteryBox,
            // MysteryBox] one call adds 1 to the multiplier and opens one box, and the second box
            // waits for the next call.
            if (reward.Description.Equals("CoinMultiplier"))
            {
                reward.Grant();
                rewardsToRemove.Add(reward);
            }
        }

        foreach (Reward reward in rewardsToRemove)
        {
            Instance.AccumulatedRewards.Remove(reward);
        }

        if (Instance.AccumulatedRewards.Count > 0)
        {
            Instance.AccumulatedRewards[0].Grant();
            Instance.AccumulatedRewards.Remove(Instance.AccumulatedRewards[0]);
        }
    }

    /// <summary>
    /// Lazily attaches the manager to the scene object named "Core", creating it if needed. A
    /// created Core survives scene loads, so the instance stays the same across scenes.
    /// </summary>
    public static MissionManager Instance
    {
        get
        {
            if (null == instance)
            {
                GameObject core = GameObject.Find("Core");
                if (null == core)
                {
                    core = new GameObject();
                    core.name = "Core";
                    DontDestroyOnLoad(core);
                }

                instance = core.AddComponent<MissionManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Strings to use when persisting raw mission data from Parse.
    /// </summary>
    public class PlayerPrefsStrings
    {
        public const string RAW_MISSION_COUNT = "MissionManager.RawMissionCount";
        public const string RAW_MISSION = "MissionManager.RawMission.";

        public const string REWARD_COIN_MULTIPLIER = "MissionManager.Reward.CoinMultiplier";
        public const string REWARD_MYSTERY_BOX = "MissionManager.Reward.MysteryBox";
    }

    /// <summary>
    /// Register and do all the event handling to capture various statistics.
    /// </summary>
    void Awake()
    {
        if(null == mysteryBox)
        {
        }

        // These names must match the strings passed to UpdateMission by the Track methods.
        // IsValidTaskType checks Parse data against this list.
        taskTypes.Clear();
        taskTypes.Add("Jump");
        taskTypes.Add("Slide");
        taskTypes.Add("EnableHelmet");
        taskTypes.Add("CollectCoins");
        taskTypes.Add("CollectMagnets");
        taskTypes.Add("UseHelmetWithoutCrashing");
        taskTypes.Add("DodgeBarriers");
        taskTypes.Add("SkipTask");
        taskTypes.Add("SlideAndDestroyObstacles");
        taskTypes.Add("TakeFlyOvers");
        taskTypes.Add("UseHearts");
        taskTypes.Add("HitThief");
        taskTypes.Add("NewHighScore");
        taskTypes.Add("MoveLeft");
        taskTypes.Add("MoveRight");
        taskTypes.Add("BuyHelmet");
        taskTypes.Add("SlideUnderTrailer");
        taskTypes.Add("CrashWithHelmet");
        taskTypes.Add("Score");
        taskTypes.Add("CollectHearts");
        taskTypes.Add("UpgradeMagnetToLevel");
        taskTypes.Add("UpgradeFlyOverToLevel");
        taskTypes.Add("UnlockedCharacters");
        taskTypes.Add("UnlockedVehicles");
        taskTypes.Add("UpgradeHelmetsToLevel");
        taskTypes.Add("UnlockedHelmets");
        taskTypes.Add("UseSaveMe");
        taskTypes.Add("SlideUnderCop");
        taskTypes.Add("SpendCoins");
        taskTypes.Add("AcquireHelmets");

        // The flag is set only after OnGameFirstLaunch returns, so the built-in missions are
        // written to PlayerPrefs before the load below reads them back. If the flag were set
        // first, a failure inside OnGameFirstLaunch would leave the game with no stored missions.
        if(PlayerPrefs.GetInt("MissionManager.Installed", 0) == 0)
        {
            OnGameFirstLaunch();
            PlayerPrefs.SetInt("MissionManager.Installed", 1);
            PlayerPrefs.Save();
        }

        NR_TASKS_PER_MISSION = 3;

        // need to create the objects on game start so that they can be updated throughout the game
        CreateObjectsFromRaw(LoadRawMissionsFromPlayerPrefs());
        base.Awake();
    }

    /// <summary>
    /// Needs to be in start method so that the singleton managers are properly init
    /// </summary>
    void Start()
    {
        // Awake has already set the install flag, so this branch runs only if Awake did not run
        // first. The event subscriptions below are made here rather than in Awake so that the
        // other singleton managers exist by then.
        if (PlayerPrefs.GetInt("MissionManager.Installed", 0) == 0)
        {
            OnGameFirstLaunch();
            PlayerPrefs.SetInt("MissionManager.Installed", 1);
            PlayerPrefs.Save();
        }

        CharacterManager.Instance.OnCharacterUnlock += HandleOnCharacterUnlock;
        VehicleManager.Instance.OnVehicleUnlock += HandleOnVehicleUnlock;
        HelmetManager.Instance.OnHelmetUnlock += HandleOnHelmetUnlock;
    }

    void HandleOnCharacterUnlock(Character character)
    {
        CharactersUnlocked();
    }

    void HandleOnVehicleUnlock(Vehicle vehicle)
    {
        VehiclesUnlocked();
    }

    void HandleOnHelmetUnlock(Helmet helmet)
    {
        HelmetsUnlocked();
    }

    public void CharactersUnlocked()
    {
        TrackUnlockedCharacters(CharacterManager.Instance.UnlockedCharactersCount());
    }

    public void VehiclesUnlocked()
    {
        TrackUnlockedVehicles(VehicleManager.Instance.UnlockedVehiclesCount());
    }

    public void HelmetsUnlocked()
    {
        TrackUnlockedHelmets(HelmetManager.Instance.UnlockedHelmetsCount());
    }

    /// <summary>
    /// Loads raw mission data from playerprefs (from previous Parse downloads).
    /// </summary>
    /// <returns>key value pair of raw mission data from parse</returns>
    private Dictionary<string,string> LoadRawMissionsFromPlayerPrefs()
    {
        // Keys are rebuilt as "0" to "count-1", the same numbering WriteRawMissionsToPlayerPrefs
        // uses. Only the stored count decides how many entries are read back.
        Dictionary<string,string> missionsRaw = new Dictionary<string,string>();
        int missionCount = PlayerPrefs.GetInt(PlayerPrefsStrings.RAW_MISSION_COUNT, 0);
        for(int i = 0; i < missionCount; i++)
        {
            missionsRaw.Add(i.ToString(), PlayerPrefs.GetString(PlayerPrefsStrings.RAW_MISSION + i));
        }

        return missionsRaw;
    }

    /// <summary>
    /// Writes raw mission data to playerpref so this raw info can be used to build objects before Parse information is downloaded.
    /// </summary>
    /// <param name="missionsRaw">Raw mission data from Parse.</param>
    private void WriteRawMissionsToPlayerPrefs(Dictionary<string, string> missionsRaw)
    {
        if (null == missionsRaw)
        {
            throw new System.ArgumentNullException("missionsRaw");
        }

        // The count is written together with the entries. Entries saved earlier under higher
        // indexes stay in PlayerPrefs but are not read, because loading stops at the count.
        PlayerPrefs.SetInt(PlayerPrefsStrings.RAW_MISSION_COUNT, missionsRaw.Count);
        foreach (KeyValuePair<string, string> rawMission in missionsRaw)
        {
            PlayerPrefs.SetString(PlayerPrefsStrings.RAW_MISSION + rawMission.Key, rawMission.Value);
        }

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Validates Parse Data. Checks for structure and validity of data before usage.
    /// This is very important since malformed parse data could cause crashes/undefined behaviour.
    /// </summary>
    /// <param name="gameConfig"></param>
    /// <returns>True if validation successful </returns>
    public bool ValidateParseData(ParseConfig gameConfig)
    {
        if (null == gameConfig)
        {
            throw new System.ArgumentNullException("gameConfig");
        }

        // Parse config is expected to map mission index strings to one comma-separated mission
        // string each.
        Dictionary<string, string> rawMissions = gameConfig.Get<Dictionary<string, string>>("Missions");
        int missionNr = 0;

        // Validate structure (check the keys). It needs to be serial from [0 -> missionCout - 1] (without any holes).
        foreach (KeyValuePair<string, string> rawMission in rawMissions)
        {
            if (rawMission.Key.Equals(missionNr.ToString()))
            {
                missionNr += 1;
            }
            else
            {
                return false;
            }
        }

        // Validation (task description, task type) [Client Side String Matching]
        foreach (KeyValuePair<string, string> rawMission in rawMissions)
        {
            string[] tasksAndRewards = rawMission.Value.Split(',');

            // check nulls and empty strings to avoid NullReferenceException later on
            foreach (string taskOrReward in tasksAndRewards)
            {
                if (tasksAndRewards.Equals(string.Empty) || taskOrReward.Equals(string.Empty))
                {
                    return false;
                }
            }

            // three tasks of six fields each and the rewards, as CreateObjectsFromRaw reads them
            if (tasksAndRewards.Length < 19)
            {
                return false;
            }

            // check task types: Check if the corresponding type is available in definition. This is important since the Type strings are used to match the statistics later on.
            if (!IsValidTaskType(tasksAndRewards[1]))
            {
                return false;
            }
            if (!IsValidTaskType(tasksAndRewards[7]))
            {
                return false;
            }
            if (!IsValidTaskType(tasksAndRewards[13]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Check for valid task definition in client (this is checked against statistics)
    /// </summary>
    /// <param name="taskType"></param>
    /// <returns></returns>
    private bool IsValidTaskType(string taskType)
    {
        // The check compares against taskTypes exactly and is case-sensitive. A type that is not
        // in the list would never match the name passed by the UpdateMission calls.
        foreach (string type in taskTypes)
        {
            if (type.Equals(taskType))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Parses raw mission data to create mission objects.
    /// </summary>
    /// <param name="gameConfig">Parse game config data.</param>
    public void UpdateMissions(ParseConfig gameConfig)
    {
        if (null == gameConfig)
        {
            throw new System.ArgumentNullException("gameConfig");
        }
        // The objects are built before the raw data is saved. If parsing throws, the previously
        // stored missions stay in PlayerPrefs for the next launch.
        Dictionary<string, string> missionsRaw = gameConfig.Get<Dictionary<string, string>>("Missions");

        CreateObjectsFromRaw(missionsRaw);

        // Store the raw missions in player prefs (so that next time game starts with no network connection)
        WriteRawMissionsToPlayerPrefs(missionsRaw);
    }

    /// <summary>
    /// Create the initial missions (when game is opened first time only).
    /// Stores missions raw info, coin multipliers and mystery box rewards
    /// </summary>
    public void OnGameFirstLaunch()
    {
        // Format of each value: description,Type,target,Increment|Overwrite,one-run flag,task
        // score, repeated three times, then the rewards separated by ':'. Example: mission "0"
        // needs 3 jumps, 3 left moves and a score of 3500 in one run, and each task carries a
        // score of 200.
        Dictionary<string, string> missionsRaw = new Dictionary<string, string>{
            { "0",  "Jump 3 times,Jump,3,Increment,FALSE,200,Move left 3 times,MoveLeft,3,Increment,FALSE,200,Get a score of 3500 in one run,Score,3500,Overwrite,TRUE,200,CoinMultiplier:MysteryBox" },           
            { "1",  "Slide 3 times,Slide,3,Increment,FALSE,300,Move right 3 times,MoveRight,3,Increment,FALSE,300,Collect 50 coins,CollectCoins,50,Increment,FALSE,300,CoinMultiplier:MysteryBox" },    
            { "2",  "Enable a Helmet,EnableHelmet,1,Increment,FALSE,400,Take a flyover,TakeFlyOvers,1,Increment,FALSE,400,Collect a Magnet,CollectMagnets,1,Increment,FALSE,400,CoinMultiplier:MysteryBox" },   
            { "3",  "Collect 75 coins,CollectCoins,75,Increment,FALSE,500,Continue running after a crash,UseSaveMe,1,Increment,FALSE,500,Collect a Heart,CollectHearts,1,Increment,FALSE,500,CoinMultiplier:MysteryBox" },
            { "4",  "Collect 2 Magnets,CollectMagnets,2,Increment,FALSE,600,Buy 2 Helmets,BuyHelmet,2,Increment,FALSE,600,Collect 100 Coins,CollectCoins,100,Increment,FALSE,600,CoinMultiplier:MysteryBox" },
            { "5",  "Use a helmet without crashing,UseHelmetWithoutCrashing,1,Increment,FALSE,700,Spend 500 Coins,SpendCoins,500,Increment,FALSE,700,Beat X's score of 5000,Score,5001,Overwrite,TRUE,700,CoinMultiplier:MysteryBox" },
            { "6",  "Dodge 50 barriers in one run,DodgeBarriers,50,Increment,TRUE,800,Slide under cop 10 times in one run,SlideUnderCop,10,Increment,TRUE,800,Upgrade magnet powerup to level 2,UpgradeMagnetToLevel,2,Overwrite,FALSE,900,CoinMultiplier:MysteryBox" },            
            { "7",  "Collect 300 coins,CollectCoins,300,Increment,FALSE,900,Slide and destroy 5 obstacles,SlideAndDestroyObstacles,5,Increment,FALSE,900,Get a Score of 6500 in one run,Score,6500,Overwrite,TRUE,900,CoinMultiplier:MysteryBox" },
            { "8",  "Use Skip Task once,SkipTask,1,Increment,FALSE,1000,Crash with the Helmet 5 times,CrashWithHelmet,5,Increment,FALSE,1000,Spend 750 coins,SpendCoins,750,Increment,FALSE,1000,CoinMultiplier:MysteryBox" },            
            { "9",  "Use 2 Helmets in one run,EnableHelmet,2,Increment,TRUE,1100,Collect 5 Magnets,CollectMagnets,5,Increment,FALSE,1100,Upgrade flyover to level 2,UpgradeFlyOverToLevel,2,Overwrite,FALSE,900,CoinMultiplier:MysteryBox" },
            { "10", "Slide and destroy 10 obstacles,SlideAndDestroyObstacles,10,Increment,FALSE,1200,Jump 15 times in one run,Jump,15,Increment,TRUE,1200,Have 3 unlocked characters,UnlockedCharacters,3,Overwrite,FALSE,2800,CoinMultiplier:MysteryBox" },
            { "11", "Dodge 100 barriers in one run,DodgeBarriers,100,Increment,TRUE,1300,Use 2 Hearts,UseHearts,2,Increment,FALSE,1300,Collect 1000 Coins,CollectCoins,1000,Increment,FALSE,1300,CoinMultiplier:MysteryBox" },
            { "12", "Slide and destroy 20 obstacles,SlideAndDestroyObstacles,20,Increment,FALSE,1400,Buy 10 Helmets,BuyHelmet,10,Increment,FALSE,1400,Upgrade Helmets to level 2,UpgradeHelmetsToLevel,2,Overwrite,FALSE,900,CoinMultiplier:MysteryBox" },                        
            { "13", "Collect 4 Magnets in one run,CollectMagnets,4,Increment,TRUE,1500,Use 10 Helmets without crashing,UseHelmetWithoutCrashing,10,Increment,FALSE,1500,Have 2 unlocked vehicles,UnlockedVehicles,2,Overwrite,FALSE,6500,CoinMultiplier:MysteryBox" },
            { "14", "Use 3 Helmets in one run,EnableHelmet,3,Increment,TRUE,1600,Collect 10 Magnets,CollectMagnets,10,Increment,FALSE,1600,Get a score of 25000 in one run,Score,25000,Overwrite,TRUE,1600,CoinMultiplier:MysteryBox" },
            { "15", "Use 3 Hearts,UseHearts,3,Increment,FALSE,1700,Buy 15 Helmets,BuyHelmet,15,Increment,FALSE,1700,Upgrade Magnet to level 3,UpgradeMagnetToLevel,3,Overwrite,FALSE,4700,CoinMultiplier:MysteryBox" },                        
            { "16", "Slide and destroy 30 obstacles,SlideAndDestroyObstacles,30,Increment,FALSE,1800,Take flyover 5 times,TakeFlyOvers,5,Increment,FALSE,1800,Collect 4000 Coins,CollectCoins,4000,Increment,FALSE,1800,CoinMultiplier:MysteryBox" },
            { "17", "Use 2 Hearts,UseHearts,2,Increment,FALSE,1900,Slide under cop 30 times,SlideUnderCop,30,Increment,FALSE,1900,Upgrade flyover to level 3,UpgradeFlyOverToLevel,3,Overwrite,FALSE,4700,CoinMultiplier:MysteryBox" },
            { "18", "Dodge 150 barriers,DodgeBarriers,150,Increment,FALSE,2000,Use Skip Task Once,SkipTask,1,Increment,FALSE,2000,Get a Score of 30000 in one run,Score,30000,Overwrite,TRUE,2000,CoinMultiplier:MysteryBox" },
            { "19", "Use 5 Hearts,UseHearts,5,Increment,FALSE,2100,Collect 15 Magnets,CollectMagnets,15,Increment,FALSE,2100,Upgrade Helmets to level 3,UpgradeHelmetsToLevel,3,Overwrite,FALSE,4700,CoinMultiplier:MysteryBox" },
            { "20", "Slide under cop 30 times in one run,SlideUnderCop,30,Increment,TRUE,2200,Acquire 20 Helmets,AcquireHelmets,20,Increment,FALSE,2200,Have 3 unlocked vehicles,UnlockedVehicles,3,Overwrite,FALSE,13000,CoinMultiplier:MysteryBox" },
            { "21", "Slide and destroy 100 obstacles,SlideAndDestroyObstacles,100,Increment,FALSE,2300,Use 10 Hearts,UseHearts,10,Increment,FALSE,2300,Upgrade Magnet to level 4,UpgradeMagnetToLevel,4,Overwrite,FALSE,13000,CoinMultiplier:MysteryBox" },
            { "22", "Ride the flyover 5 times in one run,TakeFlyOvers,5,Increment,TRUE,2400,Have 4 unlocked characters,UnlockedCharacters,4,Overwrite,FALSE,9000,Buy 30 Helmets,BuyHelmet,30,Increment,FALSE,2400,CoinMultiplier:MysteryBox" },
            { "23", "Beat your own High Score!,NewHighScore,1,Increment,FALSE,2500,Slide under cop 50 times,SlideUnderCop,50,Increment,FALSE,2500,Have 4 unlocked vehicles,UnlockedVehicles,4,Overwrite,FALSE,13000,CoinMultiplier:MysteryBox" },
            { "24", "Use 15 Hearts,UseHearts,15,Increment,FALSE,2600,Collect 20 Magnets,CollectMagnets,20,Increment,FALSE,2600,Have 5 unlocked characters,UnlockedCharacters,5,Overwrite,FALSE,13000,CoinMultiplier:MysteryBox" },
        };

        CreateObjectsFromRaw(missionsRaw);
       
        // give 1x multiplier by default. So that we can add 2x on top of it when the first mission opens up.
        PlayerPrefs.SetInt(PlayerPrefsStrings.REWARD_COIN_MULTIPLIER, 1);
        
        // Store the raw missions in player prefs (so that next time game starts with no network connection)
        WriteRawMissionsToPlayerPrefs(missionsRaw);

        // The base first-launch step runs last, after the missions exist and the multiplier is
        // stored.
        base.OnGameFirstLaunch();
    }

    /// <summary>
    /// Creates mission objects based on raw data.
    /// </summary>
    /// <param name="missionsRaw">Mission data downloaded from Parse.</param>
    private void CreateObjectsFromRaw(Dictionary<string,string> missionsRaw)
    {
        if(null == missionsRaw)
        {
            throw new System.ArgumentNullException("missionsRaw");
        }

        // remove any existing mission. (Can happen when second set of missions are downloaded)
        missions.Clear();

        // Iterate through all missions
        foreach (KeyValuePair<string, string> rawMission in missionsRaw)
        {
            // Split individual fields/tasks/rewards from raw string
            string[] tasksAndRewards = rawMission.Value.Split(',');

            List<Core.Missions.Task> tasks = new List<Core.Missions.Task>();
            List<Reward> rewards = new List<Reward>();

            int i = 0, j = 0;
            // building the three tasks per mission
            for (; i < NR_TASKS_PER_MISSION; i++)
            {
                string description = tasksAndRewards[j++];
                string type = tasksAndRewards[j++];

                // long.Parse throws on a non-numeric target or score. Nothing catches it here, so
                // one bad field stops the whole build.
                long target = long.Parse(tasksAndRewards[j++]);

                Core.Missions.Task.UpdateType updateType;
                // This match is case-sensitive against the enum names "Increment" and "Overwrite".
                // Any other spelling throws.
                if (Core.Missions.Task.UpdateType.Increment.ToString().Equals(tasksAndRewards[j]))
                {
                    updateType = Core.Missions.Task.UpdateType.Increment;
                }
                else if (Core.Missions.Task.UpdateType.Overwrite.ToString().Equals(tasksAndRewards[j]))
                {
                    updateType = Core.Missions.Task.UpdateType.Overwrite;
                }
                else
                {
                    throw new System.ArgumentException("Core.Missions.Task.UpdateType");
                }
                j++;

                bool taskinOneRun;
                // This flag is matched without regard to case, so "TRUE" and "true" both work. Any
                // other value throws.
                if (tasksAndRewards[j].ToLower().Equals("true"))
                {
                    taskinOneRun = true;
                }
                else if (tasksAndRewards[j].ToLower().Equals("false"))
                {
                    taskinOneRun = false;
                }
                else
                {
                    throw new System.ArgumentException("taskinOneRun");
                }
                j++;

                long taskScore = long.Parse(tasksAndRewards[j++]);

                Core.Missions.Task task = new Core.Missions.Task(i, description, type, target, updateType, taskinOneRun, taskScore, new List<Reward>());
                task.OnSkipped += HandleOnTaskSkipped;
                task.OnComplete += HandleOnTaskComplete;
                tasks.Add(task);
            }

            // Reward names that are not recognised are skipped silently. An empty list gives a
            // mission with no rewards.
            string[] rewardsInTheMission = tasksAndRewards[18].Split(':');
            foreach(string reward in rewardsInTheMission)
            {
                if(reward.Equals("CoinMultiplier"))
                {
                    rewards.Add(new Reward(reward, RewardCoinMultiplier));
                }
                else if(reward.Equals("MysteryBox"))
                {
                    rewards.Add(new Reward(reward, RewardMysteryBox));
                }
            }

            // creating mission from tasks
            Core.Missions.Mission mission = new Core.Missions.Mission(int.Parse(rawMission.Key), tasks, rewards);
            mission.OnComplete += HandleOnMissionComplete;
            missions.Add(mission);
        }
    }

    /// <summary>
    /// Track added skip a task statistic when task skipped
    /// </summary>
    /// <param name="task"></param>
    private void HandleOnTaskSkipped(Core.Missions.Task task)
    {
        // A skipped task counts as one SkipTask event toward missions that track skipping.
        TrackSkipTask(1);
    }

    /// <summary>
    /// To change reward for a certain mission this function can be changed.
    /// In this case, free giftbox is given.
    /// </summary>
    private void RewardMysteryBox()
    {        
        Debug.Log("MissionManager:RewardMysteryBox");
        
        // Each call rolls a new random box and opens it straight away, without adding it to the
        // unopened list.
        MysteryBoxManager.Instance.OpenMysteryBox(MysteryBoxManager.Instance.GetFreeGift());
    }

    /// <summary>
    /// To change the reward for a certain mission this function can be changed.
    /// In this case coin multiplier (for coins in the gameplay, which is then stored in playerprefs). MissionManager is changed to track this reward.
    /// </summary>
    private void RewardCoinMultiplier()
    {
        // GetInt returns 0 for a missing key, so without the first-launch value of 1 the first
        // grant would only bring the multiplier to 1.
        PlayerPrefs.SetInt(PlayerPrefsStrings.REWARD_COIN_MULTIPLIER, PlayerPrefs.GetInt(PlayerPrefsStrings.REWARD_COIN_MULTIPLIER) + 1);
        PlayerPrefs.Save();
    }

    public int CoinMultiplier
    {
        get 
        {
            // Reads PlayerPrefs on every access. The value is 0 before first launch has stored 1.
            return PlayerPrefs.GetInt(PlayerPrefsStrings.REWARD_COIN_MULTIPLIER);
        }
    }

    /// <summary>
    /// Track Jump statistic using nrJump
    /// </summary>
    /// <param name="nrJump"></param>
    public void TrackJump(long nrJump)
    {
        UpdateMission("Jump", nrJump);
    }

    /// <summary>
    /// Track Slide statistic using nrSlide
    /// </summary>
    /// <param name="nrSlide"></param>
    public void TrackSlide(long nrSlide)
    {
        UpdateMission("Slide", nrSlide);
    }
        
    /// <summary>
    /// Track Enable Helmet statistic using nrEnableHelmet
    /// </summary>
    /// <param name="nrEnableHelmet"></param>
    public void TrackEnableHelmet(long nrEnableHelmet)
    {
        UpdateMission("EnableHelmet", nrEnableHelmet);
    }
        
    /// <summary>
    /// Track Collect Coins statistic using nrCollectCoins
    /// </summary>
    /// <param name="nrCollectCoins"></param>
    public void TrackCollectCoins(long nrCollectCoins)
    {
        UpdateMission("CollectCoins", nrCollectCoins);
    }
        
    /// <summary>
    /// Track Collect Magnets statistic using nrCollectMagnets
    /// </summary>
    /// <param name="nrCollectMagnets"></param>
    public void TrackCollectMagnets(long nrCollectMagnets)
    {
        UpdateMission("CollectMagnets", nrCollectMagnets);
    }

    /// <summary>
    /// Track Use Helmet Without Crashing statistic using nrUseHelmetWithoutCrashing
    /// </summary>
    /// <param name="nrUseHelmetWithoutCrashing"></param>
    public void TrackUseHelmetWithoutCrashing(long nrUseHelmetWithoutCrashing)
    {
        UpdateMission("UseHelmetWithoutCrashing", nrUseHelmetWithoutCrashing);
    }

    /// <summary>
    /// Track Dodge Barriers statistic using nrDodgeBarriers
    /// </summary>
    /// <param name="nrDodgeBarriers"></param>
    public void TrackDodgeBarriers(long nrDodgeBarriers)
    {
        UpdateMission("DodgeBarriers", nrDodgeBarriers);
    }

    /// <summary>
    /// Track Skip Task statistic using nrSkipTask
    /// </summary>
    /// <param name="nrSkipTask"></param>
    public void TrackSkipTask(long nrSkipTask)
    {
        UpdateMission("SkipTask", nrSkipTask);
    }

    /// <summary>
    /// Track Slide and Destroy Obstacles statistic using nrSlideAndDestroyObstacles
    /// </summary>
    /// <param name="nrSlideAndDestroyObstacles"></param>
    public void TrackSlideAndDestroyObstacles(long nrSlideAndDestroyObstacles)
    {
        UpdateMission("SlideAndDestroyObstacles", nrSlideAndDestroyObstacles);
    }

    /// <summary>
    /// Track Take Flyovers statistic using nrTakeFlyOvers
    /// </summary>
    /// <param name="nrTakeFlyOvers"></param>
    public void TrackTakeFlyOvers(long nrTakeFlyOvers)
    {
        UpdateMission("TakeFlyOvers", nrTakeFlyOvers);
    }

    /// <summary>
    /// Track Use Hearts statistic using nrUseHearts
    /// </summary>
    /// <param name="nrUseHearts"></param>
    public void TrackUseHearts(long nrUseHearts)
    {
        UpdateMission("UseHearts", nrUseHearts);
    }

    /// <summary>
    /// Track Hit Thief statistic using nrHitThief
    /// </summary>
    /// <param name="nrHitThief"></param>
    public void TrackHitThief(long nrHitThief)
    {
        UpdateMission("HitThief", nrHitThief);
    }

    /// <summary>
    /// Track New HighScore statistic using nrNewHighScore
    /// </summary>
    /// <param name="nrNewHighScore"></param>
    public void TrackNewHighScore(long nrNewHighScore)
    {
        UpdateMission("NewHighScore", nrNewHighScore);
    }

    /// <summary>
    /// Track Move Left statistic using nrMoveLeft
    /// </summary>
    /// <param name="nrMoveLeft"></param>
    public void TrackMoveLeft(long nrMoveLeft)
    {
        UpdateMission("MoveLeft", nrMoveLeft);
    }

    /// <summary>
    /// Track Move Right statistic using nrMoveRight
    /// </summary>
    /// <param name="nrMoveRight"></param>
    public void TrackMoveRight(long nrMoveRight)
    {
        UpdateMission("MoveRight", nrMoveRight);
    }

    /// <summary>
    /// Track Buy Helmet statistic using nrBuyHelmet
    /// </summary>
    /// <param name="nrBuyHelmet"></param>
    public void TrackBuyHelmet(long nrBuyHelmet)
    {
        UpdateMission("BuyHelmet", nrBuyHelmet);
    }

    /// <summary>
    /// Track Slide Under Trailer statistic using nrSlideUnderTrailer
    /// </summary>
    /// <param name="nrSlideUnderTrailer"></param>
    public void TrackSlideUnderTrailer(long nrSlideUnderTrailer)
    {
        UpdateMission("SlideUnderTrailer", nrSlideUnderTrailer);
    }

    /// <summary>
    /// Track Crash With Helmet statistic using nrCrashWithHelmet
    /// </summary>
    /// <param name="nrCrashWithHelmet"></param>
    public void TrackCrashWithHelmet(long nrCrashWithHelmet)
    {
        UpdateMission("CrashWithHelmet", nrCrashWithHelmet);
    }

    /// <summary>
    /// Track Score statistic using nrScore
    /// </summary>
    /// <param name="nrScore"></param>
    public void TrackScore(long nrScore)
    {
        UpdateMission("Score", nrScore);
    }

    /// <summary>
    /// Track Collect Hearts statistic using nrCollectHearts
    /// </summary>
    /// <param name="nrCollectHearts"></param>
    public void TrackCollectHearts(long nrCollectHearts)
    {
        UpdateMission("CollectHearts", nrCollectHearts);
    }

    /// <summary>
    /// Track Upgrade Magnet To Level statistic using nrUpgradeMagnetToLevel
    /// </summary>
    /// <param name="nrUpgradeMagnetToLevel"></param>
    public void TrackUpgradeMagnetToLevel(long nrUpgradeMagnetToLevel)
    {
        UpdateMission("UpgradeMagnetToLevel", nrUpgradeMagnetToLevel);
    }

    /// <summary>
    /// Track Upgrade FlyOver To Level statistic using nrUpgradeFlyOverToLevel
    /// </summary>
    /// <param name="nrUpgradeFlyOverToLevel"></param>
    public void TrackUpgradeFlyOverToLevel(long nrUpgradeFlyOverToLevel)
    {
        UpdateMission("UpgradeFlyOverToLevel", nrUpgradeFlyOverToLevel);
    }

    /// <summary>
    /// Track Unlocked Characters statistic using nrUnlockedCharacters
    /// </summary>
    /// <param name="nrUnlockedCharacters"></param>
    public void TrackUnlockedCharacters(long nrUnlockedCharacters)
    {
        UpdateMission("UnlockedCharacters", nrUnlockedCharacters);
    }

    /// <summary>
    /// Track Unlocked Vehicles statistic using nrUnlockedVehicles
    /// </summary>
    /// <param name="nrUnlockedVehicles"></param>
    public void TrackUnlockedVehicles(long nrUnlockedVehicles)
    {
        UpdateMission("UnlockedVehicles", nrUnlockedVehicles);
    }

    /// <summary>
    /// Track Upgrade HelmetsToLevel statistic using nrUpgradeHelmetsToLevel
    /// </summary>
    /// <param name="nrUpgradeHelmetsToLevel"></param>
    public void TrackUpgradeHelmetsToLevel(long nrUpgradeHelmetsToLevel)
    {
        UpdateMission("UpgradeHelmetsToLevel", nrUpgradeHelmetsToLevel);
    }

    /// <summary>
    /// Track Unlocked Helmets statistic using nrUnlockedHelmets
    /// </summary>
    /// <param name="nrUnlockedHelmets"></param>
    public void TrackUnlockedHelmets(long nrUnlockedHelmets)
    {
        UpdateMission("UnlockedHelmets", nrUnlockedHelmets);
    }

    /// <summary>
    /// Track Use SaveMe statistic using nrUseSaveMe
    /// </summary>
    /// <param name="nrUseSaveMe"></param>
    public void TrackUseSaveMe(long nrUseSaveMe)
    {
        UpdateMission("UseSaveMe", nrUseSaveMe);
    }

    /// <summary>
    /// Track Slide Under Cop statistic using nrSlideUnderCop
    /// </summary>
    /// <param name="nrSlideUnderCop"></param>
    public void TrackSlideUnderCop(long nrSlideUnderCop)
    {
        UpdateMission("SlideUnderCop", nrSlideUnderCop);
    }

    /// <summary>
    /// Track Spend Coins statistic using nrSpendCoins
    /// </summary>
    /// <param name="nrSpendCoins"></param>
    public void TrackSpendCoins(long nrSpendCoins)
    {
        UpdateMission("SpendCoins", nrSpendCoins);
    }

    /// <summary>
    /// Track Acquire Helmets statistic using nrAcquireHelmets
    /// </summary>
    /// <param name="nrAcquireHelmets"></param>
    public void TrackAcquireHelmets(long nrAcquireHelmets)
    {
        UpdateMission("AcquireHelmets", nrAcquireHelmets);
    }

    /// <summary>
    /// Track Update Of Magnet from Tedious approach (scan through all upgrade)
    /// </summary>
    public void MagnetUpgraded()
    {
        // Passes the absolute upgrade level, which suits the Overwrite tasks such as
        // "UpgradeMagnetToLevel,2".
        MissionManager.Instance.TrackUpgradeMagnetToLevel(PowerUpManager.Instance[PowerUpManager.Instance.Magnet].CurrentUpgradeLevel);
    }

    /// <summary>
    /// Track Update Of Helmet from Tedious approach (scan through all upgrade)
    /// </summary>
    public void HelmetsUpgraded()
    {
        MissionManager.Instance.TrackUpgradeHelmetsToLevel(PowerUpManager.Instance[PowerUpManager.Instance.Shield].CurrentUpgradeLevel);
    }

    /// <summary>
    /// Track Update of Flyover from Tedious approach (scan through all upgrade)
    /// </summary>
    public void FlyOverUpgraded()
    {
        MissionManager.Instance.TrackUpgradeFlyOverToLevel(PowerUpManager.Instance[PowerUpManager.Instance.SkyDrive].CurrentUpgradeLevel);
    }
}
