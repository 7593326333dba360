/*
 * Ends a countdown. It restores normal time unless a tutorial pause is holding the game, shows the
 * pause button again, and hides the countdown's parent object.
 */
using System;
using UnityEngine;

[Serializable]
#pragma warning disable
public class CountDown : MonoBehaviour
{
	// Public members
	public InGameUI ingameUI;

    // Methods
    public virtual void Start()
	{}

	public virtual void Disable()
	{
		if(!ingameUI.TutorialPause)
			Time.timeScale = 1;

		ingameUI.showPauseButton();

		transform.parent.gameObject.SetActive(false);
	}
}
