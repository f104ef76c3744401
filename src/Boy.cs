/*
 * A runner that moves down its local Y axis at moveSpeed until smashed is set, which this class
 * never does itself. It plays "BoyRun" once, 2.5–7 seconds after Start.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class Boy : MonoBehaviour
{

    public float moveSpeed;
    public Animator animator;

    public bool smashed;

    public AudioMixer audioMixer;

    AudioSource[] audioSources = new AudioSource[10];

    private void Awake()
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i] = gameObject.AddComponent<AudioSource>();
            audioSources[i].outputAudioMixerGroup = audioMixer.FindMatchingGroups("Sfx")[0];
            audioSources[i].playOnAwake = false;
        }
    }

    public void PlaySound(string name)
    {
        Sound s = Array.Find(AudioManager._instance.sounds, sound => sound.name == name);

        for (int i = 0; i < audioSources.Length; i++)
        {
            if (!audioSources[i].isPlaying)
            {
                audioSources[i].clip = s.clip;
                audioSources[i].volume = 0.1f;
                // Clips come from AudioManager's sounds at a fixed 0.1 volume. On an inactive
                // object the call returns without playing, and if all ten sources are busy the
                // sound is dropped.
                if (gameObject.activeSelf == true)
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
    // Start is called before the first frame update
    void Start()
    {
        //ZombieSound
        Invoke("BoyStartSound", UnityEngine.Random.Range(2.5f, 7f));
    }

    public void BoyStartSound()
    {
        PlaySound("BoyRun");
    }

    // Update is called once per frame
    void Update()
    {
        if (!smashed)
        {
            transform.Translate(-Vector3.up * moveSpeed * Time.deltaTime);
        }
    }
}
