using System;
using UnityEngine;

// In-game flags the drone reads: the tutorial holding time, and the pause.
[Serializable]
#pragma warning disable
public class InGameUI : MonoBehaviour
{
	// Public members
	public bool TutorialPause;
	public bool gamePaused;

	// Methods
	public virtual void showPauseButton()
	{
		((GameScreen)GameObject.Find("GameScreen/Panel").GetComponent(typeof(GameScreen))).pauseButtonActive(true);
	}
}
