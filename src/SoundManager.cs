using Rooster;
using UnityEngine;

/// <summary>Kept across scene loads; the music and sound settings are saved in PlayerPrefs.</summary>
public class SoundManager : SingletonGame<SoundManager>
{
    public AudioSource music, sound;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        sound = gameObject.AddComponent<AudioSource>();
    }

    public bool IsMusicOn
    {
        get { return PlayerPrefs.GetInt("music") == 1; }
    }

    public bool IsSoundOn
    {
        get { return PlayerPrefs.GetInt("sound") == 1; }
    }

    public void MusicOn()
    {
        PlayerPrefs.SetInt("music", 1);
    }

    public void MusicOff()
    {
        PlayerPrefs.SetInt("music", 0);
        StopAllMusic();
    }

    public void SoundOn()
    {
        PlayerPrefs.SetInt("sound", 1);
    }

    public void SoundOff()
    {
        PlayerPrefs.SetInt("sound", 0);
    }

    public void PlayMusic(string name)
    {
        if (IsMusicOn)
        {
            music.clip = Resources.Load<AudioClip>(name);
            music.Play();
        }
    }

    public void PlaySound(string name)
    {
        if (IsSoundOn)
        {
            sound.PlayOneShot(Resources.Load<AudioClip>(name));
        }
    }

    public void StopAllMusic()
    {
        music.Stop();
    }
}
