using System;
using UnityEngine;

// The in-game panel: its pause button and the jump-and-duck tutorial popup.
[Serializable]
#pragma warning disable
public class GameScreen : MonoBehaviour
{
	// Public members
	public GameObject pauseButton;
	public GameObject jumpAndDuckPopUp;

	// Methods
	public virtual void pauseButtonActive(bool active)
	{
		pauseButton.SetActive(active);
	}

	public virtual void CloseJumpAndDuckPopUp()
	{
		jumpAndDuckPopUp.SetActive(false);
	}
}
