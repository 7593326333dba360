/*
 * Tests drive purchases, rewarded ads, remote missions and the run log through the game's
 * singletons, each test starting with Launch(). Remote data is set with RemoteConfig, fetched
 * through ParseConfig.GetAsync().Result, checked with a manager's ValidateParseData and then
 * applied with its update method. Engine.Quit() followed by Launch() checks what survives a
 * relaunch. Run log uploads are awaited by polling with short sleeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Core;
using Parse;
using UnityEngine;
using Xunit;

/// <summary>Jobs 31 to 34: purchases, rewarded ads, remote missions and the run log.</summary>
public class ServiceTests : Play
{
	/// <summary>
	/// Each mission holds three tasks of six comma-separated fields and then one last field; the
	/// AdManager section turns Unity off and Vungle on.
	/// </summary>
	const string Missions = "{\"Missions\":{"
		+ "\"0\":\"Jump twice,Jump,2,Increment,FALSE,100,Move right once,MoveRight,1,Increment,FALSE,100,Collect 10 coins,CollectCoins,10,Increment,FALSE,100,CoinMultiplier\","
		+ "\"1\":\"Slide once,Slide,1,Increment,FALSE,100,Move left once,MoveLeft,1,Increment,FALSE,100,Score 500,Score,500,Overwrite,TRUE,100,MysteryBox\"},"
		+ "\"AdManager\":{\"Unity\":false,\"Vungle\":true}}";

	[Fact]
	public void APurchaseFailsUnpaidAndAPaidConsumableIsConsumed()
	{
		Launch();
		List<string> results = new List<string>();
		IAPManager.OnPurchaseFailed += error => results.Add("failed");
		IAPManager.OnPurchaseSucceeded += product => results.Add("bought " + product.id);
		IAPManager.Product coins = new IAPManager.Product("coins_5000", "5000 coins", "A bag of coins", "0.99", "USD", ProductType.Consumable);
		IAPManager.Instance.AddProducts(new Dictionary<string, IAPManager.Product> { { coins.id, coins } });

		// PayForTests(true) has not been called yet, so this first purchase reports failure and
		// the second one succeeds.
		IAPManager.Instance.Purchase(coins);
		Prime31.GoogleIAB.PayForTests(true);
		IAPManager.Instance.Purchase(coins);

		Assert.Equal(new[] { "failed", "bought coins_5000" }, results);
		// A consumable that was paid for is also recorded as consumed.
		Assert.Equal(new[] { "coins_5000" }, Prime31.GoogleIAB.Consumed);
	}

	[Fact]
	public void ARewardedAdStopsTimeUntilItFinishesAndTheRemoteConfigSwitchesNetworks()
	{
		Launch();
		int finished = 0;
		AdManager.Instance.OnAdFinished += () => finished++;

		Assert.True(AdManager.Instance.IsAdReady());
		AdManager.Instance.ShowAd();
		Assert.Equal(1, finished);
		// Time scale is back to 1 after the ad finishes.
		Assert.Equal(1f, Time.timeScale);

		// Turning Unity on still lets an ad show and finish.
		RemoteConfig(Missions.Replace("\"Unity\":false", "\"Unity\":true"));
		AdManager.Instance.UpdateAdConfiguration(ParseConfig.GetAsync().Result);
		AdManager.Instance.ShowAd();
		Assert.Equal(2, finished);
		Assert.Equal(1f, Time.timeScale);

		RemoteConfig(Missions);
		ParseConfig config = ParseConfig.GetAsync().Result;
		Assert.True(AdManager.Instance.ValidateParseData(config));
		AdManager.Instance.UpdateAdConfiguration(config);
		// With Unity off the ad is not ready, and the relaunch below shows that this setting
		// persists.
		Assert.False(AdManager.Instance.IsAdReady());
		Engine.Quit();
		Launch();
		Assert.False(AdManager.Instance.IsAdReady());
	}

	[Fact]
	public void RemoteMissionsReplaceTheBuiltInOnesForTheNextLaunch()
	{
		Launch();
		Engine.Quit();
		Launch();
		RemoteConfig(Missions);
		ParseConfig config = ParseConfig.GetAsync().Result;

		Assert.True(MissionManager.Instance.ValidateParseData(config));
		MissionManager.Instance.UpdateMissions(config);
		// Both remote missions replace the whole list, and the count stays at two after the
		// relaunch.
		Assert.Equal(2, MissionManager.Instance.TotalMissionCount);
		Engine.Quit();
		Launch();

		Assert.Equal(2, MissionManager.Instance.TotalMissionCount);
		Assert.Equal("Jump twice", MissionManager.Instance.CurrentMission.tasks[0].Description);
	}

	[Fact]
	public void RemoteMissionsWithHolesOrUnknownTypesAreRefused()
	{
		Launch();

		// Renaming key 1 to 2 leaves a gap in the mission numbering.
		RemoteConfig(Missions.Replace("\"1\":", "\"2\":"));
		Assert.False(MissionManager.Instance.ValidateParseData(ParseConfig.GetAsync().Result));
		RemoteConfig(Missions.Replace("Slide,1", "Fly,1"));
		Assert.False(MissionManager.Instance.ValidateParseData(ParseConfig.GetAsync().Result));
		// This cut leaves mission 1 with a single task and no final field.
		RemoteConfig(Missions.Replace(",Move left once,MoveLeft,1,Increment,FALSE,100,Score 500,Score,500,Overwrite,TRUE,100,MysteryBox", ""));
		Assert.False(MissionManager.Instance.ValidateParseData(ParseConfig.GetAsync().Result));
		// Refused configs leave the mission count unchanged.
		Assert.Equal(25, MissionManager.Instance.TotalMissionCount);
	}

	/// <summary>The rows the run log holds for its next try.</summary>
	static System.Collections.IList FailedRows()
	{
		// Reads the private failedToUpload list by reflection.
		return (System.Collections.IList)typeof(RunByRunData).GetField("failedToUpload", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(RunByRunData.Instance);
	}

	[Fact]
	public void TheRunLogUploadsEachRunAndKeepsFailedRowsForTheNextTry()
	{
		Launch();
		GameStateManager.Instance.GameStart();
		Wallet.Instance.HelmetCount -= 2;
		GameStateManager.Instance.GameEnd();

		RunByRunData.Instance.Log();
		// Polls up to 250 times at 20 ms, about five seconds, until the upload has failed.
		for (int i = 0; i < 250 && FailedRows().Count == 0; i++)
		{
			Thread.Sleep(20);
		}
		Engine.Quit();
		// The run's helmetsUsed is 2 because HelmetCount dropped by 2 between GameStart and
		// GameEnd.
		Assert.Contains("helmetsUsed:2;", PlayerPrefs.GetString("RunByRunData.Log.Entry.1"));

		string config = RemoteConfig(Missions);
		Launch();
		GameStateManager.Instance.GameStart();
		GameStateManager.Instance.GameEnd();
		// The backend takes the config but refuses the save: both rows wait for the next try.
		string uploaded = Path.Combine(Path.GetDirectoryName(config), "ParseObjects.jsonl");
		Directory.CreateDirectory(uploaded);
		RunByRunData.Instance.Log();
		// Waits until the first launch's row and this run's row are both pending.
		for (int i = 0; i < 250 && FailedRows().Count < 2; i++)
		{
			Thread.Sleep(20);
		}
		// Removing the directory lets the next Log write the file.
		Directory.Delete(uploaded);
		RunByRunData.Instance.Log();
		for (int i = 0; i < 250 && (!File.Exists(uploaded) || File.ReadAllLines(uploaded).Length < 3); i++)
		{
			Thread.Sleep(20);
		}

		string[] rows = File.ReadAllLines(uploaded);
		File.Delete(uploaded);
		// Every row is a RunByRunData object, and one row carries the first launch's helmet count.
		Assert.Equal(3, rows.Length);
		Assert.Contains(rows, r => r.Contains("\"helmetsUsed\":\"2\""));
		Assert.All(rows, r => Assert.Contains("\"className\":\"RunByRunData\"", r));
	}
}
