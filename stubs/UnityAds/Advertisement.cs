// Stands in for the Unity Ads service: supported; once initialized a rewarded video is ready, and
// Show plays it to the end and calls the result callback with Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized { get; private set; }

		static Advertisement()
		{
			Engine.OnReset += () => isInitialized = false;
		}

		public static void Initialize(string appId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady(string zoneId)
		{
			return isInitialized;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Advertisement: playing " + zoneId);
			if (null != options.resultCallback)
			{
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
