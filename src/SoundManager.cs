using UnityEngine;
using System;

/// <summary>
/// Plays the named sound effect while PlayerPrefs Settings.SOUND is on (the default); the HUD's sound toggle
/// switches it.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;
	public AudioSource audioSource;
	public AudioClip[] clips;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		UIManager.instance.tgSound.SetBool("isOn", IsSoundOn());
	}

	private static bool IsSoundOn()
	{
		return PlayerPrefs.GetInt(Settings.SOUND, 1) == 1;
	}

	public static void PlaySFX(string name, bool loop = false)
	{
		AudioClip clip = Array.Find(instance.clips, c => c.name == name);
		if (!IsSoundOn() || clip == null)
		{
			return;
		}
		if (loop)
		{
			instance.audioSource.clip = clip;
			instance.audioSource.loop = true;
			instance.audioSource.Play();
		}
		else
		{
			instance.audioSource.PlayOneShot(clip);
		}
	}

	public void ToggleSound()
	{
		PlayerPrefs.SetInt(Settings.SOUND, IsSoundOn() ? 0 : 1);
		UIManager.instance.tgSound.SetBool("isOn", IsSoundOn());
	}
}
