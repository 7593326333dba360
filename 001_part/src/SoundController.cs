using System;
using UnityEngine;

// Plays the riding sounds while the "sound" setting is 1, and the music while "music" is 1.
[Serializable]
#pragma warning disable
public class SoundController : MonoBehaviour
{
	// Public members
	public AudioSource arkCellSound;
	public AudioSource rattleSound;
	public AudioSource whipSound;
	public AudioSource music;

	// Private Members
	private bool soundOn;

	// Methods
	public virtual void Start()
	{
		getAudioSettings();
	}

	public virtual void getAudioSettings()
	{
		soundOn = PlayerPrefs.GetInt(SettingsScreen.SETTING_SOUND) == 1;
		if (PlayerPrefs.GetInt(SettingsScreen.SETTING_MUSIC) == 1)
		{
			if (!music.isPlaying)
				music.Play();
		}
		else
			music.Stop();
	}

	public virtual void arkCellCollected()
	{
		if (soundOn)
			arkCellSound.Play();
	}

	public virtual void Rattle()
	{
		if (soundOn)
			rattleSound.Play();
	}

	public virtual void onWhip()
	{
		if (soundOn)
			whipSound.Play();
	}
}
