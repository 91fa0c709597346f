/*
 * Keeps one persistent pair of music sources across scene loads and stores the on or off choice in
 * PlayerPrefs under "Music". The first instance to wake becomes the singleton and survives scene
 * changes; any later copy destroys itself. Other scripts read the state through IsMusicActive and
 * flip it through ChangeMusicManagerStatus.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{
    public AudioSource main;
    public AudioSource side;

    public bool isMusicActive;

    public static MusicManager instance;
    void Awake()
    {
        // When a scene that contains another copy loads, that copy is destroyed, so the
        // first-loaded sources keep playing without a restart.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // A default of 1 means music is on at first launch, before any choice is saved.
            if (PlayerPrefs.GetInt("Music", 1) == 1)
            {
                isMusicActive = true;
                main.Play();
                side.Play();
            } else
            {
                isMusicActive = false;
            }
        } else
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// soundId is not read. When music is on, both sources restart from the beginning together.
    /// </summary>
    public void PlaySound(int soundId)
    {
        if (isMusicActive)
        {
            main.Stop();
            side.Stop();
            main.Play();
            side.Play();
        }
    }

    public void StopMainSfx()
    {
        main.Stop();
        side.Stop();
    }

    public void ChangeMusicManagerStatus()
    {
        if (isMusicActive == false)
        {
            isMusicActive = true;
            PlayerPrefs.SetInt("Music", 1);
            main.Play();
            side.Play();
        } else
        {
            isMusicActive = false;
            PlayerPrefs.SetInt("Music", 0);
            main.Stop();
            side.Stop();
        }
    }

    public bool IsMusicActive()
    {
        return isMusicActive;
    }
}
