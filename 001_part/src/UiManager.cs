using System;
using System.Collections;
using UnityEngine;

// Holds the screens and rider objects that the riding scripts reach through "UIManager", and opens
// the save-me panel after a crash.
[Serializable]
#pragma warning disable
public class UiManager : MonoBehaviour
{
	// Public members
	public GameObject drone;
	public GameObject gameScreen;
	public GameObject mainScreen;
	public GameObject gameScreenPanel;
	public GameObject humanCharacter;
	public GameObject[] crashCharacters;
	public GameObject saveMePanel;
	public GameObject fbLogoutPopup;

	// Handed over by the drone at a crash
	public int savemeStrap;
	public int savemeDist;
	public int emprequired;

	// Methods
	public virtual IEnumerator saveMe()
	{
		saveMePanel.SetActive(true);
		Core.Singleton<GameStateManager>.Instance.SaveMeDisplay();
		yield break;
	}

	public virtual void showFBLogoutPopup()
	{
		fbLogoutPopup.SetActive(true);
	}
}
