// Stands in for the device's local notifications: scheduled notifications are kept by id (a new
// one with the same id replaces it), and Click, the stand-in's own call, delivers a click on one.
using System;
using System.Collections.Generic;

namespace UTNotifications
{
	public class ReceivedNotification
	{
		public int id;
		public string title;
		public string text;
	}

	public class Manager
	{
		static Manager instance;

		public delegate void OnNotificationClickHandler(ReceivedNotification notification);
		public event OnNotificationClickHandler OnNotificationClicked;

		/// <summary>The scheduled notifications: id to (time, title, text).</summary>
		public readonly Dictionary<int, (DateTime time, string title, string text)> Scheduled = new Dictionary<int, (DateTime, string, string)>();

		public static Manager Instance
		{
			get
			{
				if (null == instance)
				{
					instance = new Manager();
					UnityEngine.Engine.OnReset += () => instance = null;
				}
				return instance;
			}
		}

		public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
		{
			return true;
		}

		public void HideAllNotifications()
		{
		}

		public void ScheduleNotification(int triggerInSeconds, string title, string text, int id)
		{
			ScheduleNotification(DateTime.UtcNow.AddSeconds(triggerInSeconds), title, text, id, null, null);
		}

		public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, IDictionary<string, string> userData, string notificationProfile)
		{
			Scheduled[id] = (triggerDateTime, title, text);
			Console.WriteLine("Notification " + id + " scheduled for " + triggerDateTime.ToString("u") + ": " + text);
		}

		/// <summary>The stand-in's own: the player clicks the notification with this id.</summary>
		public void Click(int id)
		{
			(DateTime time, string title, string text) n;
			Scheduled.TryGetValue(id, out n);
			if (null != OnNotificationClicked)
			{
				OnNotificationClicked(new ReceivedNotification { id = id, title = n.title, text = n.text });
			}
		}
	}
}
