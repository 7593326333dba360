/*
 * Keeps on-screen power-up meters in step with the PowerUpManager singleton, and swaps the
 * player's helmet and hair while the shield is on. Awake builds one PowerupMeterMetadata per
 * meter, keyed by the private meter indices, and hooks the shield's activate and deactivate
 * events. OnEnable caches the UiManager. Each Update, while the game or main screen is shown,
 * handleProgressBar shows, hides and fills each meter from its power-up's state. placePowerUpMeter
 * then moves the Magnet, 2X and sky boost meters into the slot anchors. The shield handlers act on
 * every object tagged Helmet or Hair in the scene.
 */
using UnityEngine;

[System.Serializable]
public class PowerupMeterManager : MonoBehaviour
{
    /// <summary>
    /// Meter objects whose visibility handleProgressBar sets each frame; all of them except
    /// meterShield are also moved between slots by placePowerUpMeter.
    /// </summary>
    public GameObject meter2X;
    public GameObject meterShield;
    public GameObject meterMagnet;
    public GameObject meterSkyBoost;
    /// <summary>
    /// Slot anchors whose world positions placePowerUpMeter copies onto meters, with index 0 as the
    /// first slot. When all or none of Magnet, 2X and HeadStart are active, indices 0 to 2 are
    /// read, so at least three entries are needed.
    /// </summary>
    public GameObject[] powerUpMeterPositions;

    /// <summary>
    /// Keys into powerupMeterValues used by Awake and handleProgressBar. Index 1 is never assigned
    /// here, so these values only need to agree between those two places.
    /// </summary>
    private int METER_2X = 0;
    private int METER_SHIELD = 2;
    private int METER_MAGNET = 3;
    private int METER_SKYBOOST = 4;

    private UiManager uiManager = null;

    private bool updatePowerupTimes = true;
    private UnityScript.Lang.Array powerupMeterValues;
    /// <summary>
    /// Duration and elapsed time of SkyDrive or HeadStart, copied in Update.
    /// </summary>
    private float duration;
    private float currTime;

