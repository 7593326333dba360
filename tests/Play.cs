using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new install: no objects, no saved PlayerPrefs, a fixed random seed.
/// </summary>
public abstract class Play : IDisposable
{
	public const float Frame = 1f / 60f;

	static Play()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
	}

	protected Play()
	{
		Engine.Reset();
		UnityEngine.Random.InitState(7);
	}

	public void Dispose()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("PARSE_CONFIG_FILE", null);
	}

	/// <summary>Unity loads the "Core" object with Init and runs the first frame.</summary>
	protected static void Launch()
	{
		new GameObject("Core").AddComponent<Init>();
		Frames(1);
	}

	/// <summary>The player quits; the next launch starts at this mission.</summary>
	protected static void QuitAtMission(int id)
	{
		Engine.Quit();
		PlayerPrefs.SetInt("MissionManager.CurrentMissionID", id);
	}

	/// <summary>The remote config the Parse stand-in serves.</summary>
	protected static string RemoteConfig(string json)
	{
		string file = Path.Combine(Application.persistentDataPath, "config.json");
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(file, json);
		Environment.SetEnvironmentVariable("PARSE_CONFIG_FILE", file);
		return file;
	}

	protected static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Step(Frame);
		}
	}

	/// <summary>One touch a frame.</summary>
	protected static void Gesture(params Touch[] frames)
	{
		foreach (Touch touch in frames)
		{
			Engine.SetTouches(touch);
			Engine.Step(Frame);
		}
	}
}
