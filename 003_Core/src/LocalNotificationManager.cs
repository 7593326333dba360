using UnityEngine;
using System;
using UTNotifications;
using Core;

/// <summary>
/// Schedules the free-gift, city-ride and heart-bonus reminders and tracks the four-hour free-gift
/// wait.
/// </summary>
public class LocalNotificationManager : Singleton<LocalNotificationManager> {


	const string LN_1 = "Log in now and collect a free gift!";
	const string LN_2 = "Mumbai meri jaan! Take a ride through the city now!";
	const string LN_3 = "10 Free hearts for you! Click to collect";

	private DateTime giftStartTime;		// Start of Free Gift wait time
	private DateTime giftEndTime;		// End of wait time

	public DateTime GiftStartTime {
		get {
			return giftStartTime;
		}
	}

	public DateTime GiftEndTime {
		get {
			return giftEndTime;
		}
	}

	// Called when free gift is collected. Starts Free Gift wait timer.
	public void OnGiftCollected(){
		MysteryBoxManager.Instance.OpenMysteryBox(MysteryBoxManager.Instance.GetFreeGift());

		// 14400 s is 4 h, matching the gift wait set below.
		UTNotifications.Manager.Instance.ScheduleNotification (14400, "Rash Riders", LN_1, 1);

		giftStartTime = DateTime.UtcNow;
		giftEndTime = DateTime.UtcNow.AddHours(4);
		// Stored as raw Ticks, unlike DailyBonusManager's ToBinary, so the DateTime kind is lost
		// on reload.
		PlayerPrefs.SetString("LocalNotificationManager.GiftStartTime",giftStartTime.Ticks.ToString());
		PlayerPrefs.Save ();
	}

	void Awake () {

		Manager.Instance.OnNotificationClicked += HandleClickedNotification;

		// The click handler is attached before initializing so clicks delivered during startup are
		// not missed.
		Manager.Instance.Initialize(false, 0, false); 
		Manager.Instance.HideAllNotifications ();
		// 172800 s is 2 days and 604800 s is 7 days; rescheduling the same IDs pushes them back
		// each launch.
		Manager.Instance.ScheduleNotification(172800, "Rash Riders", LN_2, 2);
		Manager.Instance.ScheduleNotification(604800, "Rash Riders", LN_3, 3);

		// Fetch GiftStartTime. If unavailable, start timer now.
		giftStartTime = new DateTime (Int64.Parse (PlayerPrefs.GetString ("LocalNotificationManager.GiftStartTime",DateTime.UtcNow.Ticks.ToString ())));

		PlayerPrefs.SetString ("LocalNotificationManager.GiftStartTime",
						   	  giftStartTime.Ticks.ToString ());
		PlayerPrefs.Save ();
		// The end time is always four hours after the start, e.g. 10:00 start gives 14:00.
		giftEndTime = new DateTime (giftStartTime.Ticks).AddHours (4);
	}

	// Check if Free Gift can be started.
	public bool IsFreeGiftAvailable() {
		if ((DateTime.UtcNow - giftStartTime).TotalHours >= 4)
			return true;
		return false;
	}

	void Start () {
		if (PlayerPrefs.GetInt ("LocalNotificationManager.Installed", 0) == 0) {
			OnGameFirstLaunch ();
			PlayerPrefs.SetInt ("LocalNotificationManager.Installed", 1);
		}
	}

	void OnApplicationFocus (bool status) {
		// Regaining focus restarts the 2- and 7-day countdowns from now.
		if (status == true) {
			Manager.Instance
				.ScheduleNotification (172800, "Rash Riders", LN_2, 2);
			Manager.Instance
				.ScheduleNotification (604800, "Rash Riders", LN_3, 3);
		}
	}

	// Starts the gift timer and schedules notifications, if user started first time.
	void OnGameFirstLaunch () {
		giftStartTime = DateTime.UtcNow;
		giftEndTime = giftStartTime.AddHours (4);
		Manager.Instance
			.ScheduleNotification (14400, "Rash Riders", LN_1, 1);
		Manager.Instance
			.ScheduleNotification (172800, "Rash Riders", LN_2, 2);
		Manager.Instance
			.ScheduleNotification (604800, "Rash Riders", LN_3, 3);
	}

	public void HandleClickedNotification (ReceivedNotification notification) {
		switch (notification.id) {
			case 2: 
				// Reset Notification status if app is opened in between.
				Manager.Instance.ScheduleNotification(172800, "Rash Riders", LN_2, 2);
			break;
			case 3:
				// Give 10 hearts to the player on login through push notification
				Wallet.Instance.HeartCount += 10;	
				Manager.Instance.ScheduleNotification(604800, "Rash Riders", LN_3, 3);
			break;
		}
	}

}
