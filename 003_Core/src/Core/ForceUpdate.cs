/*
 * Saves the newest published version and build, a force flag and a notification flag through
 * SetForceUpdate, and answers whether this build must update by comparing them with BuildInfo.
 * SetForceUpdate then schedules a local notification for the current time if the notification flag
 * is set.
 */
using UnityEngine;
using System;
using System.Text;
using UTNotifications;
using Core;

namespace Core
{
public class ForceUpdate : Singleton<ForceUpdate>
{
	public bool ShouldUpdateBeForced()
	{
		float version = PlayerPrefs.GetFloat ("ForceUpdate.Version");
		int build = PlayerPrefs.GetInt ("ForceUpdate.Build");
		
		// With BuildInfo at 1.6 build 441: stored 1.7, or stored 1.6 with build 450, forces an
		// update when the flag is 1. Stored 1.6 with build 441 never does. With nothing stored,
		// both values read 0 and the result is false.
		if (version > BuildInfo.Instance.GetVersion ()) {
			bool force = (PlayerPrefs.GetInt ("ForceUpdate.ForceUpdate") == 1);
			
			if (force == false) {
				return false;
			} else {
					return true;
			}

		} else {
					if (build > BuildInfo.Instance.GetBuildNumber ()) {
							bool force = (PlayerPrefs.GetInt ("ForceUpdate.ForceUpdate") == 1);
							
							if (force == true) {
									return true;
							}
					}
					
					return false;
		}
	}

	public string GetVersionString()
	{
		float version = PlayerPrefs.GetFloat ("ForceUpdate.Version");
		int build = PlayerPrefs.GetInt ("ForceUpdate.Build");

		StringBuilder builder = new StringBuilder (version.ToString ());

		// Formatted as BuildInfo's, e.g. 1.7 and 450 give "1.7 (450)".
		builder.Append(" (").Append(build.ToString ()).Append(")");
		return builder.ToString ();
	}

	public void SetUpdateNotification()
	{
		if (PlayerPrefs.GetInt ("ForceUpdate.SetLocalNotification") == 1) {
						Manager.Instance.ScheduleNotification (DateTime.UtcNow, "Upgrade", "Rash Riders! New Version Available", Macros.FORCED_UPDATE_LOCAL_NOTIFICATION_ID, null, null);
				}
	}

	public void SetForceUpdate(bool force, bool setLocalNotification, float version, int build)
	{
		PlayerPrefs.SetInt ("ForceUpdate.ForceUpdate", (force)?1:0);
		PlayerPrefs.SetInt ("ForceUpdate.SetLocalNotification", (setLocalNotification)?1:0);
		PlayerPrefs.SetFloat ("ForceUpdate.Version", version);
		PlayerPrefs.SetInt ("ForceUpdate.Build", build);
		PlayerPrefs.Save ();

		SetUpdateNotification ();
	}
}
}
