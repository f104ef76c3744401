/*
 * Acts as a sound hub that survives scene loads. Awake keeps a single instance and adds a pool of
 * 20 AudioSources to its own GameObject. Start plays menuTheme on musicSource. PlaySound and
 * StopSound look clips up by name in sounds.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
	public static AudioManager _instance = null;

	public static AudioManager Instance
	{
		get { return _instance; }
	}

	public AudioMixer audioMixer;

	public AudioClip menuTheme;

	public AudioClip bgScore;

	public Sound[] sounds;

	public int musicSettings, soundSettings;

	public AudioSource musicSource;

	private AudioSource[] audioSources = new AudioSource[20];

	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);

		for(int i = 0; i < audioSources.Length; i++)
        {
			audioSources[i] = gameObject.AddComponent<AudioSource>();
			audioSources[i].playOnAwake = false;
        }
	}

	// Use this for initialization
	void Start()
	{
		musicSettings = PlayerPrefs.GetInt("MusicSettings");
		soundSettings = PlayerPrefs.GetInt("SoundSettings");


		if (musicSettings == 0)
		{

		}
		else if(musicSettings == 1)
        {

		}

		if(soundSettings == 0)
        {

        }
		else if(soundSettings == 1)
        {

        }

		musicSource.clip = menuTheme;
		musicSource.Play();
	}

	public void PlaySound(string name)
	{
		Sound s = Array.Find(sounds, sound => sound.name == name);

		// Uses the first idle pooled source, routed to the first mixer group matching "Sfx", at
		// the Sound entry's own volume. If all 20 sources are busy the request is dropped, and a
		// disabled source ends the call without playing.
		for(int i = 0; i<audioSources.Length; i++)
        {
            if (!audioSources[i].isPlaying)
            {
				audioSources[i].outputAudioMixerGroup = audioMixer.FindMatchingGroups("Sfx")[0];
				audioSources[i].clip = s.clip;
				audioSources[i].volume = s.volume;

                if (audioSources[i].enabled)
                {
					audioSources[i].Play();
				}
				else
                {
					return;
                }

				break;
            }
        }
	}

	public void StopSound(string name)
	{
		Sound s = Array.Find(sounds, sound => sound.name == name);
		if (s == null)
		{
			return;
		}

		for (int i = 0; i < audioSources.Length; i++)
		{
			// Stops every pooled source playing that clip, not just one. An unknown name does
			// nothing.
			if (audioSources[i].isPlaying && audioSources[i].clip == s.clip)
			{
				audioSources[i].Stop();
			}
		}
	}

	public void ClickSound()
    {
		PlaySound("Click");
    }

	public void BuySound()
    {
		PlaySound("Buy");
    }
}
