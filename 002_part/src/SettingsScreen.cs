/*
 * Runs the settings panel. Music, sound and tutorial toggles are stored as 0/1 ints in
 * PlayerPrefs, and the panel also has a Facebook logout button, the build version text and buttons
 * that open external pages. OnEnable looks up the sound controller on the UIManager object and
 * sets each toggle's on/off graphics from its stored value. The audio toggles then ask that
 * controller, through SendMessage, to reload its settings. Most actions also send a GameAnalytics
 * design event.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using GameAnalyticsSDK;

public class SettingsScreen : MonoBehaviour
{
	/// <summary>
	/// Pages opened by the legal, privacy, wiki and forum buttons.
	/// </summary>
	public static string URL_WIKI = "http://www.studio.example/";
	public static string URL_LEGAL = "http://www.studio.example/";
	public static string URL_FORUM = "http://www.studio.example/";
	public static string URL_PRIVACY = "http://www.studio.example/privacypolicy.html";

	/// <summary>
	/// PlayerPrefs keys; they also become part of the analytics event names.
	/// </summary>
	public static string SETTING_MUSIC = "music";
	public static string SETTING_SOUND = "sound";
	public static string SETTING_TUTORIAL = "tutorial";

	public  GameObject musicOn;
	public  GameObject musicOff;
	public  GameObject soundOn;
	public  GameObject soundOff;
	public  GameObject tutorialOn;
	public  GameObject tutorialOff;
	public UnityEngine.UI.Text gameVersion;
	public  GameObject fbLogoutButton;

	private bool hasNetwork;

	public  Component soundController;

	public void OnEnable ()
	{
		GameAnalytics.NewDesignEvent ("Events:UI Flows:Main:Flows:UI_MainScreen_Settings", 1f);

		// Any exception in this block, such as a missing UIManager object, sets soundController to
		// null and skips the remaining toggle syncing. After that, the audio toggles change only
		// the stored value.
		try {
			this.soundController = GameObject.Find ("UIManager").GetComponent ("SoundController");
			if (this.gameVersion) {
				this.gameVersion.text = Core.Singleton<Core.BuildInfo>.Instance.GetVersionString ();
			}
			if (Facebook.Unity.FB.IsLoggedIn) {
				this.fbLogoutButton.SetActive (true);
			} else {
				this.fbLogoutButton.SetActive (false);
			}

			// Each sync sends an analytics event, so every opening records the current value of
			// all three settings.
			this.setToggleState (SettingsScreen.SETTING_MUSIC, this.musicOn, this.musicOff);
			this.setToggleState (SettingsScreen.SETTING_SOUND, this.soundOn, this.soundOff);
			this.setToggleState (SettingsScreen.SETTING_TUTORIAL, this.tutorialOn, this.tutorialOff);

		} catch (Exception) {
			this.soundController = null;
		}
		this.hasNetwork = false;
	}

	public void hideScreen ()
	{
		GameAnalytics.NewDesignEvent ("Events:UI Flows:Main:Flows:UI_Settings_MainScreen", 1f);
		gameObject.SetActive (false);
		
	}

	public void resetHighScore ()
	{
		Core.Singleton<Metrics>.Instance.OnGameFirstLaunch ();
	}
	
	public void restorePurchases ()
	{ 
	}

	public void logoutFacebook ()
	{	
		if (Facebook.Unity.FB.IsLoggedIn) {
			Facebook.Unity.FB.LogOut ();

			this.fbLogoutButton.SetActive (false);	
			// Asks the UiManager component, found by name, to show its logout popup.
			GameObject.Find ("UIManager").GetComponent ("UiManager").SendMessage ("showFBLogoutPopup");
		}
	}

	public void showCredits ()
	{
		GameAnalytics.NewDesignEvent ("Events:UI Flows:Settings:Events:UI_Settings_Credits", 1f);
	}

	public void showLegal ()
	{
		GameAnalytics.NewDesignEvent ("Events:UI Flows:Settings:Events:UI_Settings_Terms", 1f);
		Application.OpenURL (SettingsScreen.URL_LEGAL);
	}

	public void showPrivacy ()
	{
		GameAnalytics.NewDesignEvent ("Events:UI Flows:Settings:Events:UI_Settings_Privacy", 1f);
		Application.OpenURL (SettingsScreen.URL_PRIVACY);
	}

	public void visitWiki ()
	{
		Application.OpenURL (SettingsScreen.URL_WIKI);
	}

	public void visitForum ()
	{
		Application.OpenURL (SettingsScreen.URL_FORUM);
	}

	public void toggleTutorial ()
	{
		this.toggleSetting (SettingsScreen.SETTING_TUTORIAL, this.tutorialOn, this.tutorialOff);
	}
	
	public void toggleSound ()
	{
		this.toggleAudioSettings (SettingsScreen.SETTING_SOUND, this.soundOn, this.soundOff);
	}
	
	public void toggleMusic ()
	{
		this.toggleAudioSettings (SettingsScreen.SETTING_MUSIC, this.musicOn, this.musicOff);
	}

	/// <summary>
	/// The preference is written before the message is sent, so the controller can read the new
	/// value.
	/// </summary>
	private void toggleAudioSettings (string setting, GameObject buttonOn, GameObject buttonOff)
	{
		this.toggleSetting (setting, buttonOn, buttonOff);
		if (this.soundController != null) {
			this.soundController.SendMessage ("getAudioSettings");
		}
	}

	private int toggleSetting (string setting, GameObject buttonOn, GameObject buttonOff)
	{
		int value = PlayerPrefs.GetInt (setting);

		// Swaps 0 and 1: 0 becomes 1 and 1 becomes 0. An unset key reads as 0 and therefore
		// becomes 1.
		value = (value + 1) % 2;

		PlayerPrefs.SetInt (setting, value);

		this.setToggleState (setting, buttonOn, buttonOff);
		return value;
	}

	private void setToggleState (string setting, GameObject buttonOn, GameObject buttonOff)
	{
		int value = PlayerPrefs.GetInt (setting);
		// The event name ends with the setting and its value; for example, music at 1 gives
		// UI_Settings_music_1.
		GameAnalytics.NewDesignEvent (new StringBuilder ("Events:UI Flows:Settings:Events:UI_Settings_")
			.Append (setting).Append ("_").Append (value.ToString ()).ToString (), 1f);

		// A value of 1 shows the on graphic and 0 shows the off graphic. If either object is
		// unassigned, an error is logged and nothing else happens.
		if (buttonOn && buttonOff) {
			buttonOn.SetActive (value == 1);
			buttonOff.SetActive (value == 0);
		} else {
			Debug.LogError ("Setting: '" + setting + "' On & Off buttons not connected to SettingsScreen in UI");
		}
	}
}
