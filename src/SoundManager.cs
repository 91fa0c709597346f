/*
 * Plays clips from sounds by index on one AudioSource, as a singleton that survives scene loads,
 * and any later copy destroys itself. The on/off state is read from the PlayerPrefs key "Sound"
 * (default 1, on) and written back when toggled.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioSource main;
	public AudioClip[] sounds;
	public bool isSoundActive = false;

	public static SoundManager instance;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);

			if (PlayerPrefs.GetInt("Sound", 1) == 1)
                isSoundActive = true;
            else
                isSoundActive = false;
		}
		else
		{
			Destroy(gameObject);
		}
    }

    public void PlaySound(int soundId)
    {
		if (isSoundActive)
		{
            // Stops the current clip first, so only one plays at a time.
            main.Stop();
            main.clip = sounds[soundId];
            main.Play();
        }

	}

	public void StopSound()
	{
		main.Stop();
		main.clip = null;
	}

	public void ChangeSoundManagerStatus()
	{
		if (isSoundActive == false)
		{
			isSoundActive = true;
            PlayerPrefs.SetInt("Sound", 1);
			main.Play();
		}
		else
		{
			isSoundActive = false;
            PlayerPrefs.SetInt("Sound", 0);
			main.Stop();
		}
	}

	public bool IsSoundActive()
	{
		return isSoundActive;
	}
}
