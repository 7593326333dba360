/*
 * Plays rewarded video ads from one of two networks, Unity Ads or Vungle, and raises OnAdFinished
 * when an ad ends. Two flags decide which networks may be used. They get defaults on first install
 * (Unity on, Vungle off), are kept in PlayerPrefs and read back in Start, and
 * UpdateAdConfiguration can override them from a Parse config. ShowAd sets Time.timeScale to 0
 * before an ad plays. The Unity result callback and the Vungle finish handler set it back to 1.
 */
using UnityEngine;
using Parse;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using Core;


public class AdManager : Singleton<AdManager>
{
	public delegate void GenericEvent();
	public event GenericEvent OnAdFinished;

	/// <summary>
	/// The flags are stored as 1 or 0 because PlayerPrefs has no bool type.
	/// </summary>
	private const string SHOW_UNITY_ADS = "AdManager.ShowUnityAds";
	private const string SHOW_VUNGLE_ADS = "AdManager.ShowVungleAds";
	
	private void WriteToPlayerPrefs()
	{
		PlayerPrefs.SetInt(SHOW_UNITY_ADS, showUnityAds ? 1 : 0);
		PlayerPrefs.SetInt(SHOW_VUNGLE_ADS, showVungleAds ? 1 : 0);
		PlayerPrefs.Save();
	}

	private void ReadFromPlayerPrefs()
	{
		// A missing key reads as 0, so a flag that was never saved is false.
		showUnityAds = (PlayerPrefs.GetInt(SHOW_UNITY_ADS) == 1) ? true : false;
		showVungleAds = (PlayerPrefs.GetInt(SHOW_VUNGLE_ADS) == 1) ? true : false;
	}

	private void Awake()
	{
		unityGameID = "UNITY_ADS_GAME_ID";

		// A fresh install reads 0, which is below version (2), so the field defaults are written
		// once. Raising version rewrites them on the next launch.
		if (PlayerPrefs.GetInt("AdManager.Installed") < version)
		{
			WriteToPlayerPrefs();
			PlayerPrefs.SetInt("AdManager.Installed",version);
			PlayerPrefs.Save();
		}
	}

	private void Start()
	{
		Vungle.init ("VUNGLE_ANDROID_APP_ID", "VUNGLE_IOS_APP_ID", string.Empty);
		Vungle.adPlayableEvent += HandleadPlayableEvent;
		Vungle.onAdStartedEvent += HandleonAdStartedEvent;
		Vungle.onAdFinishedEvent += HandleonAdFinishedEvent;
		Vungle.onLogEvent += HandleonLogEvent;

		if (Advertisement.isSupported)
		{
			Advertisement.Initialize (unityGameID, isTestMode);
		}

		ReadFromPlayerPrefs();
	}

	void HandleonLogEvent (string obj)
	{
	}
	
	/// <summary>
	/// Fires OnAdFinished for every Vungle finish; the event args are not inspected.
	/// </summary>
	void HandleonAdFinishedEvent (AdFinishedEventArgs obj)
	{
		Debug.Log(string.Format("AdManager:HandleonAdFinishedEvent:timeScale:{0}",Time.timeScale));
		Time.timeScale = 1;
		Debug.Log(string.Format("AdManager:HandleonAdFinishedEvent:timeScale:{0}",Time.timeScale));

		if (null != OnAdFinished)
		{
			OnAdFinished();
		}
	}
	
	void HandleonAdStartedEvent ()
	{
	}
	
	void HandleadPlayableEvent (bool obj)
	{
	}

	void UnityShowResult (ShowResult result)
	{
		// Only Finished raises OnAdFinished; a skipped or failed ad just restores timeScale.
		switch (result)
		{
		case ShowResult.Finished:

			Debug.Log(string.Format("AdManager:UnityShowResult:ShowResult.Finished:timeScale:{0}",Time.timeScale));
			Time.timeScale = 1;
			Debug.Log(string.Format("AdManager:UnityShowResult:ShowResult.Finished:timeScale:{0}",Time.timeScale));
			if (null != OnAdFinished)
			{
				OnAdFinished();
			}

			break;
		default:
			Time.timeScale = 1;
			break;
		}
	}
	
	public bool IsAdReady()
	{
		// Unity Ads is checked first, so when both networks are allowed and ready, Unity's ad is
		// the one reported.
		if (showUnityAds && Advertisement.isInitialized && Advertisement.IsReady ("rewardedVideo"))
		{
			return true;
		}
		else if (showVungleAds && Vungle.isAdvertAvailable())
		{
			return true;
		}

		return false;
	}

	public void ShowAd()
	{
		if (true == IsAdReady())
		{
			// The network that IsAdReady found ready plays, Unity Ads first; only one ad starts.
			if (showUnityAds && Advertisement.isInitialized && Advertisement.IsReady ("rewardedVideo"))
			{
				ShowOptions showOptions = new ShowOptions();
				showOptions.resultCallback = UnityShowResult;
				// Game time stays stopped until UnityShowResult sets timeScale back to 1.
				Time.timeScale =  0;
				Advertisement.Show ("rewardedVideo", showOptions);
			}
			else if (showVungleAds && Vungle.isAdvertAvailable())
			{
				Time.timeScale =  0;
				Vungle.playAdWithOptions(options);
			}
		}
	}

	public bool ValidateParseData(ParseConfig gameConfig)
	{
		if (null == gameConfig)
		{
			throw new ArgumentNullException("gameConfig");
		}

		Dictionary<string,object> data =  gameConfig.Get<Dictionary<string,object>>("AdManager");
		// Only the presence of the two keys is checked, not their values.
		if (data.ContainsKey("Unity") && data.ContainsKey("Vungle"))
		{
			return true;
		}

		return false;
	}

	public void UpdateAdConfiguration(ParseConfig gameConfig)
	{
		if (null == gameConfig)
		{
			throw new ArgumentNullException("gameConfig");
		}
		
		Dictionary<string,object> data =  gameConfig.Get<Dictionary<string,object>>("AdManager");
		if (data.ContainsKey("Unity"))
		{
			// A value that is not a boxed bool makes this cast throw InvalidCastException.
			showUnityAds = (bool)data["Unity"];
		}
		if (data.ContainsKey("Vungle"))
		{
			showVungleAds = (bool)data["Vungle"];
		}

		// Saved so that Start on later launches reads the new flags.
		WriteToPlayerPrefs();
	}

	private bool showVungleAds;
    private bool isTestMode;
	private int version = 2;

	private Dictionary<string, object> options = new Dictionary<string, object>();
	private bool showUnityAds = true;
	private string unityGameID = string.Empty;

	/// <summary>
	/// Forwards app pause and resume to Vungle.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus == true)
		{
			Vungle.onPause();
		}
		else
		{
			Vungle.onResume();
		}
	}

}
