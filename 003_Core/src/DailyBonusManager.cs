/*
 * Runs a seven-day daily reward cycle on a UI panel and keeps its times in PlayerPrefs as DateTime
 * binary values stored in strings. OnEnable either starts a fresh 24-hour window on first launch,
 * or reloads the saved window. When the last collection is 48 or more hours old, it also sets the
 * day index back to 0. Update checks availability every frame: once 24 hours have passed since the
 * window start, the current day's button becomes COLLECT, and before that it shows the remaining
 * time. giveDailyBonusRewards pays the chosen day's reward through dailyBonus, which records the
 * collection time and calls SetTimer to open the next window and advance the day.
 */
using UnityEngine;
using System;
using System.Text;
using UnityEngine.UI;
using Core;

/// <summary>
/// Controls the daily bonus panel timer
/// </summary>
public class DailyBonusManager : MonoBehaviour {

	/// <summary>
	/// Availability is measured from this start time, while the end time only drives the countdown
	/// text.
	/// </summary>
	private DateTime dailyBonusStartTime;
	private DateTime dailyBonusEndTime;
	/// <summary>
	/// Used only by the 48-hour reset check in OnEnable.
	/// </summary>
	private DateTime collectionStartTime;

	/// <summary>
	/// These two arrays are indexed by the day index, which runs from 0 to 6, so the full cycle
	/// needs seven entries in each.
	/// </summary>
	public GameObject[] dailyBonusRewardCollect;
	public Text[] dailyBonusTimer;
	/// <summary>
	/// Day index d activates the first d entries, so six entries cover day 6.
	/// </summary>
	public GameObject[] collectedInfo;

	private StringBuilder timerDisplay = new StringBuilder (string.Empty);
	private bool isDailyBonusAvailable = true;
	private long coinCount;
	private int	heartCount; 
	private int helmetCount;
	public int gameState;
	public int dayIndex;
	public Animator dailyBonusAnim;


	void OnEnable(){

		// Stays 0 until a window has been written. A 48-hour reset puts it back to 0, so the next
		// enable starts a new window.
		gameState = PlayerPrefs.GetInt ("DailyBonusManager.OnFirstLaunch", 0);
		dayIndex = PlayerPrefs.GetInt("DailyBonusManager.DayIndex", 0);
		if (gameState == 0) {
			Debug.Log ("On first game launch");
			dailyBonusStartTime = DateTime.UtcNow;
			dailyBonusEndTime = DateTime.UtcNow.AddHours (24);
			PlayerPrefs.SetString ("DailyBonusManager.dailyBonusStartTime", dailyBonusStartTime.ToBinary ().ToString ());
			PlayerPrefs.SetString ("DailyBonusManager.dailyBonusEndTime", dailyBonusEndTime.ToBinary ().ToString ());
			PlayerPrefs.SetInt("DailyBonusManager.DayIndex", 0);
			PlayerPrefs.SetInt ("DailyBonusManager.OnFirstLaunch",1);

		} else {
			Debug.Log("Not On first game launch");
			//check if previous reward was collected 48 hours ago.
			// With no collection yet the default is now, so nothing resets before the first one.
			long temp = Convert.ToInt64(PlayerPrefs.GetString ("DailyBonusManager.collectionStartTime", DateTime.UtcNow.ToBinary ().ToString ()));
			collectionStartTime = DateTime.FromBinary(temp);

			// Example: a collection at hour 0 and a reopen at hour 50 give 50 >= 48, so the cycle
			// restarts at day 0.
			if(DateTime.UtcNow.Subtract(collectionStartTime).TotalHours >= 48)
			{
				//if not, start from first again.
				Debug.Log("Day O resets");
				// The reset counts from now, so it happens once and not on every later open.
				PlayerPrefs.SetString ("DailyBonusManager.collectionStartTime", DateTime.UtcNow.ToBinary ().ToString ());
				PlayerPrefs.SetInt ("DailyBonusManager.OnFirstLaunch",0);
				PlayerPrefs.SetInt("DailyBonusManager.DayIndex", 0);
				gameState = 0;
				dayIndex = 0;
			}

			// These reads have no default, so the keys must already exist; the first-launch branch
			// writes them before any later enable reads them.
			long temp1 = Convert.ToInt64(PlayerPrefs.GetString ("DailyBonusManager.dailyBonusStartTime"));
			long temp2 = Convert.ToInt64(PlayerPrefs.GetString ("DailyBonusManager.dailyBonusEndTime"));
			dailyBonusStartTime = DateTime.FromBinary(temp1);
			dailyBonusEndTime = DateTime.FromBinary(temp2);
		}

		// updateDailyRewardPanels below overwrites CollectDayIndex with the real day, while
		// CollectedDailyReward keeps this value until a reward is given.
		dailyBonusAnim.SetInteger("CollectDayIndex", 10);
		dailyBonusAnim.SetInteger("CollectedDailyReward", 10);
		updateDailyRewardPanels();
	}

	void updateDailyRewardPanels() {
		Debug.Log ("DailyBonusManager.updateDailyRewardPanels");
		for (int i = 0; i < dailyBonusRewardCollect.Length; i++) {
			dailyBonusRewardCollect[i].SetActive(false);
		}
			// Only the current day's panel stays active.
			dailyBonusRewardCollect[dayIndex].SetActive(true);
			dailyBonusAnim.SetInteger("CollectDayIndex", dayIndex);
			displayCollectionInfo();
	}

