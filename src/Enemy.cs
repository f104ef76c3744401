/*
 * Drives one zombie: each frame it walks along its local down axis, at a third of its base speed
 * while foodAvailable is set, and a trigger tagged Thunder stops it, adds its score and destroys
 * it a second later. Start picks a smash sound and, by ZombieType, schedules repeating digs or
 * teleports that switch the collider off during an animation and back on from a coroutine. Sounds
 * play through a pool of ten AudioSources built in Awake, looked up by name in
 * AudioManager._instance.sounds. SpawnDropItem and BabySpawn are public and are not called from
 * within this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour {

    public ZombieType zombie;
    public enum ZombieType { Normal, Digger, Teleporter,WomenZombie,Baby}
    public BoxCollider2D zomBieCollider;

    public float moveSpeed;
    public float speed;

    public Animator animator;
    public bool smashed;
    public int scoresGiveOnKill;

    public bool foodAvailable;

    public string zombieSmashSound;
    public UnityEngine.Audio.AudioMixer audioMixer;

    public GameObject dropItemBrain;
    public GameObject dropItemTime;
    public GameObject dropItemLife;
    public GameObject dropItemTurret;

    /// <summary>
    /// X positions a Teleporter can jump to; SelectTeleportPoint reads only indices 0 to 2, so at
    /// least three entries are needed.
    /// </summary>
    public float[] teleportPoints;
    public float selectedTPPoint;

    public GameObject babyPrefab;


    /// <summary>
    /// Fixed pool: at most ten sounds overlap, and a sound requested while all ten are playing is
    /// dropped.
    /// </summary>
    private AudioSource[] audioSources = new AudioSource[10];


    private void Awake()
    {
        for (int i = 0; i < audioSources.Length; i++)
        {
            audioSources[i] = gameObject.AddComponent<AudioSource>();
            // FindMatchingGroups returns an array and [0] takes the first "Sfx" match, so
            // audioMixer must be assigned and contain such a group before Awake runs.
            audioSources[i].outputAudioMixerGroup = (audioMixer.FindMatchingGroups("Sfx"))[0];
            audioSources[i].playOnAwake = false;
        }
    }

    public void PlaySound(string name)
    {
        // Array.Find yields null when no sound has this name, and s.clip is then read as soon as a
        // free source is found.
        Sound s = System.Array.Find(AudioManager._instance.sounds, sound => sound.name == name);
        
        for (int i = 0; i < audioSources.Length; i++)
        {
            if (!audioSources[i].isPlaying)
            {
                audioSources[i].clip = s.clip;
                audioSources[i].volume = 0.1f;
                // On an inactive object the clip is still assigned but not played; the break still
                // happens, so that slot stays free.
                if (gameObject.activeSelf)
                {
                    audioSources[i].Play();
                }
                break;
            }
        }
    }
    // Use this for initialization
    void Start() {
        zomBieCollider = gameObject.GetComponent<BoxCollider2D>();

        // Integer Random.Range excludes its maximum, so this yields 0, 1 or 2 and the default
        // branch is never taken.
        switch (Random.Range(0, 3))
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
            default:
                break;
        }

        // speed is the working value Update recalculates; moveSpeed stays the base.
        speed = moveSpeed;
        Invoke("ZombieStartSound", Random.Range(2.5f, 7f));

        if (zombie == ZombieType.Digger)
        {
            // Values 0 to 5; only 0 skips digging, so about five in six Digger zombies dig, first
            // after 1 to 4 seconds and then every 3 or 4 seconds, both chosen once.
            int whetherDig = Random.Range(0, 6);
            if (whetherDig > 0)
            {
                InvokeRepeating("ZombieDig", Random.Range(1, 5), Random.Range(3, 5));
            }
        }


        if (zombie == ZombieType.Teleporter)
        {
            // Teleporters first jump after 5 to 7 seconds, then repeat every 3 or 4 seconds.
            InvokeRepeating("TeleportZombie", Random.Range(5, 8), Random.Range(3, 5));
        }
    }

    void SelectTeleportPoint()
    {
        // Rerolls until the chosen x differs exactly from the current x, so the zombie always
        // lands somewhere new.
        selectedTPPoint = teleportPoints[Random.Range(0, 3)];

        if (selectedTPPoint == transform.position.x)
        {
            while (selectedTPPoint == transform.position.x)
            {
                selectedTPPoint = teleportPoints[Random.Range(0, 3)];
            }
        }
    }

    private void TeleportZombie()
    {
        // The InvokeRepeating keeps firing after a smash; this return stops each call from acting.
        if (smashed) return;
        // The collider stays off for the 0.3 seconds TeleportStop waits, so the zombie cannot be
        // hit mid-jump.
        zomBieCollider.enabled = false;
        SelectTeleportPoint();
        animator.SetTrigger("Teleport");
        PlaySound("Teleport");
        StartCoroutine(TeleportStop());
    }

    IEnumerator TeleportStop()
    {
        yield return new WaitForSeconds(0.3f);
        // Only x changes; y is kept so the zombie's progress down the screen is preserved.
        transform.position = new Vector2(selectedTPPoint, transform.position.y);
        animator.SetTrigger("NotTeleport");

        zomBieCollider.enabled = true;
    }

    // Update is called once per frame
    void Update() {
        if (!smashed)
        {
            transform.Translate((-Vector3.up) * speed * Time.deltaTime);
        }


        // The speed set here is used by the Translate on the next frame; for example moveSpeed 3
        // gives speed 1 and an animator Speed of 0.5.
        if (foodAvailable)
        {
            speed = moveSpeed / 3;
            animator.SetFloat("Speed", 0.5f);
        }
        else if (!foodAvailable)
        {
            speed = moveSpeed;
            animator.SetFloat("Speed", 1);
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Thunder")
        {
            // Disabling the collider first keeps a second Thunder overlap from scoring the same
            // zombie again.
            GetComponent<BoxCollider2D>().enabled = false;
            PlaySound("Spark");
            smashed = true;
            animator.SetTrigger("Electrecuted");
            GameManager._instance.scores = GameManager._instance.scores + scoresGiveOnKill;
            TouchManager._instance.scoreText.text = "Score: " + GameManager._instance.scores.ToString();
            // The one-second delay leaves time for the Electrecuted animation before the object is
            // removed.
            Destroy(gameObject, 1f);
        }

    }



    public void ZombieDig()
    {
        // The collider is off for the 1.5 seconds ZombieUnDig waits, while the zombie is
        // underground.
        zomBieCollider.enabled = false;
        animator.SetTrigger("Grounded");
        PlaySound("Digger");

        StartCoroutine(ZombieUnDig());
    }

    public IEnumerator ZombieUnDig()
    {
        yield return new WaitForSeconds(1.5f);
        animator.SetTrigger("NotGrounded");
        PlaySound("Digger");
        zomBieCollider.enabled = true;
    }


    public void ZombieStartSound()
    {
        PlaySound("ZombieStart");
    }

    public void SpawnDropItem()
    {
        // Random.Range(0, 100) gives 0 to 99, so only 96 to 99 pass: a 4 in 100 chance of any
        // drop.
        bool spawnStatus = Random.Range(0, 100) > 95;

        if (spawnStatus)
        {
            if (LevelManager.gameMode == LevelManager.GameModes.TimeTrial)
            {
                // 51 to 99 pass, so the time item drops 49 times in 100 and the brain 51 times.
                bool itemToSpawn = Random.Range(0, 100) >50;

                if (itemToSpawn)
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
                bool itemToSpawn = Random.Range(0, 100) > 50;

                if (itemToSpawn)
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
                bool itemToSpawn = Random.Range(0, 100) > 50;

                if (itemToSpawn)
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

    public void BabySpawn()
    {
        Debug.Log("Baby spawned");

        GameObject b = Instantiate(babyPrefab, transform.position, Quaternion.identity);
        // Forced active so the baby appears even if the prefab was saved inactive.
        b.SetActive(true);
        PlaySound("BabyBorn");
    }
}
