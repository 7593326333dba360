/*
 * Keeps the run's power-ups in one place. Awake registers six timed PowerUp objects, each with
 * per-level duration and strength tables, and fills object pools with inactive pickup prefabs.
 * Every frame, Update ticks each registered PowerUp, and OnDestroy has each one write itself to
 * PlayerPrefs. GetPowerUp rolls a number and maps it to a pickup type through probability bands
 * taken from LevelManager for the current level. It then hands back a free pooled object or null.
 * Level-start and game-end events, subscribed in Awake, reset the counters of placed pickups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Core;

public class PowerUpManager : Singleton<PowerUpManager> {
			
	// Count of the power-ups that have already been placed in the current Run
    private int powerUpsPlaced = 0;
    /// <summary>
    /// This class never increments it. It changes only through the SkyDrivesPlaced setter and the
    /// reset in OnLevelStart.
    /// </summary>
    private int skyDrivesPlaced = 0;
    /// <summary>
    /// Caps hearts per game: GetPowerUp compares it with LevelManager.HeartCount. Only OnGameEnd
    /// resets it, so the cap spans all levels of one game.
    /// </summary>
    private int heartPlaced = 0;
    /// <summary>
    /// Caps mystery boxes per game against LevelManager.MysteryBoxCount. Like heartPlaced, only
    /// OnGameEnd resets it.
    /// </summary>
    private int mysteryBoxPlaced = 0;

    /// <summary>
    /// Awake fills it with six entries, and both the indexer and Update walk it in that order.
    /// </summary>
    private List<PowerUp> powerUps = new List<PowerUp>();
    /// <summary>
    /// These strings are the Name values given to the PowerUp objects in Awake, and the indexer
    /// matches against them with Equals. Renaming one changes which lookups succeed.
    /// </summary>
    private string magnet = "Magnet";
    private string skyDrive = "SkyDrive";
    private string shield = "Shield";
    private string twoXMultiplier = "TwoXMultiplier";
    /// <summary>
    /// The head-start power-up is registered under the name Booster, and HeadStart returns that
    /// name.
    /// </summary>
    private string headStart = "Booster";
    private string shoot = "Shoot";
    /// <summary>
    /// Heart and mysteryBox are exposed as names, but no PowerUp is registered under them, so
    /// looking either up through the indexer throws NoSuchPowerUpException.
    /// </summary>
    private string heart = "Heart";
    private string mysteryBox = " MysteryBox";
    /// <summary>
    /// These pools are public, so their contents can also be set outside this class. Awake adds two
    /// magnets, two hearts (respawnerPool), two boosters, two multipliers and one mystery box. It
    /// adds nothing to shootPool, coinPoolX or skyDrivePool.
    /// </summary>
    public List<GameObject> magnetPool = new List<GameObject>();
    public List<GameObject> shootPool = new List<GameObject>();
    public List<GameObject> coinPoolX = new List<GameObject>();
    public List<GameObject> skyDrivePool = new List<GameObject>();
    public List<GameObject> twoXMultiplierPool = new List<GameObject>();
    public List<GameObject> boosterPool = new List<GameObject>();
    public List<GameObject> respawnerPool = new List<GameObject>();
    public List<GameObject> mysteryBoxPool = new List<GameObject>();


    /// <summary>
    /// Thrown by the indexer when no registered PowerUp has the requested name.
    /// </summary>
    public class NoSuchPowerUpException : Exception {}

	public PowerUpManager ()
	{
	}
	
	/// <summary>
	/// Per-level counters reset here; heartPlaced and mysteryBoxPlaced reset only at game end.
	/// </summary>
	public void OnLevelStart() {
        this.powerUpsPlaced = 0;
        this.skyDrivesPlaced = 0;
	}
	
	public void OnLevelEnd() {
		
	}
	
	/// <summary>
	/// Resets the per-game caps for hearts and mystery boxes. Awake subscribes it to
	/// GameStateManager.OnGameEnd.
	/// </summary>
	public void OnGameEnd() {
        this.heartPlaced = 0;
        this.mysteryBoxPlaced = 0;
	}
	
	// Count of the power-ups that have already been placed in the current Run
	public int PowerUpsPlaced {
        get { return powerUpsPlaced; }
	}
	
	public int SkyDrivesPlaced {
        get { return skyDrivesPlaced; }
        set { skyDrivesPlaced = value; }
	}
	
	public string Magnet {
        get { return magnet; }
	}

    public string MysteryBox
    {
        get { return mysteryBox; }
    }
	
	public string SkyDrive {
		get { return skyDrive; }
	}
	
	public string Shield {
        get { return shield; }
	}
	
	public string TwoXMultiplier {
        get { return twoXMultiplier; }
	}
	
	public string HeadStart {
        get { return headStart; }
	}

    public string Shoot {
        get { return shoot; }
    }

    public string Heart {
        get { return heart; }
    } 
	
	/// <summary>
	/// Searches the list in order by exact, case-sensitive name, and the first match wins. A name
	/// with no match throws instead of returning null, so callers such as DeactivateAll depend on
	/// their names being registered.
	/// </summary>
	public PowerUp this[string name] {
		get { foreach(PowerUp powerUp in powerUps) {
				if(powerUp.Name.Equals(name)) {
					return powerUp;
				}
			}
			
			throw new NoSuchPowerUpException();
		}
	}

    void Awake()
    {
        // Hooks the counter resets to level and game events. The LevelManager and GameStateManager
        // instances are fetched here, so they must be available when this Awake runs.
        Singleton<LevelManager>.Instance.OnLevelStart += OnLevelStart;
        Singleton<LevelManager>.Instance.OnLevelEnd += OnLevelEnd;
        Singleton<GameStateManager>.Instance.OnGameEnd += OnGameEnd;

        
        // Shoot Levels
        Dictionary<int, long> shootDurationLevels = new Dictionary<int, long>();
        // Each table maps an upgrade level to a duration, with level 0 mapped to 0. Shoot has
        // levels 0 to 6 and the others have 0 to 5.
        shootDurationLevels.Add(0, 0);
        shootDurationLevels.Add(1, 1000);
        shootDurationLevels.Add(2, 5000);
        shootDurationLevels.Add(3, 15000);
        shootDurationLevels.Add(4, 20000);
        shootDurationLevels.Add(5, 40000);
        shootDurationLevels.Add(6, 100000);

        Dictionary<int, double> shootDistanceLevels = new Dictionary<int, double>();
 
        // The strength tables use the same level keys: shoot distance, shield value, magnet radius
        // and sky drive height. Each grows by a fixed step per level, e.g. magnet radius runs from
        // 5 at level 0 to 20 at level 5.
        shootDistanceLevels.Add(0, 4);
        shootDistanceLevels.Add(1, 5);
        shootDistanceLevels.Add(2, 6);
        shootDistanceLevels.Add(3, 7);
        shootDistanceLevels.Add(4, 8);
        shootDistanceLevels.Add(5, 9);
        shootDistanceLevels.Add(6, 10);

        // Sky Shield
        Dictionary<int, long> shieldDurationLevels = new Dictionary<int, long>();
        shieldDurationLevels.Add(0, 0);
        shieldDurationLevels.Add(1, 1000);
        shieldDurationLevels.Add(2, 5000);
        shieldDurationLevels.Add(3, 15000);
        shieldDurationLevels.Add(4, 20000);
        shieldDurationLevels.Add(5, 40000);

        Dictionary<int, double> shieldLevels = new Dictionary<int, double>();
        shieldLevels.Add(0, 10);
        shieldLevels.Add(1, 13);
        shieldLevels.Add(2, 16);
        shieldLevels.Add(3, 19);
        shieldLevels.Add(4, 22);
        shieldLevels.Add(5, 25);

        // Magnet Levels
        Dictionary<int, long> magnetDurationLevels = new Dictionary<int, long>();
        magnetDurationLevels.Add(0, 0);
        magnetDurationLevels.Add(1, 1000);
        magnetDurationLevels.Add(2, 5000);
        magnetDurationLevels.Add(3, 15000);
        magnetDurationLevels.Add(4, 20000);
        magnetDurationLevels.Add(5, 40000);

        Dictionary<int, double> magnetRadiusLevels = new Dictionary<int, double>();
        magnetRadiusLevels.Add(0, 5);
        magnetRadiusLevels.Add(1, 8);
        magnetRadiusLevels.Add(2, 11);
        magnetRadiusLevels.Add(3, 14);
        magnetRadiusLevels.Add(4, 17);
        magnetRadiusLevels.Add(5, 20);

        // Sky Drive
        Dictionary<int, long> skyDriveDurationLevels = new Dictionary<int, long>();
        skyDriveDurationLevels.Add(0, 0);
        skyDriveDurationLevels.Add(1, 1000);
        skyDriveDurationLevels.Add(2, 5000);
        skyDriveDurationLevels.Add(3, 15000);
        skyDriveDurationLevels.Add(4, 20000);
        skyDriveDurationLevels.Add(5, 40000);

        Dictionary<int, double> skyDriveHeightLevels = new Dictionary<int, double>();
        skyDriveHeightLevels.Add(0, 5);
        skyDriveHeightLevels.Add(1, 6);
        skyDriveHeightLevels.Add(2, 7);
        skyDriveHeightLevels.Add(3, 8);
        skyDriveHeightLevels.Add(4, 9);
        skyDriveHeightLevels.Add(5, 10);

        //Magnet
        PowerUp magnetPowerUp = new PowerUp(magnet, 0, true, magnetDurationLevels, magnetRadiusLevels);
        magnetPowerUp.OnActivate += HandleOnMagnetActivate;
        magnetPowerUp.OnElapsed += HandleOnMagnetElapsed;
        magnetPowerUp.OnDeactivate += HandleOnMagnetDeactivate;
        powerUps.Add(magnetPowerUp);
        // Magnet

        // Sky Drive
        PowerUp skyDrivePowerUp = new PowerUp(skyDrive, 0, true, skyDriveDurationLevels, skyDriveHeightLevels);
        skyDrivePowerUp.OnActivate += HandleOnSkyDriveActivate;
        skyDrivePowerUp.OnElapsed += HandleOnSkyDriveElapsed;
        skyDrivePowerUp.OnDeactivate += HandleOnSkyDriveDeactivate;
        powerUps.Add(skyDrivePowerUp);
        // Sky Drive

        // Sky Shield
        PowerUp shieldPowerUp = new PowerUp(shield, 0, true, shieldDurationLevels, shieldLevels);
        shieldPowerUp.OnActivate += HandleOnShieldActivate;
        shieldPowerUp.OnElapsed += HandleOnShieldElapsed;
        shieldPowerUp.OnDeactivate += HandleOnShieldDeactivate;
        powerUps.Add(shieldPowerUp);
        // Sky Shield

        // 2x multiplier
        PowerUp twoXMultiplierPowerUp = new PowerUp(twoXMultiplier, 0, true, magnetDurationLevels, magnetRadiusLevels);
        twoXMultiplierPowerUp.OnActivate += HandleOnTwoXMultiplierActivate;
        twoXMultiplierPowerUp.OnElapsed += HandleOnTwoXMultiplierElapsed;
        twoXMultiplierPowerUp.OnDeactivate += HandleOnTwoXMultiplierDeactivate;
        powerUps.Add(twoXMultiplierPowerUp);
        // 2x multiplier

        // Booster
        PowerUp headStartPowerUp = new PowerUp(headStart, 0, true, magnetDurationLevels, magnetRadiusLevels);
        headStartPowerUp.OnActivate += HandleOnHeadStartActivate;
        headStartPowerUp.OnElapsed += HandleOnHeadStartElapsed;
        headStartPowerUp.OnDeactivate += HandleOnHeadStartDeactivate;
        powerUps.Add(headStartPowerUp);
        // Booster

        // Shooting Boss
        PowerUp shootPowerUp = new PowerUp(shoot, 0, true, shootDurationLevels, shootDistanceLevels);
        shootPowerUp.OnActivate += HandleOnShootActivate;
        shootPowerUp.OnElapsed += HandleOnShootElapsed;
        shootPowerUp.OnDeactivate += HandleOnShootDeactivate;
        powerUps.Add(shootPowerUp);
        // Shooting Boss

        GameObject magnet0 = Instantiate(Resources.Load("Prefabs/Magnet")) as GameObject;
        GameObject magnet1 = Instantiate(Resources.Load("Prefabs/Magnet")) as GameObject;
        GameObject heart = Instantiate(Resources.Load("Prefabs/Heart")) as GameObject;
        GameObject heart1 = Instantiate(Resources.Load("Prefabs/Heart")) as GameObject;
        GameObject multiplier = Instantiate(Resources.Load("Prefabs/2XMultiplier")) as GameObject;
        GameObject multiplier1 = Instantiate(Resources.Load("Prefabs/2XMultiplier")) as GameObject;
        GameObject mb = Instantiate(Resources.Load("Prefabs/MysteryBox")) as GameObject;
        GameObject booster = Instantiate(Resources.Load("Prefabs/Booster")) as GameObject;
        GameObject booster1 = Instantiate(Resources.Load("Prefabs/Booster")) as GameObject;

        magnet0.SetActive(false);
        magnet1.SetActive(false);

        magnetPool.Add(magnet0);
        magnetPool.Add(magnet1);


        heart.SetActive(false);
        heart1.SetActive(false);
        respawnerPool.Add(heart);
        respawnerPool.Add(heart1);

        booster.SetActive(false);
        booster1.SetActive(false);
        boosterPool.Add(booster);
        boosterPool.Add(booster1);

        mb.SetActive(false);
        mysteryBoxPool.Add(mb);

        multiplier.SetActive(false);
        multiplier1.SetActive(false);
        twoXMultiplierPool.Add(multiplier);
        twoXMultiplierPool.Add(multiplier1);
    }

    void HandleOnShootDeactivate(PowerUp thisPowerup)
    {

    }

    void HandleOnShootElapsed(PowerUp thisPowerup)
    {

    }

    void HandleOnShootActivate(PowerUp thisPowerup)
    {

    }

    void HandleOnHeadStartDeactivate(PowerUp thisPowerup)
    {

    }

    void HandleOnHeadStartElapsed(PowerUp thisPowerup)
    {

    }

    void HandleOnHeadStartActivate(PowerUp thisPowerup)
    {

    }

    void HandleOnTwoXMultiplierDeactivate(PowerUp thisPowerup)
    {

    }

    void HandleOnTwoXMultiplierElapsed(PowerUp thisPowerup)
    {

    }

    void HandleOnTwoXMultiplierActivate(PowerUp thisPowerup)
    {

    }

    void HandleOnShieldDeactivate(PowerUp thisPowerup)
    {

    }

    /// <summary>
    /// Only the elapsed event feeds the helmet mission and the achievement count. Shield activation
    /// and deactivation do nothing here.
    /// </summary>
    void HandleOnShieldElapsed(PowerUp thisPowerup)
    {
        // Missions
        MissionManager.Instance.TrackUseHelmetWithoutCrashing(1);

        // Achievements
        AchievementManager.Instance.achievementHelmetsUse++;
    }

    void HandleOnShieldActivate(PowerUp thisPowerup)
    {

    }


    void HandleOnSkyDriveDeactivate(PowerUp thisPowerup)
    {

    }

    /// <summary>
    /// Each sky drive activation counts as one fly-over for missions.
    /// </summary>
    void HandleOnSkyDriveActivate(PowerUp thisPowerup)
    {
        // Missions
        MissionManager.Instance.TrackTakeFlyOvers(1);
    }

    void HandleOnSkyDriveElapsed(PowerUp thisPowerup)
    {

    }

    void HandleOnMagnetActivate(PowerUp thisPowerup)
    {

    }

    void HandleOnMagnetElapsed(PowerUp thisPowerup)
    {

    }

    void HandleOnMagnetDeactivate(PowerUp thisPowerup)
    {

    }

    void Update()
    {
        // Each PowerUp advances itself in ForEveryFrame, and nothing here checks first whether it
        // is active.
        foreach (PowerUp powerUp in powerUps)
        {
            powerUp.ForEveryFrame();
        }
    }

    void OnDestroy()
    {
        // Persists each PowerUp's state when this manager is destroyed.
        foreach (PowerUp powerUp in powerUps)
        {
            powerUp.WriteToPlayerPrefs();
        }
    }

    public void DeactivateAll()
    {
        // Goes through the singleton instance and the name indexer, so each of these names must be
        // registered or the call throws. Hearts and mystery boxes have no PowerUp and are not
        // covered.
        Singleton<PowerUpManager>.Instance[Singleton<PowerUpManager>.Instance.Magnet].Deactivate();
        Singleton<PowerUpManager>.Instance[Singleton<PowerUpManager>.Instance.SkyDrive].Deactivate();
        Singleton<PowerUpManager>.Instance[Singleton<PowerUpManager>.Instance.Shield].Deactivate();
        Singleton<PowerUpManager>.Instance[Singleton<PowerUpManager>.Instance.TwoXMultiplier].Deactivate();
        Singleton<PowerUpManager>.Instance[Singleton<PowerUpManager>.Instance.HeadStart].Deactivate();
		Singleton<PowerUpManager>.Instance[Singleton<PowerUpManager>.Instance.Shoot].Deactivate();
    }

    private void ShieldOnDeactivate()
    {
        // FindGameObjectWithTag only finds active objects. An already hidden shield therefore
        // yields null and is left alone.
        GameObject shield = GameObject.FindGameObjectWithTag("Shield");
        if (null != shield)
        {
            shield.SetActive(false);
        }
    }

    private bool IsPowerUpFree(GameObject powerUp)
    {
        // An object counts as free when it is not active in the hierarchy. That includes an active
        // object sitting under an inactive parent.
        return !powerUp.activeInHierarchy;
    }

    public GameObject GetFreeMagnetFromPool()
    {
        // List.Find returns the first free object, or null when every pooled object is in use or
        // the pool is empty.
        return magnetPool.Find(IsPowerUpFree);
    }

    public GameObject GetFreeShootFromPool()
    {
        return shootPool.Find(IsPowerUpFree);
    }

    public GameObject GetFreeSkyDriveFromPool()
    {
        return skyDrivePool.Find(IsPowerUpFree);
    }

    public GameObject GetFreeTwoXMultiplierFromPool()
    {
        return twoXMultiplierPool.Find(IsPowerUpFree);
    }

    public GameObject GetFreeBoosterFromPool()
    {
        return boosterPool.Find(IsPowerUpFree);
    }

    public GameObject GetFreeReSpawnerFromPool()
    {
        return respawnerPool.Find(IsPowerUpFree);
    }

    public GameObject GetFreeMysteryBoxFromPool()
    {
        return mysteryBoxPool.Find(IsPowerUpFree);
    }


    public void DeactivateAllPowerUpsInAllPools()
    {
        // Covers six pools. respawnerPool and mysteryBoxPool are not included, so hearts and
        // mystery boxes keep their active state and parent.
        processObjectPool(magnetPool, false, true);
        processObjectPool(shootPool, false, true);
        processObjectPool(coinPoolX, false, true);
        processObjectPool(skyDrivePool, false, true);
        processObjectPool(twoXMultiplierPool, false, true);
        processObjectPool(boosterPool, false, true);
    }

    public void processObjectPool(System.Collections.Generic.List<GameObject> objPool, bool active, bool resetTransform)
    {
        foreach (GameObject obj in objPool)
        {
            if (resetTransform)
            {
                // Setting parent to null moves the object to the scene root, so it stops following
                // its former parent's transform. Unity keeps its world position and rotation as
                // they are.
                obj.transform.parent = null;
            }
            obj.SetActive(active);
        }
    }



	public GameObject GetPowerUp() {
		
        // Each entry maps a one-pair dictionary {from, to} to a type label. The bands do not
        // overlap, so the dictionary's enumeration order does not change the result.
        Dictionary<Dictionary<float, float>, string> things = new Dictionary<Dictionary<float, float>, string>();

        float from = 1f;
        float to = Singleton<LevelManager>.Instance.MagnetProbability[Singleton<LevelManager>.Instance.CurrentLevelIndex] * 100; // when % = 0.56, to = 56
        things.Add(new Dictionary<float, float> { { from, to } }, "Magnet");


        // Each later band starts one past the previous end and spans its percentage. With magnet
        // ending at 56 and a heart probability of 0.20, from is 57 and to is about 57 + 19 = 76,
        // covering the 20 whole numbers 57 to 76.
        from = to + 1;
        to = from + ((Singleton<LevelManager>.Instance.HeartProbability[Singleton<LevelManager>.Instance.CurrentLevelIndex] - 0.01f) * 100);
        things.Add(new Dictionary<float, float> { { from, to } }, "Heart");

        from = to + 1;
        to = from + ((Singleton<LevelManager>.Instance.MysteryBoxProbability[Singleton<LevelManager>.Instance.CurrentLevelIndex] - 0.01f) * 100);
        things.Add(new Dictionary<float, float> { { from, to } }, "MysteryBox");

        from = to + 1;
        to = from + ((Singleton<LevelManager>.Instance.MultiplierProbability[Singleton<LevelManager>.Instance.CurrentLevelIndex] - 0.01f) * 100);

        Debug.Log("from: " + from + "  to: " + to);
        things.Add(new Dictionary<float, float> { { from, to } }, "Multiplier");

        from = to + 1;
        to = from + ((Singleton<LevelManager>.Instance.BoosterProbability[Singleton<LevelManager>.Instance.CurrentLevelIndex] - 0.01f) * 100);

        Debug.Log("from: " + from + "  to: " + to);
        things.Add(new Dictionary<float, float> { { from, to } }, "Booster");

        // Both arguments are ints, so this is the integer overload and the roll is a whole number
        // from 0 to 99. A roll of 0 lies below the magnet band, and a roll past the booster band's
        // end matches no band; both reach the final return null.
        float randomPowerUp = UnityEngine.Random.Range(0, 100);


        foreach (KeyValuePair<Dictionary<float, float>, string> pair in things)
        {
            Dictionary<float, float> DictKeys = pair.Key;
            foreach (KeyValuePair<float, float> dictKeyAndValue in DictKeys)
            {
                // Both ends of a band are inclusive, so a roll equal to a band's from or to value
                // selects that band.
                if (randomPowerUp >= dictKeyAndValue.Key && randomPowerUp <= dictKeyAndValue.Value)
                {
                    // check, based on string value in pair.value
                    if (pair.Value.Equals("Magnet"))
                    {
                        powerUpsPlaced++;
                        return GetFreeMagnetFromPool();
                    }
                    else if (pair.Value.Equals("Multiplier"))
                    {
                        powerUpsPlaced++;
                        return GetFreeTwoXMultiplierFromPool();
                    }
                    else if (pair.Value.Equals("Booster"))
                    {
                        powerUpsPlaced++;
                        return GetFreeBoosterFromPool();
                    }
                    else if (pair.Value.Equals("Heart") && heartPlaced < Singleton<LevelManager>.Instance.HeartCount)
                    {
                        // A heart counts only when the pool has a free one to hand out.
                        GameObject freeHeart = GetFreeReSpawnerFromPool();
                        // If the pool has no free heart, null is returned and neither counter
                        // moves, so a later roll can still place the heart.
                        if (null != freeHeart)
                        {
                            powerUpsPlaced++;
                            heartPlaced++;
                        }
                        return freeHeart;
                    }
                    else if (pair.Value.Equals("MysteryBox") && mysteryBoxPlaced < Singleton<LevelManager>.Instance.MysteryBoxCount)
                    {
                        // Awake pools a single mystery box, so while that box is active this
                        // returns null.
                        powerUpsPlaced++;
                        mysteryBoxPlaced++;
                        return GetFreeMysteryBoxFromPool();
                    }
                    else
                    {
                        // Reached only by heart or mystery box rolls whose per-game cap is used
                        // up, so those rolls turn into magnets.
                        powerUpsPlaced++;
                        return GetFreeMagnetFromPool();
                    }
                }
            }
        }

        // Reached when the roll lies in no band, so callers must handle a null result here as well
        // as from an exhausted pool.
        return null;
    }
}
