/*
 * Handles taps during a running game. Each mouse-down does a point raycast at the cursor. Hitting
 * an Enemy or Dog kills it: its collider is disabled, a sound and death animation play, a drop or
 * baby is spawned, and the object is destroyed a second later. The kill also raises the shared
 * combo multiplier, adds kill score plus combo to GameManager's score, and bumps achievement
 * counters saved to PlayerPrefs. Hitting a Boy resets the combo and, once only, fails the game
 * after a short delay. Any other hit, or a miss, resets the combo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TouchManager : MonoBehaviour
{

    #region Instance Creation
    /// <summary>
    /// Variable for Making this script an Instance
    /// </summary>
    public static TouchManager _instance = null;

    /// <summary>
    /// Returns the instance of the Script
    /// </summary>
    public static TouchManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// This function is called when the script is started
    /// </summary>
    void Awake()
    {
        //Create this Script as an Instance and if its already there then delete the older one
        if (_instance != null && _instance != this)
        {
            // A second copy removes its own GameObject. The return keeps it from taking over
            // _instance.
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
    }
    #endregion

    /// <summary>
    /// Stops repeated Boy taps from starting more fail coroutines. This class never clears it.
    /// </summary>
    public bool boyDeathFailCalledOnce;
    public Text scoreText;
    public GameObject combo;
    public Text comboAmountTxt;

    #region Unity Functions
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
      // Fires once per press, so holding the button does not repeat kills.
      if( Input.GetMouseButtonDown(0))
        {
            if (GameManager._instance.gameState == GameManager.GameState.Running)
            {
                // A zero direction turns the ray into a point test at the cursor's world position.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit)
                {
                    if (hit.collider.tag == "Enemy")
                    {
                        // The popup is switched off first, so it is re-enabled at the new kill
                        // position below.
                        combo.gameObject.SetActive(false);

                        // Disabling the collider stops further taps from hitting the same body
                        // during the one-second delay before it is destroyed.
                        hit.collider.enabled = false;
                        hit.collider.GetComponent<Enemy>().PlaySound(hit.collider.GetComponent<Enemy>().zombieSmashSound);
                        hit.collider.GetComponent<Enemy>().animator.SetTrigger("Death");
                        hit.collider.GetComponent<Enemy>().smashed = true;

                        // Women zombies spawn a baby instead of a drop item.
                        if (hit.collider.GetComponent<Enemy>().zombie == Enemy.ZombieType.WomenZombie)
                        {
                           hit.collider.GetComponent<Enemy>().BabySpawn();
                        }
                        else
                        {
                            hit.collider.GetComponent<Enemy>().SpawnDropItem();
                        }

                        // The one-second delay gives the Death animation time to play.
                        Destroy(hit.collider.gameObject, 1.0f);

                        // The multiplier rises before scoring, so the first kill after a reset
                        // already adds 1.
                        GameManager._instance.comboMultiplier = GameManager._instance.comboMultiplier + 1;
                       
                        combo.transform.position = hit.collider.transform.position;
                        comboAmountTxt.text = GameManager._instance.comboMultiplier.ToString();
                        combo.gameObject.SetActive(true);

                        // Example: scoresGiveOnKill 10 and a multiplier that was 2 and is now 3
                        // gives score += 13.
                        GameManager._instance.scores = GameManager._instance.scores + hit.collider.GetComponent<Enemy>().scoresGiveOnKill + GameManager._instance.comboMultiplier;
                        scoreText.text = "Score: " + GameManager._instance.scores.ToString();

                        AchievementManager._instance.AchievementUnlocked(0);


                        // Per-type kill counters are saved right away, so they survive even if the
                        // session ends mid-run.
                        if (hit.collider.GetComponent<Enemy>().zombie == Enemy.ZombieType.Digger)
                        {
                            AchievementManager._instance.diggerZombiesKilled++;
                            PlayerPrefs.SetInt("DIGGER_ZOMBIES_KILLED", AchievementManager._instance.diggerZombiesKilled);

                        }

                        else if (hit.collider.GetComponent<Enemy>().zombie == Enemy.ZombieType.Teleporter)
                        {
                            AchievementManager._instance.tpZombiesKilled++;
                            PlayerPrefs.SetInt("TP_ZOMBIES_KILLED", AchievementManager._instance.tpZombiesKilled);

                        }

                        else if (hit.collider.GetComponent<Enemy>().zombie == Enemy.ZombieType.Normal)
                        {
                            AchievementManager._instance.zombiesPurpleKilled++;
                            PlayerPrefs.SetInt("ZOMBIES_KILLED_PURPLE", AchievementManager._instance.zombiesPurpleKilled);

                        }

                        else if (hit.collider.GetComponent<Enemy>().zombie == Enemy.ZombieType.WomenZombie)
                        {
                            AchievementManager._instance.womenKilled++;
                            PlayerPrefs.SetInt("GIRL_ZOMBIES_KILLED", AchievementManager._instance.womenKilled);

                        }

                        else if (hit.collider.GetComponent<Enemy>().zombie == Enemy.ZombieType.Baby)
                        {
                            AchievementManager._instance.babyKilled++;
                            PlayerPrefs.SetInt("BABY_ZOMBIES_KILLED", AchievementManager._instance.babyKilled);

                        }


                        // Runs after the per-type counter update, on every Enemy kill.
                        AchievementManager._instance.ZombiesKilled();
                    }

                    else if (hit.collider.tag == "Dog")
                    {
                        // Same kill flow as an Enemy, with no baby branch and a single dog
                        // counter.
                        combo.gameObject.SetActive(false);

                        hit.collider.enabled = false;
                        hit.collider.GetComponent<Dog>().PlaySound(hit.collider.GetComponent<Dog>().zombieSmashSound);
                        hit.collider.GetComponent<Dog>().animator.SetTrigger("Death");
                        hit.collider.GetComponent<Dog>().smashed = true;

                        hit.collider.GetComponent<Dog>().SpawnDropItem();

                        Destroy(hit.collider.gameObject, 1.0f);

                        GameManager._instance.comboMultiplier = GameManager._instance.comboMultiplier + 1;

                        combo.transform.position = hit.collider.transform.position;
                        comboAmountTxt.text = GameManager._instance.comboMultiplier.ToString();
                        combo.gameObject.SetActive(true);

                        GameManager._instance.scores = GameManager._instance.scores + hit.collider.GetComponent<Dog>().scoresGiveOnKill + GameManager._instance.comboMultiplier;
                        scoreText.text = "Score: " + GameManager._instance.scores.ToString();

                        AchievementManager._instance.AchievementUnlocked(0);

                        AchievementManager._instance.dogZombiesKilled++;
                        PlayerPrefs.SetInt("DOG_ZOMBIES_KILLED", AchievementManager._instance.dogZombiesKilled);

                        AchievementManager._instance.ZombiesKilled();
                    }

                    else if (hit.collider.tag == "Boy")
                    {
                        // Vibration happens only when the player's setting allows it.
                        if(GameManager._instance.vibSetting)
                        {
                            Handheld.Vibrate();
                        }

                        hit.collider.GetComponent<Boy>().animator.SetTrigger("Death");
                        hit.collider.GetComponent<Boy>().smashed = true;

                        hit.collider.GetComponent<Boy>().PlaySound("BoyHit");

                        // Only the first Boy hit starts the fail sequence.
                        if(!boyDeathFailCalledOnce)
                        {
                            StartCoroutine("BoyDeathFailedFunction");
                        }

                        // Hitting a Boy also breaks the combo.
                        GameManager._instance.comboMultiplier = 0;
                    }


                    else
                    {
                        // Any other collider breaks the combo.
                        GameManager._instance.comboMultiplier = 0;
                        Debug.Log("Hit Something else");
                    }

                }

                else
                {
                    // A tap on empty space also breaks the combo.
                    GameManager._instance.comboMultiplier = 0;
                }
            }
        }
    }
    #endregion

    #region System Initiated Functions
    IEnumerator BoyDeathFailedFunction()
    {
        // The flag is set before the wait, so taps during the half second can't start a second
        // coroutine.
        boyDeathFailCalledOnce = true;
        yield return new WaitForSeconds(0.5f);

        // The half-second delay lets the Boy's death play before the state turns to Failed.
        GameManager._instance.gameState = GameManager.GameState.Failed;
    }
    #endregion
}
