/*
 * A big zombie that walks down its local Y axis and dies only after being held for
 * timeToKillZombie seconds. Pressing freezes it and Update counts timePressed down, expanding it
 * in the last second; releasing resets the countdown. BigZombieDeath raises the shared combo and
 * score through GameManager and TouchManager and may spawn a drop item. It also raises and saves
 * the big-zombie achievement counter, then destroys the object a second later. Sounds come from
 * its own pool of ten sources, using clips from AudioManager's sounds.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class BigZombie : MonoBehaviour
{
    public float moveSpeed, speed, specialSpeed;
    public Animator animator;

    public bool smashed;

    public int scoresGiveOnKill;

    public bool foodAvailable;

    public string zombieSmashSound;

    public AudioMixer audioMixer;

    #region Drop Items
    public GameObject dropItemBrain, dropItemTime, dropItemLife, dropItemTurret;
    #endregion

    public bool isPressed = false;
    public float timeToKillZombie;
    public float timePressed;

    public bool deathCalledOnce = false;

    AudioSource[] audioSources = new AudioSource[10];

    private void Awake()
    {
        for(int i = 0; i<audioSources.Length; i++)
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
                // Volume is fixed at 0.1, not the Sound entry's own volume. On an inactive object
                // the call returns without playing.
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
        timePressed = timeToKillZombie;
        specialSpeed = 1;

        //Choose Zombie Sound
        int soundNum = UnityEngine.Random.Range(0, 3);
        // Random.Range with int bounds excludes 3, so soundNum is 0–2 and a smash sound is always
        // chosen.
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


        speed = moveSpeed;

        //ZombieSound
        Invoke("ZombieStartSound", UnityEngine.Random.Range(2.5f, 7f));
    }

    void BigZombieDeath()
    {
        // The combo object is switched off, moved and switched on again, so its OnEnable behaviour
        // restarts at this zombie's position.
        TouchManager._instance.combo.gameObject.SetActive(false);
        GetComponent<BoxCollider2D>().enabled = false;
        PlaySound(zombieSmashSound);
        smashed = true;
        SpawnDropItem();

        GameManager._instance.comboMultiplier += 1;
        TouchManager._instance.combo.transform.position = transform.position;
        TouchManager._instance.comboAmountTxt.text = GameManager._instance.comboMultiplier.ToString();
        TouchManager._instance.combo.gameObject.SetActive(true);
        // comboMultiplier is raised before scoring, so the new value is added. With scores 10,
        // scoresGiveOnKill 5 and a combo of 2, the combo becomes 3 and the score 18.
        GameManager._instance.scores = GameManager._instance.scores + this.scoresGiveOnKill + GameManager._instance.comboMultiplier;
        TouchManager._instance.scoreText.text = "Score: " + GameManager._instance.scores.ToString();

        //Achievement check

        AchievementManager._instance.bigZombiesKilled++;
        PlayerPrefs.SetInt("BIG_ZOMBIES_KILLED", AchievementManager._instance.bigZombiesKilled);
        AchievementManager._instance.ZombiesKilled();

        // The one-second delay leaves time for the death animation and the smash sound, whose
        // sources live on this object.
        Destroy(gameObject, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!smashed)
        {
            if (isPressed)
            {
                // With timeToKillZombie 2, holding for just over 1s brings timePressed below 1 and
                // Expand starts. At 2s it reaches 0 and the zombie dies. Releasing earlier
                // restores the full 2s.
                timePressed -= Time.deltaTime;
                if(timePressed < 1)
                {
                    animator.SetBool("Expand", true);
                }

                if(timePressed <= 0)
                {
                    smashed = true;
                    animator.SetTrigger("Death");

                    // Death runs once because smashed is set first and this whole block is skipped
                    // while smashed is true.
                    if (deathCalledOnce == false)
                    {
                        BigZombieDeath();
                    } 

                }
            }
        }


        if (!smashed)
        {
            // specialSpeed is 0 while held, so a pressed zombie stands still.
            transform.Translate(-Vector3.up * speed * Time.deltaTime * specialSpeed);
        }

        // This class never sets foodAvailable. The speed chosen here applies from the next frame's
        // movement; for example, a moveSpeed of 3 becomes 1.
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

    //Mouse/Touch Functionality
    public void OnMouseDown()
    {
        isPressed = true;
        specialSpeed = 0;
    }
    public void OnMouseUp()
    {
        isPressed = false;
        timePressed = timeToKillZombie;
        animator.SetBool("Expand", false);
        specialSpeed = 1;
    }

    public void ZombieStartSound()
    {
        PlaySound("ZombieStart");
    }

    public void SpawnDropItem()
    {
        // Range(0,100) yields 0–99, so only 96–99 drop something, a 4% chance. The second roll is
        // true for 51–99 (49%) and picks the mode's special item over a brain. Outside TimeTrial
        // and Survival the special item is dropItemTurret.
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
