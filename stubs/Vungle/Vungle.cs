// Stands in for the Vungle ad service: it starts and has no advert available.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs
{
}

public static class Vungle
{
	public static event Action<bool> adPlayableEvent;
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<string> onLogEvent;

	static Vungle()
	{
		UnityEngine.Engine.OnReset += () =>
		{
			adPlayableEvent = null;
			onAdStartedEvent = null;
			onAdFinishedEvent = null;
			onLogEvent = null;
		};
	}

	public static void init(string androidAppId, string iosAppId, string windowsAppId)
	{
	}

	/// <summary>
	/// Always false in this stub, so no advert is ever offered; the real plugin returns true once
	/// an ad is ready.
	/// </summary>
	public static bool isAdvertAvailable()
	{
		return false;
	}

	/// <summary>
	/// Does nothing here, so none of the events above is ever raised; the real plugin plays an ad
	/// and raises its start and finish events.
	/// </summary>
	public static void playAdWithOptions(Dictionary<string, object> options)
	{
	}

	public static void onPause()
	{
	}

	public static void onResume()
	{
	}
}
