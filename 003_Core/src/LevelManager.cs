using UnityEngine;
using Core;

/// <summary>
/// Five levels of a run, each with its road speed and pickup odds. A run starts at level 0 and
/// goes up a level each time its run time passes that level's length.
/// </summary>
public class LevelManager : Singleton<LevelManager> {

	public delegate void LevelEvent();
	public event LevelEvent OnLevelStart;
	public event LevelEvent OnLevelEnd;

	// Seconds each level lasts; the last level lasts until the run ends.
	private float[] length = { 30f, 60f, 90f, 120f, 0f };

	public float[] Speed = { 2f, 2.5f, 3f, 3.5f, 4f };
	public float[] MagnetProbability = { 0.56f, 0.56f, 0.56f, 0.56f, 0.56f };
	public float[] HeartProbability = { 0.10f, 0.10f, 0.10f, 0.10f, 0.10f };
	public float[] MysteryBoxProbability = { 0.04f, 0.04f, 0.04f, 0.04f, 0.04f };
	public float[] MultiplierProbability = { 0.15f, 0.15f, 0.15f, 0.15f, 0.15f };
	public float[] BoosterProbability = { 0.15f, 0.15f, 0.15f, 0.15f, 0.15f };

	// The most hearts and mystery boxes one run places.
	public int HeartCount = 2;
	public int MysteryBoxCount = 1;

	private int currentLevelIndex;
	private float levelTime;

	public int CurrentLevelIndex {
		get { return currentLevelIndex; }
	}

	void Awake () {
		GameStateManager.Instance.OnGameStart += HandleOnGameStart;
		GameStateManager.Instance.OnGameEnd += HandleOnGameEnd;
	}

	void Update () {
		if (GameStateManager.Instance.IsRunning && currentLevelIndex < length.Length - 1) {
			levelTime += Time.deltaTime;
			if (levelTime > length[currentLevelIndex]) {
				if (OnLevelEnd != null) {
					OnLevelEnd();
				}
				currentLevelIndex++;
				levelTime = 0;
				if (OnLevelStart != null) {
					OnLevelStart();
				}
			}
		}
	}

	void HandleOnGameStart () {
		currentLevelIndex = 0;
		levelTime = 0;
		if (OnLevelStart != null) {
			OnLevelStart();
		}
	}

	void HandleOnGameEnd () {
		if (OnLevelEnd != null) {
			OnLevelEnd();
		}
	}
}
