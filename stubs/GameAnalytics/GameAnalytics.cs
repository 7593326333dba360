// Stands in for the GameAnalytics service: each design event is written to standard output as one line.
using System;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		public static void NewDesignEvent(string eventName)
		{
			Console.WriteLine("GameAnalytics: " + eventName);
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Console.WriteLine("GameAnalytics: " + eventName + " " + eventValue);
		}
	}
}
