/*
 * Drives the power-up upgrade screen, where coins buy the next level of the magnet, shield, sky
 * drive, 2x multiplier and head start power-ups. OnEnable fills the next-duration labels and logs
 * a flow event. Start mirrors the Wallet's coin and heart counts into labels by subscribing to its
 * change events. Update redraws the level markers, durations and costs every frame from
 * PowerUpManager, switching each row to a disabled "FULL" state when the power-up throws
 * FullyUpgradedException. The click handlers only check the balance, log analytics and call
 * UpgradeToNextLevel, and the next Update shows the result.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using GameAnalyticsSDK;

public class UpgradeScreen : MonoBehaviour {

    /// <summary>
    /// Popup shown by the upgrade handlers when the balance is below the next cost; nothing in this
    /// class hides it again.
    /// </summary>
    public GameObject NotEnoughCoins;
	/// <summary>
	/// Level markers per power-up, indexed from 0. Update activates entries 0 to
	/// CurrentUpgradeLevel-1, so each array needs at least as many entries as the highest level or
	/// the loop throws IndexOutOfRangeException.
	/// </summary>
	public GameObject[] magnetLvl;
	public GameObject[] helmetLvl;
	public GameObject[] skydriveLvl;
	public GameObject[] multiplierLvl;
	public GameObject[] skyboostLvl;
    /// <summary>
    /// Next-duration labels, set to the empty string once the power-up is fully upgraded.
    /// </summary>
    public Text magnetUpDuration;
    public Text helmetUpDuration;
    public Text skydriveUpDuration;
    public Text multiplierUpDuration;
    public Text skyboostUpDuration;
	/// <summary>
	/// Cost labels: they show the next upgrade cost at size 24, or "FULL" at size 11 when the
	/// power-up is maxed.
	/// </summary>
	public Text magnetUpCost;
	public Text helmetUpCost;
	public Text skydriveUpCost;
	public Text multiplierUpCost;
	public Text skyBoostUpCost;
	public Text coinCount;
	public Text heartCount;
	/// <summary>
	/// Upgrade buttons, made non-interactable at max level so no purchase can be tried.
	/// </summary>
	public GameObject magnetUpButton;
	public GameObject helmetUpButton;
	public GameObject skydriveUpButton;
	public GameObject multiplierUpButton;
	public GameObject skyBoostUpButton;
	/// <summary>
	/// Coin icons beside the cost, hidden when the label reads "FULL".
	/// </summary>
	public GameObject magnetUpBtnImg;
	public GameObject helmetUpBtnImg;
	public GameObject skydriveUpBtnImg;
	public GameObject multiplierUpBtnImg;
	public GameObject skyboostUpBtnImg;
	
	/// <summary>
	/// Runs each time the screen is activated. At level 0 the "Increase to" text set here stays,
	/// because Update only rewrites these labels from inside the per-level loop, which does not run
	/// at level 0.
	/// </summary>
	void OnEnable()
	{
		GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Flows:UI_Upgrades");
		try
		{
			// NextDuration throws FullyUpgradedException when no level is left, and each catch
			// below turns that into a blank label.
			magnetUpDuration.text = "Increase to " + PowerUpManager.Instance[PowerUpManager.Instance.Magnet].NextDuration().ToString() +" seconds";
		}
		catch(PowerUp.FullyUpgradedException e)
		{
            magnetUpDuration.text = string.Empty;
		}
		try
		{
			helmetUpDuration.text = "Increase to " + PowerUpManager.Instance[PowerUpManager.Instance.Shield].NextDuration().ToString() +" seconds";
		}
		catch(PowerUp.FullyUpgradedException e)
		{
			helmetUpDuration.text = string.Empty;
		}
		try
		{
			skydriveUpDuration.text = "Increase to " + PowerUpManager.Instance[PowerUpManager.Instance.SkyDrive].NextDuration().ToString() +" seconds";
		}
		catch(PowerUp.FullyUpgradedException e)
		{
			skydriveUpDuration.text =  string.Empty;
		}
		try
		{
            multiplierUpDuration.text = "Increase to " + PowerUpManager.Instance[PowerUpManager.Instance.TwoXMultiplier].NextDuration().ToString() + " seconds";
		}
		catch(PowerUp.FullyUpgradedException e)
		{
			multiplierUpDuration.text = string.Empty;
		}
		try
		{
            skyboostUpDuration.text = "Increase to " + PowerUpManager.Instance[PowerUpManager.Instance.HeadStart].NextDuration().ToString() + " seconds";
		}
		catch(PowerUp.FullyUpgradedException e)
		{
			skyboostUpDuration.text = string.Empty;
		}
	}

    
	
	/// <summary>
	/// These three handlers only record an analytics event and change no state here.
	/// </summary>
	public void OnHomeClicked()
	{
		GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Flows:UI_Upgrades_MainMenu");
	}
	
	public void OnBazaarClicked()
	{
		GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Flows:UI_Upgrades_Bazaar");
	}
	
	public void OnMeClicked()
	{
		GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Flows:UI_Upgrades_Characters");
	}
	
	/// <summary>
	/// Subscribes to the wallet events, then calls both handlers once, so the labels show the
	/// current balance without waiting for a change.
	/// </summary>
	void Start()
	{
		Wallet.Instance.OnCoinCountChanged += OnWalletCoinCountChanged;
		Wallet.Instance.OnHeartCountChanged += OnWalletHeartCountChanged;
		
		OnWalletHeartCountChanged();
		OnWalletCoinCountChanged();
	}
	
	/// <summary>
	/// Runs every frame, so a purchase made by a click handler shows on the next frame. Level
	/// markers are only ever activated here, never deactivated.
	/// </summary>
	void Update()
	{
		// Activates one marker per level gained, e.g. level 3 turns on magnetLvl[0], [1] and [2].
		// The duration label gets the same value on every pass, and at max level the catch blanks
		// it.
		for(int i=0; i<PowerUpManager.Instance[PowerUpManager.Instance.Magnet].CurrentUpgradeLevel; i++)
		{
			magnetLvl[i].SetActive(true);
			try
			{
				magnetUpDuration.text = "Increase the duration to " + PowerUpManager.Instance[PowerUpManager.Instance.Magnet].NextDuration().ToString() +" seconds";
			}
			catch(PowerUp.FullyUpgradedException e)
			{
				magnetUpDuration.text = string.Empty;
			}
		}
		// The shield, sky drive, multiplier and head start loops below follow the same pattern
		// with their own marker arrays and labels.
		for(int i=0; i<PowerUpManager.Instance[PowerUpManager.Instance.Shield].CurrentUpgradeLevel; i++)
		{
			helmetLvl[i].SetActive(true);
			try
			{
				helmetUpDuration.text = "Increase the duration to " + PowerUpManager.Instance[PowerUpManager.Instance.Shield].NextDuration().ToString() +" seconds";
			}
			catch(PowerUp.FullyUpgradedException e)
			{
				helmetUpDuration.text = string.Empty;
			}
		}
		for(int i=0; i<PowerUpManager.Instance[PowerUpManager.Instance.SkyDrive].CurrentUpgradeLevel; i++)
		{
			skydriveLvl[i].SetActive(true);
			try
			{
				skydriveUpDuration.text = "Increase the duration to " + PowerUpManager.Instance[PowerUpManager.Instance.SkyDrive].NextDuration().ToString() +" seconds";
			}
			catch(PowerUp.FullyUpgradedException e)
			{
				skydriveUpDuration.text = string.Empty;
			}
		}
		for(int i=0; i<PowerUpManager.Instance[PowerUpManager.Instance.TwoXMultiplier].CurrentUpgradeLevel; i++)
		{
			multiplierLvl[i].SetActive(true);
			try
			{
                multiplierUpDuration.text = "Increase the duration to " + PowerUpManager.Instance[PowerUpManager.Instance.TwoXMultiplier].NextDuration().ToString() + " seconds";
			}
			catch(PowerUp.FullyUpgradedException e)
			{
				multiplierUpDuration.text = string.Empty;
			}
		}
		// The head start loop also writes one log line per level on every frame.
		for(int i=0; i<PowerUpManager.Instance[PowerUpManager.Instance.HeadStart].CurrentUpgradeLevel; i++)
		{
			Debug.Log("Booster Lvl: "+i);
			skyboostLvl[i].SetActive(true);
			try
			{
                skyboostUpDuration.text = "Increase the duration to " + PowerUpManager.Instance[PowerUpManager.Instance.HeadStart].NextDuration().ToString() + " seconds";
			}
			catch(PowerUp.FullyUpgradedException e)
			{
				skyboostUpDuration.text = string.Empty;
			}

		}
        // NextUpgradeCost throws FullyUpgradedException at max level, which selects between the
        // two states. Success enables the button, shows the cost at size 24 and shows the coin
        // icon. The catch disables the button, moves the label to local x = 18, writes "FULL" at
        // size 11 and hides the icon. The try path does not reset the label position.
        try
        {
            
                // The magnet row enables its button before looking up the cost, unlike the other
                // rows. If the lookup throws, the catch disables it again in the same frame, so
                // the order has no visible effect.
                magnetUpButton.gameObject.GetComponent<Button>().interactable = true;
                magnetUpCost.text = PowerUpManager.Instance[PowerUpManager.Instance.Magnet].NextUpgradeCost().ToString();
                magnetUpCost.fontSize = 24;
                magnetUpBtnImg.SetActive(true);
        }
        catch (PowerUp.FullyUpgradedException e)
        {
            magnetUpButton.gameObject.GetComponent<Button>().interactable = false;
            magnetUpCost.transform.localPosition = new Vector3(18,0,0);
            magnetUpCost.text = "FULL";
            magnetUpCost.fontSize = 11;
            magnetUpBtnImg.SetActive(false);
        }

        try
        {
			// The shield, sky drive, multiplier and head start blocks set the cost text first, so
			// a throw skips every change in the try body.
			helmetUpCost.text = PowerUpManager.Instance[PowerUpManager.Instance.Shield].NextUpgradeCost().ToString();
            helmetUpButton.gameObject.GetComponent<Button>().interactable = true;
			helmetUpCost.fontSize = 24;
			helmetUpBtnImg.SetActive(true);
        }
        catch (PowerUp.FullyUpgradedException e)
        {
            helmetUpButton.gameObject.GetComponent<Button>().interactable = false;
			helmetUpCost.transform.localPosition = new Vector3(18,0,0);
            helmetUpCost.text = "FULL";
			helmetUpCost.fontSize = 11;
            helmetUpBtnImg.SetActive(false);
        }

        try
        {
			skydriveUpCost.text = PowerUpManager.Instance[PowerUpManager.Instance.SkyDrive].NextUpgradeCost().ToString();
            skydriveUpButton.gameObject.GetComponent<Button>().interactable = true;
			skydriveUpCost.fontSize = 24;
			skydriveUpBtnImg.SetActive(true);
        }
        catch (PowerUp.FullyUpgradedException e)
        {
            skydriveUpButton.gameObject.GetComponent<Button>().interactable = false;
			skydriveUpCost.transform.localPosition = new Vector3(18,0,0);
            skydriveUpCost.text = "FULL";
			skydriveUpCost.fontSize = 11;
            skydriveUpBtnImg.SetActive(false);
        }

        try
        {
			multiplierUpCost.text = PowerUpManager.Instance[PowerUpManager.Instance.TwoXMultiplier].NextUpgradeCost().ToString();
            multiplierUpButton.gameObject.GetComponent<Button>().interactable = true;
			multiplierUpCost.fontSize = 24;
			multiplierUpBtnImg.SetActive(true);
        }
        catch (PowerUp.FullyUpgradedException e)
        {
            multiplierUpButton.gameObject.GetComponent<Button>().interactable = false;
			multiplierUpCost.transform.localPosition = new Vector3(18,0,0);
			multiplierUpCost.text = "FULL";
			multiplierUpCost.fontSize = 11;
			multiplierUpBtnImg.SetActive(false);
        }

        try
        {
			skyBoostUpCost.text = PowerUpManager.Instance[PowerUpManager.Instance.HeadStart].NextUpgradeCost().ToString();
            skyBoostUpButton.gameObject.GetComponent<Button>().interactable = true;
			skyBoostUpCost.fontSize = 24;
			skyboostUpBtnImg.SetActive(true);
        }
        catch (PowerUp.FullyUpgradedException e)
        {
            skyBoostUpButton.gameObject.GetComponent<Button>().interactable = false;
			skyBoostUpCost.transform.localPosition = new Vector3(18,0,0);
			skyBoostUpCost.text = "FULL";
			skyBoostUpCost.fontSize = 11;
			skyboostUpBtnImg.SetActive(false);
        }

	}

	/// <summary>
	/// The old level is read before upgrading so the event names the step, e.g. level 2 logs
	/// "Upgrade_Magnet_2_3". Coins must cover the cost; a short balance logs the same name with
	/// "_NER" and shows the not-enough-coins popup.
	/// </summary>
	public void onUpgradeMagnetButtonClicked()
	{
        int oldLevel = PowerUpManager.Instance[PowerUpManager.Instance.Magnet].CurrentUpgradeLevel;
		// NextUpgradeCost throws at max level and is not caught here. Update makes the button
		// non-interactable in that state, which keeps clicks from reaching this call.
		if(Wallet.Instance.CoinCount >= PowerUpManager.Instance[PowerUpManager.Instance.Magnet].NextUpgradeCost())
		{
			GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Events:Upgrade_Magnet_"+
                oldLevel + "_" + (oldLevel + 1)
                );
			PowerUpManager.Instance[PowerUpManager.Instance.Magnet].UpgradeToNextLevel();
			// Mission progress is reported only after the upgrade has been applied.
			MissionManager.Instance.MagnetUpgraded();
		}
		else
		{
			GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Events:Upgrade_Magnet_"+
                oldLevel + "_" + (oldLevel + 1) + "_NER"
                );
			NotEnoughCoins.SetActive(true);
		}
	}
	
	public void onUpgradeHelmetButtonClicked()
	{
        int oldLevel = PowerUpManager.Instance[PowerUpManager.Instance.Shield].CurrentUpgradeLevel;
		// Same rule as the magnet upgrade.
		if(Wallet.Instance.CoinCount >= PowerUpManager.Instance[PowerUpManager.Instance.Shield].NextUpgradeCost())
		{
			GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Events:Upgrade_Helmet_"+
                oldLevel + "_" + (oldLevel + 1)
                );
			PowerUpManager.Instance[PowerUpManager.Instance.Shield].UpgradeToNextLevel();
			MissionManager.Instance.HelmetsUpgraded();
		}
		else
		{
			GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Events:Upgrade_Helmet_"+
                oldLevel + "_" + (oldLevel + 1) + "_NER"
                );
			NotEnoughCoins.SetActive(true);
		}
	}
	
	public void onUpgradeSkydriveButtonClicked()
	{
        int oldLevel = PowerUpManager.Instance[PowerUpManager.Instance.SkyDrive].CurrentUpgradeLevel;
		if(Wallet.Instance.CoinCount >= PowerUpManager.Instance[PowerUpManager.Instance.SkyDrive].NextUpgradeCost())
		{
			// Sky drive events use the name "FlyOver", and its mission call is FlyOverUpgraded.
			GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Events:Upgrade_FlyOver_"+
                oldLevel + "_" + (oldLevel + 1)
                );
			PowerUpManager.Instance[PowerUpManager.Instance.SkyDrive].UpgradeToNextLevel();
			MissionManager.Instance.FlyOverUpgraded();
		}
		else
		{
			GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Events:Upgrade_FlyOver_"+
                oldLevel + "_" + (oldLevel + 1) + "_NER"
                );
			NotEnoughCoins.SetActive(true);
		}
	}
	
	public void onUpgradeMultiplierButtonClicked()
	{
        int oldLevel = PowerUpManager.Instance[PowerUpManager.Instance.TwoXMultiplier].CurrentUpgradeLevel;
        // Unlike the magnet, shield and sky drive handlers, the multiplier and head start handlers
        // report nothing to MissionManager.
        if (Wallet.Instance.CoinCount >= PowerUpManager.Instance[PowerUpManager.Instance.TwoXMultiplier].NextUpgradeCost())
		{
			GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Events:Upgrade_Multiplier_"+
                oldLevel + "_" + (oldLevel + 1)
                );
			PowerUpManager.Instance[PowerUpManager.Instance.TwoXMultiplier].UpgradeToNextLevel();
		}
		else
		{
			GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Events:Upgrade_Multiplier_"+
                oldLevel + "_" + (oldLevel + 1) + "_NER"
                );
			NotEnoughCoins.SetActive(true);
		}
	}
	
	public void onUpgradeSkyBoostButtonClicked()
	{
		int oldLevel = PowerUpManager.Instance[PowerUpManager.Instance.HeadStart].CurrentUpgradeLevel;
        if (Wallet.Instance.CoinCount >= PowerUpManager.Instance[PowerUpManager.Instance.HeadStart].NextUpgradeCost())
		{
			GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Events:Upgrade_SkyBoost_"+
               oldLevel + "_" + (oldLevel + 1)
                );
			PowerUpManager.Instance[PowerUpManager.Instance.HeadStart].UpgradeToNextLevel();
		}
		else
		{
			GameAnalytics.NewDesignEvent("Events:UI Flows:Upgrades:Events:Upgrade_SkyBoost_"+
                oldLevel + "_" + (oldLevel + 1) + "_NER"
                );
			NotEnoughCoins.SetActive(true);
		}
	}

    /// <summary>
    /// Wallet change handler that copies the current heart count into its label.
    /// </summary>
    void OnWalletHeartCountChanged()
    {
        heartCount.text = Wallet.Instance.HeartCount.ToString();
    }

    /// <summary>
    /// Same as above for the coin count.
    /// </summary>
    void OnWalletCoinCountChanged()
    {
        coinCount.text = Wallet.Instance.CoinCount.ToString();
    }
}
