using System;
using UnityEngine;

// A tutorial panel of texts shown one at a time; count is the text shown.
[Serializable]
#pragma warning disable
public class TapForNextText : MonoBehaviour
{
	// Public members
	public GameObject[] texts;
	public GameObject powerupsPopUp;
	public int count;
	public int totalNoText;

	// Methods
	public virtual void nextText()
	{
		count++;
		showText();
	}

	public virtual void lastdialog()
	{
		count = totalNoText - 1;
		showText();
	}

	public virtual void deactivatePowerupsPopUp()
	{
		powerupsPopUp.SetActive(false);
	}

	private void showText()
	{
		for (int i = 0; i < texts.Length; i++)
			texts[i].SetActive(i == count);
	}
}
