/*
 * Holds the global run-state flags and raises an event at each stage of a run: start, pause,
 * resume, save-me, end and scoreboard. Start and resume set running and clear paused, pause does
 * the reverse, and end clears both, which is the state IsGameOver reports. Each stage method
 * updates the flags before raising its event, so listeners already see the new state. The save-me
 * and scoreboard stages only notify and leave the flags as they are.
 */
using UnityEngine;
using System;
using Core;

public class GameStateManager : Singleton<GameStateManager> {

	public class InvalidStateException : Exception {}
	
	//-- Class level Members ---//
	private bool isRunning = false;
	private bool isPaused = false;
	private bool inTutorial = false;
	private bool inUiTutorial = false;
	private bool inAd = false;
	private bool isMysteryBoxCollected = false;


	public const int SHIELD_COST = 500;
	public const int HEAD_START_COST = 2500;




	public delegate void GameStages ();
	public event GameStages OnGameStart;
	public event GameStages OnGamePause;
	public event GameStages OnGameResume;
	public event GameStages OnSaveMeDisplay;
	public event GameStages OnGameEnd;
	public event GameStages OnScoreBoardDisplay;

	public event GameStages OnScoreBoardCloses;
	public event GameStages OnGameFirstLaunch;



	//-- class members --//
	
	public bool InAd {
		get {
			return inAd;
		}
		set {
			inAd = value;
		}
	}

	public bool InUiTutorial {
		get {
			return inUiTutorial;
		}
		set {
			inUiTutorial = value;
		}
	}
	public bool InTutorial {get {return inTutorial;}}
	public bool IsRunning {get {return isRunning;}}	
	public bool IsPaused {get {return isPaused;}}
	/// <summary>
	/// Also true before the first GameStart, since both flags start false.
	/// </summary>
	public bool IsGameOver {
		get {
			if( !isRunning && !isPaused ) {
				return true;
			}
			else return false;
		}
	}	

	public bool IsMysteryBoxCollected {
		get {
			return isMysteryBoxCollected;
		}
		set {
			isMysteryBoxCollected = value;
		}
	}



	//-- handling tutorial start and end --//
	public void TutorialStart() {
		inTutorial = true;
	}
	
	public void TutorialEnd() {
		inTutorial = false;
	}
	
	
	//-- Handling game start and end --//
	public void GameStart() {
	
		isRunning = true;
		isPaused = false;
		
		// The null check is needed because raising an event with no subscribers would throw.
		if(OnGameStart!=null) {
				OnGameStart();
		}
	}

	//-- Game pause --//
	public void GamePause () {
	
		// Paused counts as not running, so code gated on IsRunning behaves here as it does outside
		// a run, for example the selection saving in the character and helmet managers.
		isRunning = false;
		isPaused = true;

		if(OnGamePause!=null) {
			OnGamePause();
		}
	}

	//-- Resume from saving me, or popup ad played complete --//
	public void GameResume() {
	
		isRunning = true;
		isPaused = false;
		
		if(OnGameResume!=null) {
			OnGameResume();
		}
	}

	// Called when a player dies. Activates SaveMe panel
	public void SaveMeDisplay() {		
		// No flag changes here; the state stays as the caller left it until GameResume or GameEnd.
		if (OnSaveMeDisplay != null) {
			OnSaveMeDisplay ( );
		}
	}
	
	//-- game end --//
	public void GameEnd () {
		isRunning = false;
		isPaused = false;

	
		if(OnGameEnd!=null) {
			OnGameEnd();
		}
	}

	//-- Toggle Score Board --//
	public void ScoreBoardDisplay() {
			if (OnScoreBoardDisplay != null) {
				OnScoreBoardDisplay ( );
		}
	}

	//-- ScoreBoard Exits --//
	public void ScoreBoardCloses() {
		if (OnScoreBoardCloses != null) {
			OnScoreBoardCloses();
		}
	}
}
