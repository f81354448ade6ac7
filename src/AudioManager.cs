using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the background music and the sounds by their MusicName/SoundName, with clips loaded from
/// Resources/Audio. SettingPanel applies the stored volumes at start-up.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    private AudioSource musicSource;
    private AudioSource soundSource;
    private Dictionary<string, AudioClip> clipDic = new Dictionary<string, AudioClip>();

    private void Awake()
    {
        Instance = this;
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        soundSource = gameObject.AddComponent<AudioSource>();
    }

    public float MusicVolume
    {
        set
        {
            musicSource.volume = value;
        }
    }

    public float SoundVolume
    {
        set
        {
            soundSource.volume = value;
        }
    }

    private AudioClip GetClip(string clipName)
    {
        AudioClip clip;
        if (!clipDic.TryGetValue(clipName, out clip))
        {
            clip = Resources.Load<AudioClip>("Audio/" + clipName);
            clipDic.Add(clipName, clip);
        }
        return clip;
    }

    /// <summary>
    /// Switches the looping music; the same music asked again keeps playing from where it is.
    /// </summary>
    public void PlayMusic(MusicName musicName)
    {
        AudioClip clip = GetClip(musicName.ToString());
        if (musicSource.clip == clip && musicSource.isPlaying)
        {
            return;
        }
        musicSource.clip = clip;
        musicSource.Play();
    }

    public void PlaySound(SoundName soundName)
    {
        soundSource.PlayOneShot(GetClip(soundName.ToString()));
    }

    /// <summary>
    /// Music resumes after the platform paused it (an ad on iOS).
    /// </summary>
    public void UnPauseMusic()
    {
        musicSource.UnPause();
    }
}