	// Update is called once per frame
	void Update () {
		checkDailyBonusAvailablity();

	}

	void displayCollectionInfo() {
		for (int i = 0; i < collectedInfo.Length; i++) {
			collectedInfo[i].SetActive(false);
		}

		// Days before the current one count as collected: dayIndex 3 activates collectedInfo[0] to
		// [2].
		for (int i = 1; i <= dayIndex; i++) {
			collectedInfo[i-1].SetActive(true);
		}
	}

	void SetTimer() {

		dailyBonusStartTime = DateTime.UtcNow;
		// The new window starts at collection time rather than the old end time, so a late
		// collection pushes the next one back.
		dailyBonusEndTime = dailyBonusStartTime.AddHours (24);
		PlayerPrefs.SetString ("DailyBonusManager.dailyBonusStartTime", dailyBonusStartTime.ToBinary ().ToString ());
		PlayerPrefs.SetString ("DailyBonusManager.dailyBonusEndTime", dailyBonusEndTime.ToBinary ().ToString ());
		// Wraps after the seventh day: 6 goes to 0, and any lower value goes up by one.
		if (dayIndex < 6) {
			dayIndex++;
		} else {
			dayIndex = 0;
		}
		Debug.Log("Day index: "+ dayIndex);
		PlayerPrefs.SetInt("DailyBonusManager.DayIndex", dayIndex);
		//Handles which daily bonus panel to display.
		updateDailyRewardPanels();

		// A collection ends first-launch state, so the next OnEnable reloads the times instead of
		// starting a fresh window.
		if(gameState == 0)
		{
			PlayerPrefs.SetInt ("DailyBonusManager.OnFirstLaunch",1);
			gameState = 1;
		}
	}

	void dailyBonus(long coinCount, int heartCount, int helmetCount) {		

		this.coinCount = coinCount;
		this.heartCount = heartCount;
		this.helmetCount = helmetCount;

		// Zero or negative amounts leave the wallet untouched.
		if ( this.coinCount > 0) {
			Wallet.Instance.CoinCount += coinCount;
		}

		if( this.heartCount > 0) {
			Wallet.Instance.HeartCount += heartCount;
		}

		if (this.helmetCount > 0) {
			Wallet.Instance.HelmetCount+= helmetCount;
		}

		collectionStartTime = DateTime.UtcNow;
		PlayerPrefs.SetString ("DailyBonusManager.collectionStartTime", collectionStartTime.ToBinary ().ToString ());
		SetTimer ();
		// Refreshes the button at once instead of waiting for the next Update.
		checkDailyBonusAvailablity ();

	}

	public void checkDailyBonusAvailablity() {
		Debug.Log ("checkDailyBonusAvailablity");
		// Example: a window started 25 hours ago gives 25 >= 24, so the current day's button
		// becomes clickable.
		if (DateTime.UtcNow.Subtract (dailyBonusStartTime).TotalHours >= 24) {
			isDailyBonusAvailable = true;
			dailyBonusRewardCollect[dayIndex].gameObject.GetComponent<Button>().interactable = true;
			dailyBonusTimer[dayIndex].text = "COLLECT";
		} else {
			isDailyBonusAvailable = false;
			// The day index is read back from PlayerPrefs, which SetTimer and OnEnable keep equal
			// to the field.
			int dayIdx = PlayerPrefs.GetInt("DailyBonusManager.DayIndex", 0);
			// Counts down to the end time. With 3 h 5 min left the text is "3:5:0", since the
			// parts are not zero-padded.
			TimeSpan diff = new TimeSpan (dailyBonusEndTime.Ticks - DateTime.UtcNow.Ticks);

			// Setting Length to 0 lets the same builder be reused every frame.
			timerDisplay.Length = 0;
			timerDisplay.Append (diff.Hours).Append (":")
				.Append (diff.Minutes).Append (":")
					.Append (diff.Seconds).ToString ();
			dailyBonusTimer[dayIdx].text = timerDisplay.ToString ();
			dailyBonusRewardCollect[dayIdx].gameObject.GetComponent<Button>().interactable = false;
		}
	}

	public void giveDailyBonusRewards(int d)
	{
		dailyBonusAnim.SetInteger("CollectedDailyReward", d);
		// d is the day that was pressed. Values outside 0 to 6 only set the animator parameter and
		// grant nothing.
		switch(d)
		{
			case 0:
				//Give rerwards
				dailyBonus(0, 3, 0);
			break;
			case 1:
				dailyBonus(0, 0, 10);
			break;
			case 2:
				//Give rewards
				dailyBonus(5000, 0, 0);
			break;
			case 3:
				//Give rerwards
				dailyBonus(0, 5, 0);
			break;
			case 4:
				dailyBonus(0, 0, 15);
			break;
			case 5:
				//Give rewards
				dailyBonus(6000, 0, 0);
			break;
			case 6:
				//Give rewards
				dailyBonus(600, 5, 15);
			break;
			default:
			break;
		}
	}
}