    public virtual void Awake()
    {
        // The table must be filled before the first Update, because handleProgressBar casts the
        // entry at each key without a null check.
        this.powerupMeterValues = new UnityScript.Lang.Array();
        this.powerupMeterValues[this.METER_2X] = new PowerupMeterMetadata(meter2X);
        this.powerupMeterValues[this.METER_SHIELD] = new PowerupMeterMetadata(meterShield);
        this.powerupMeterValues[this.METER_MAGNET] = new PowerupMeterMetadata(meterMagnet);
        this.powerupMeterValues[this.METER_SKYBOOST] = new PowerupMeterMetadata(meterSkyBoost);
        // When the manager or its shield entry doesn't exist yet, only a log line is written and
        // this instance never attaches the shield handlers, so the helmet swap won't run for it.
        if(null == Core.Singleton<PowerUpManager>.Instance || null == Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield])
        {
            Debug.Log("Core PowerUp Shield, the event registration was prior to its creation.");
        }
        else
        {
            // Removing each handler before adding it means this call never adds a second copy if
            // one is already attached.
            Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].OnDeactivate -= this.HandleOnDeactivateShield;
            Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].OnDeactivate += this.HandleOnDeactivateShield;
            Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].OnActivate -= this.HandleOnActivateShield;
            Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].OnActivate += this.HandleOnActivateShield;
        }
    }

    /// <summary>
    /// Runs on the shield's OnActivate event once Awake has subscribed it.
    /// </summary>
    public virtual void HandleOnActivateShield(Core.PowerUp helmetPowerUp)
    {
        // The helmet ID picks one child name per block, each prefixed Helmet_: 0 USA, 1 Army, 2
        // PinkFlower, 3 SpeedRacer, 4 JollyJock, 5 BoldBiker, 6 IronMan. Any other ID shows no
        // helmet, but hair is still hidden below.
        int helmetId = Core.Singleton<HelmetManager>.Instance.SelectedHelmet.ID;
        if(1 == helmetId)
        {
            GameObject[] helmets = null;
            helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            // Helmets are found by tag on each call, so objects tagged later are not touched by
            // this activation.
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    // Transform.Find returns null when no child has this exact name, and the
                    // result is used unchecked, so every Helmet-tagged object must carry the
                    // child.
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_Army");
                    helmetTransform.gameObject.SetActive(true);
                }
                
                i++;
            }
            
        }
        
        if(0 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_USA");
                    helmetTransform.gameObject.SetActive(true);
                }
                
                i++;
            }
            
        }
        
        if(2 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_PinkFlower");
                    helmetTransform.gameObject.SetActive(true);
                }
                
                i++;
            }
            
        }
        
        if(3 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_SpeedRacer");
                    helmetTransform.gameObject.SetActive(true);
                }
                
                i++;
            }
            
        }
        
        if(4 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_JollyJock");
                    helmetTransform.gameObject.SetActive(true);
                }
                
                i++;
            }
            
        }
        
        if(5 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_BoldBiker");
                    helmetTransform.gameObject.SetActive(true);
                }
                
                i++;
            }
            
        }
        
        if(6 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_IronMan");
                    helmetTransform.gameObject.SetActive(true);
                }
                
                i++;
            }
            
        }
        
        // Hair is hidden by shrinking its scale to zero rather than deactivating it.
        // HandleOnDeactivateShield puts the scale back to 1, so both handlers must act on the same
        // objects.
        var hairs = GameObject.FindGameObjectsWithTag("Hair");
        int hairIndex = 0;
        GameObject[] hairArray = hairs;
        int hairCount = hairArray.Length;
        while(hairIndex < hairCount)
        {
            {
                hairArray[hairIndex].transform.localScale = new Vector3(0, 0, 0);
            }
            
            hairIndex++;
        }
        
    }

    /// <summary>
    /// Undoes HandleOnActivateShield with the same ID-to-name table, turning the helmet child off
    /// and giving every Hair-tagged object scale 1 again.
    /// </summary>
    public virtual void HandleOnDeactivateShield(Core.PowerUp helmetPowerUp)
    {
        // The ID is read again here, so if the selected helmet changes while the shield is on, a
        // different child is turned off than the one turned on.
        int helmetId = Core.Singleton<HelmetManager>.Instance.SelectedHelmet.ID;
        if(1 == helmetId)
        {
            GameObject[] helmets = null;
            helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_Army");
                    helmetTransform.gameObject.SetActive(false);
                }
                
                i++;
            }
            
        }
        
        if(0 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_USA");
                    helmetTransform.gameObject.SetActive(false);
                }
                
                i++;
            }
            
        }
        
        if(2 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_PinkFlower");
                    helmetTransform.gameObject.SetActive(false);
                }
                
                i++;
            }
            
        }
        
        if(3 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_SpeedRacer");
                    helmetTransform.gameObject.SetActive(false);
                }
                
                i++;
            }
            
        }
        
        if(4 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_JollyJock");
                    helmetTransform.gameObject.SetActive(false);
                }
                
                i++;
            }
            
        }
        
        if(5 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_BoldBiker");
                    helmetTransform.gameObject.SetActive(false);
                }
                
                i++;
            }
            
        }
        
        if(6 == helmetId)
        {
            var helmets = GameObject.FindGameObjectsWithTag("Helmet");
            int i = 0;
            GameObject[] helmetArray = helmets;
            int count = helmetArray.Length;
            while(i < count)
            {
                {
                    Transform helmetTransform = helmetArray[i].transform.Find("Helmet_IronMan");
                    helmetTransform.gameObject.SetActive(false);
                }
                
                i++;
            }
            
        }
        
        var hairs = GameObject.FindGameObjectsWithTag("Hair");
        int hairIndex = 0;
        GameObject[] hairArray = hairs;
        int hairCount = hairArray.Length;
        while(hairIndex < hairCount)
        {
            {
                // Scale 1 on each axis is taken as the hair's normal size; any other scale set on
                // a hair object is replaced.
                hairArray[hairIndex].transform.localScale = new Vector3(1f, 1f, 1f);
            }
            
            hairIndex++;
        }
        
    }

    /// <summary>
    /// Update reads uiManager every frame without a null check, so an object named UIManager with a
    /// UiManager component must be in the scene when this enables.
    /// </summary>
    public virtual void OnEnable()
    {
        this.uiManager = (UiManager)GameObject.Find("UIManager").GetComponent("UiManager");
    }

    public virtual void Update()
    {
        PowerupMeterManager bc = this;
        // Meters are refreshed only while either screen is active in the hierarchy. On other
        // screens they keep whatever visibility, fill and position they last had.
        if(bc.uiManager.gameScreen.activeInHierarchy || bc.uiManager.mainScreen.activeInHierarchy)
        {
            if(bc.updatePowerupTimes)
            {
                bc.updatePowerupTimes = false;
            }
            
            // Each call passes the power-up's IsActive, its Duration cast to float and its
            // ElapsedTime. HeadStart's state drives the sky boost meter.
            bc.handleProgressBar(bc.METER_2X, Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].IsActive, (float) Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].Duration, Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].ElapsedTime);
            bc.handleProgressBar(bc.METER_MAGNET, Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].IsActive, (float) Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].Duration, Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].ElapsedTime);
            bc.handleProgressBar(bc.METER_SHIELD, Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].IsActive, (float) Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].Duration, Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Shield].ElapsedTime);
            bc.handleProgressBar(bc.METER_SKYBOOST, Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive, (float) Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].Duration, Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].ElapsedTime);
            // SkyDrive wins when both it and HeadStart are active. When neither is, duration and
            // currTime keep their previous values.
            if(Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].IsActive)
            {
                duration = (float) Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].Duration;
                currTime = Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.SkyDrive].ElapsedTime;
            }
            else if(Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive)
            {
                duration = (float) Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].Duration;
                currTime = Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].ElapsedTime;
            }
            
            // Runs every frame on these screens, even with no meter shown, in which case it takes
            // the last branch.
            bc.placePowerUpMeter();
        }
        else
        {
            bc.updatePowerupTimes = true;
        }
        
    }

    /// <summary>
    /// Lays out the Magnet, 2X and sky boost meters in that order of priority, with active ones
    /// filling slots from 0 upward. For example, with Magnet off and 2X and HeadStart on, the 2X
    /// meter goes to slot 0 and sky boost to slot 1. Outside the last branch, inactive meters are
    /// left where they were.
    /// </summary>
    public virtual void placePowerUpMeter()
    {
        if(Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].IsActive && !Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].IsActive && !Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive)
        {
            meterMagnet.transform.position = powerUpMeterPositions[0].transform.position;
        }
        else if(!Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].IsActive && Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].IsActive && !Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive)
        {
            meter2X.transform.position = powerUpMeterPositions[0].transform.position;
        }
        else if(!Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].IsActive && !Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].IsActive && Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive)
        {
            meterSkyBoost.transform.position = powerUpMeterPositions[0].transform.position;
        }
        else if(Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].IsActive && Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].IsActive && !Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive)
        {
            meterMagnet.transform.position = powerUpMeterPositions[0].transform.position;
            meter2X.transform.position = powerUpMeterPositions[1].transform.position;
        }
        else if(Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].IsActive && !Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].IsActive && Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive)
        {
            meterMagnet.transform.position = powerUpMeterPositions[0].transform.position;
            meterSkyBoost.transform.position = powerUpMeterPositions[1].transform.position;
        }
        else if(!Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.Magnet].IsActive && Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.TwoXMultiplier].IsActive && Core.Singleton<PowerUpManager>.Instance[Core.Singleton<PowerUpManager>.Instance.HeadStart].IsActive)
        {
            meter2X.transform.position = powerUpMeterPositions[0].transform.position;
            meterSkyBoost.transform.position = powerUpMeterPositions[1].transform.position;
        }
        else
        {
            // Reached when all three are active or none is. Each of the three meters is given its
            // fixed slot 0, 1 or 2, whether shown or not.
            meterMagnet.transform.position = powerUpMeterPositions[0].transform.position;
            meter2X.transform.position = powerUpMeterPositions[1].transform.position;
            meterSkyBoost.transform.position = powerUpMeterPositions[2].transform.position;
        }
        
    }

    /// <summary>
    /// Shows or hides the meter to match the power-up, and while shown takes the power-up's elapsed
    /// time to set the clock fill from 1 down to 0.
    /// </summary>
    private void handleProgressBar(int meterId, bool active, float duration, float timeDelta)
    {
        // The cast expects Awake to have stored a PowerupMeterMetadata at meterId.
        var meterData = (PowerupMeterMetadata)this.powerupMeterValues[meterId];
        // SetActive is only called when the meter's state differs from active, so a meter that
        // already matches is left alone.
        if(active && !meterData.meter.activeInHierarchy)
        {
            meterData.meter.SetActive(active);
        }
        else if(meterData.meter.activeInHierarchy && !active)
        {
            meterData.meter.SetActive(active);
        }
        
        if(meterData.meter.activeInHierarchy)
        {
            // Duration is taken once per showing. After it becomes positive, later Duration values
            // are ignored, while zero or negative values are read again every frame.
            if(!(meterData.duration > 0f))
            {
                meterData.duration = duration;
                // For a 5 second power-up, lerpFactor is stored as 1 / 5 = 0.2.
                meterData.lerpFactor = 1f / meterData.duration;
            }
            
            meterData.time = timeDelta;
            // countdown is the fraction of time left. Duration 10 with elapsed 2.5 gives (10 -
            // 2.5) / 10 = 0.75, so the clock image is three-quarters filled, falling to 0 as
            // elapsed reaches duration.
            meterData.countdown = (meterData.duration - meterData.time) / meterData.duration;
            ((UnityEngine.UI.Image)meterData.clockTimer.GetComponent(typeof(UnityEngine.UI.Image))).fillAmount = meterData.countdown;
            meterData.timeDelta = timeDelta;
        }
        else 
        {
            // Runs every frame the meter stays hidden. A new duration is captured at the next
            // showing only if resetData leaves duration at zero or below.
            meterData.resetData();
        }
        
    }
}
