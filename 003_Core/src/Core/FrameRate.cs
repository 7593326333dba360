/*
 * Measures frames per second over intervals of just over one second of scaled frame time. While a
 * run is in progress it tracks that run's max and min FPS. At game end it folds them into running
 * averages kept in PlayerPrefs. The averages and run count reset when BuildInfo reports a newer
 * version or build than the one stored. After more than 10 counted runs the component disables
 * itself. GameStateManager's start, pause, resume and end events drive the per-run state, and
 * paused or tutorial runs are left out of the averages.
 */
using UnityEngine;
using Core;
using System.Text;

namespace Core
{
public class FrameRate : Singleton<FrameRate> 
{

	ulong numberOfFrames; // total number of frames
	float totalSeconds; // total seconds
	float framesPerSecond; // frames per second
	/// <summary>
	/// These hold the current run's extremes, with 0 meaning not yet measured. After OnGameEnd they
	/// hold the averages until the next OnGameStart.
	/// </summary>
	float maxFPS;
	float minFPS;
	/// <summary>
	/// Set when a run starts in the tutorial or is paused; such a run is not added to the averages.
	/// </summary>
	bool isIgnore = false;

	// Set in OnEnable: the engine allows no Screen or GUI calls while it constructs the component.
	int w, h;
	GUIStyle style;
	Rect rect;
	float storedGameVersion;
	int storedBuildNumber;

	float installedGameVersion;
	int installedBuildNumber;
	StringBuilder displayString;

	/// <summary>
	/// The number of runs already folded into the stored averages.
	/// </summary>
	int numberOfFPSRuns;

	public class PlayerPrefsStrings
	{
		public static string GAME_VERSION = "gameVersion";
		public static string BUILD_NUMBER = "buildNumber";
		public static string NUMBER_OF_FPS_RUNS = "FrameRate.NumberOfFPSRuns";
		public static string MAX_FPS = "FrameRate.MaxFPS";
		public static string MIN_FPS = "FrameRate.MinFPS";
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Core.FrameRate"/> class.
	/// </summary>
	public FrameRate()
	{
	}
	
	public void OnEnable()
	{
		displayString = new StringBuilder();
		w = Screen.width;
		h = Screen.height;
		style = new GUIStyle();
		rect = new Rect(0, 0, Screen.width, Screen.height * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = Color.red;

		numberOfFPSRuns = PlayerPrefs.GetInt (FrameRate.PlayerPrefsStrings.NUMBER_OF_FPS_RUNS);

		float gameVersion = PlayerPrefs.GetFloat (FrameRate.PlayerPrefsStrings.GAME_VERSION);
		int buildNumber = PlayerPrefs.GetInt (FrameRate.PlayerPrefsStrings.BUILD_NUMBER);

		// Against BuildInfo's 1.6 build 441, a stored 1.5, or 1.6 with build 440, clears the
		// averages. A first launch reads 0 and 0, so it resets too.
		if (BuildInfo.Instance.GetVersion () > gameVersion ||
		   (BuildInfo.Instance.GetVersion () == gameVersion && BuildInfo.Instance.GetBuildNumber () > buildNumber)) {
						PlayerPrefs.SetFloat (FrameRate.PlayerPrefsStrings.GAME_VERSION, BuildInfo.Instance.GetVersion ());
						PlayerPrefs.SetInt (FrameRate.PlayerPrefsStrings.BUILD_NUMBER, BuildInfo.Instance.GetBuildNumber ());
						PlayerPrefs.SetInt (FrameRate.PlayerPrefsStrings.NUMBER_OF_FPS_RUNS, 0);
						numberOfFPSRuns = 0;
						PlayerPrefs.SetFloat (FrameRate.PlayerPrefsStrings.MAX_FPS, 0);
						PlayerPrefs.SetFloat (FrameRate.PlayerPrefsStrings.MIN_FPS, 0);
				}

		GameStateManager.Instance.OnGameStart += OnGameStart;
		GameStateManager.Instance.OnGamePause += OnGamePause;
		GameStateManager.Instance.OnGameResume += OnGameResume;
		GameStateManager.Instance.OnGameEnd += OnGameEnd;
	}

	void Start()
	{
		if (PlayerPrefs.GetInt("FrameRate.Installed", 0) == 0)
		{
			OnGameFirstLaunch();
			PlayerPrefs.SetInt("FrameRate.Installed", 1);
		}
	}

	void Update()
	{
		// The check is greater than 10, so this happens after 11 counted runs.
		if (numberOfFPSRuns > 10) {
						gameObject.GetComponent<FrameRate> ().enabled = false;
						return;
				}

		totalSeconds += Time.deltaTime;
		++numberOfFrames;
		if (totalSeconds > 1f) {
			// For example, 62 frames over 1.02 seconds gives about 60.8 FPS. The counters then
			// restart for the next interval.
			framesPerSecond = numberOfFrames / totalSeconds;
			displayString.Clear();
			displayString.Append(framesPerSecond.ToString());
			
			if (GameStateManager.Instance.IsRunning)
			{
				if (framesPerSecond > maxFPS)
				{
					maxFPS = framesPerSecond;
				}
				
				if (framesPerSecond < minFPS)
				{
					minFPS = framesPerSecond;
				}
				
				// minFPS starts at 0, so the comparison above never lowers it. The first
				// measurement taken while running seeds it here.
				if (minFPS == 0 )
				{
					minFPS = framesPerSecond;
				}
			}
			
			totalSeconds = 0;
			numberOfFrames = 0;
		}
	}

	void OnGameFirstLaunch()
	{
	}

	void OnGameStart()
	{
		isIgnore = false;

		if (PlayerPrefs.GetInt ("tutorial") == 1) {
						isIgnore = true;
				}

		numberOfFrames = 0;
		totalSeconds = 0;
		framesPerSecond = 0;
		maxFPS = 0;
		minFPS = 0;
	}

	void OnGamePause()
	{
		isIgnore = true;

	}

	void OnGameResume()
	{	

	}

	void OnGameEnd()
	{
		if (isIgnore) {
						return;
				}

		if (numberOfFPSRuns > 10) {
			return;
		}

		float runMaxFPS = PlayerPrefs.GetFloat (FrameRate.PlayerPrefsStrings.MAX_FPS);
		float runMinFPS = PlayerPrefs.GetFloat (FrameRate.PlayerPrefsStrings.MIN_FPS);

		// A running average: a stored max of 50 over 2 runs plus this run's 56 gives (100 + 56) /
		// 3 = 52.
		float sumMaxFPS = runMaxFPS * numberOfFPSRuns + maxFPS;
		float sumMinFPS = runMinFPS * numberOfFPSRuns + minFPS;

		++numberOfFPSRuns;
		maxFPS = sumMaxFPS/numberOfFPSRuns;
		minFPS = sumMinFPS/numberOfFPSRuns;

		PlayerPrefs.SetInt (FrameRate.PlayerPrefsStrings.NUMBER_OF_FPS_RUNS, numberOfFPSRuns);
		PlayerPrefs.SetFloat (FrameRate.PlayerPrefsStrings.MAX_FPS, maxFPS);
		PlayerPrefs.SetFloat (FrameRate.PlayerPrefsStrings.MIN_FPS, minFPS);
	}
}
}
