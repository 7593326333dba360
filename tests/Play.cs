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
	}

	/// <summary>Unity loads the "Core" object with Init and runs the first frame.</summary>
	protected static void Launch()
	{
		new GameObject("Core").AddComponent<Init>();
		Frames(1);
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
