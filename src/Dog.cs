/*
 * A dog zombie that runs down its local Y axis and, on a repeating timer, surges to ten times its
 * speed for a tenth of a second with a bark. Food on the road cuts its speed to a third. A
 * collider tagged "Thunder" electrocutes it: the collider is disabled, a spark plays and the score
 * goes up, then the dog is destroyed one second later. Sounds come from a pool of ten sources on
 * the dog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class Dog : MonoBehaviour
{
    public BoxCollider2D zomBieCollider;

    public float moveSpeed;
    public float speed;
    public Animator animator;

    public bool smashed;

    public int scoresGiveOnKill;

    public bool foodAvailable;

    /// <summary>
    /// This multiplier is applied to speed in Update: 1 normally, 10 during a surge.
    /// </summary>
    public float speedSurge;

    public string zombieSmashSound;

    public AudioMixer audioMixer;

    #region Drop Items
    public GameObject dropItemBrain, dropItemTime, dropItemLife, dropItemTurret;
    #endregion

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
        zomBieCollider = gameObject.GetComponent<BoxCollider2D>();

        //Default surge multiplier
        speedSurge = 1;

        //Choose Zombie Sound
        int soundNum = UnityEngine.Random.Range(0, 3);
        // Int Range(0,3) yields 0–2, so a smash sound is always chosen.
        switch (soundNum)
        {
            case 0:
                zombieSmashSound = "ZombieSmash1";
                break;
            case 1:
                zombieSmashSound = "ZombieSmash2";
                break;
            case 2:
                zombieSmashSound = "ZombieSmash3";
                break;
        }


        // The first surge comes 2.5–3s after Start, then repeats at an interval of 3–5s picked
        // once per dog. Nothing here cancels it, so a smashed dog can still bark before it is
        // destroyed.
        speed = moveSpeed;

        //ZombieSound
        Invoke("ZombieStartSound", UnityEngine.Random.Range(2.5f, 7f));

        //SURGEEE Feature
        InvokeRepeating("SpeedSurgeOn", UnityEngine.Random.Range(2.5f, 3f), UnityEngine.Random.Range(3f, 5f));
    }

    // Update is called once per frame
    void Update()
    {
        if (!smashed)
        {
            // With speed 2 the dog moves 2 units/s, or 20 units/s during a surge. A 0.1s surge
            // therefore covers about 2 units instead of 0.2.
            transform.Translate(-Vector3.up * speed * speedSurge * Time.deltaTime);
        }

        // This class never sets foodAvailable. The speed set here is used from the next frame.
        if (foodAvailable)
        {
            //Slow down when there is food on the road
            speed = moveSpeed / 3;
            animator.SetFloat("Speed", 0.5f);
        }
        else if (!foodAvailable)
        {
            speed = moveSpeed;
            animator.SetFloat("Speed", 1);
        }
    }

    public void SpeedSurgeOn()
    {
        speedSurge = 10;
        PlaySound("Dog");
        // The multiplier returns to 1 after 0.1s of scaled time. Surges come at least 3s apart, so
        // they never overlap.
        StartCoroutine(SpeedSurgeOff());
    }

    IEnumerator SpeedSurgeOff()
    {
        yield return new WaitForSeconds(0.1f);
        speedSurge = 1;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Thunder")
        {
            GetComponent<BoxCollider2D>().enabled = false;
            PlaySound("Spark");
            smashed = true;
            animator.SetTrigger("Electrecuted");
            // A thunder kill adds only scoresGiveOnKill, with no combo, drop item or achievement
            // update.
            GameManager._instance.scores = GameManager._instance.scores + this.scoresGiveOnKill;
            TouchManager._instance.scoreText.text = "Score: " + GameManager._instance.scores.ToString();
            Destroy(gameObject, 1f);
        }
    }

    public void ZombieStartSound()
    {
        PlaySound("Dog");
    }

    public void SpawnDropItem()
    {
        // The drop chance is 4% (96–99 of 0–99). The second roll picks the mode's time, life or
        // turret item 49% of the time, and a brain otherwise.
        bool isSpawnDropItem = UnityEngine.Random.Range(0, 100) > 95;
        if (isSpawnDropItem)
        {
            if (LevelManager.gameMode == LevelManager.GameModes.TimeTrial)
            {
                bool isDropTypeBrain = UnityEngine.Random.Range(0, 100) > 50;
                if (isDropTypeBrain)
                {
                    Instantiate(dropItemTime, transform.position, Quaternion.identity);
                }
                else
                {
                    Instantiate(dropItemBrain, transform.position, Quaternion.identity);
                }
            }
            else if (LevelManager.gameMode == LevelManager.GameModes.Survival)
            {
                bool isDropTypeLife = UnityEngine.Random.Range(0, 100) > 50;
                if (isDropTypeLife)
                {
                    Instantiate(dropItemLife, transform.position, Quaternion.identity);
                }
                else
                {
                    Instantiate(dropItemBrain, transform.position, Quaternion.identity);
                }
            }
            else
            {
                bool isDropTypeLife = UnityEngine.Random.Range(0, 100) > 50;
                if (isDropTypeLife)
                {
                    Instantiate(dropItemTurret, transform.position, Quaternion.identity);
                }
                else
                {
                    Instantiate(dropItemBrain, transform.position, Quaternion.identity);
                }
            }
        }
    }
}
