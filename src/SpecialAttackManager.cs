/*
 * Spends the player's stock of three special attacks: food that confuses every enemy for three
 * seconds, a bomb that kills nearby enemies and all dogs, and a lightning effect shown for three
 * seconds. Start loads each stock from PlayerPrefs, indexed into
 * Configurations.Instance.specialPowerups as 0 food, 1 bomb and 2 lightning, and greys out empty
 * buttons. Each attack method checks its count and applies the effect. It then decrements and
 * saves the count, bumps and saves a usage counter, and disables its button at zero. Coroutines
 * undo the visible or confusion effect after a fixed delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialAttackManager : MonoBehaviour {

    public GameObject thunderAttack;
    public Button thunderAttackButton;

    public GameObject explosion;
    public Button explosionAttackButton;

    public Button foodAttackButton;

    public TouchManager touchManager;

    // Use this for initialization
    private void Start() {
        // The key is the powerup's name plus "_AMOUNT", so a name N reads "N_AMOUNT". The config's
        // alreadyGiven is the starting stock when nothing is saved yet. The same key is written
        // back after every use, so renaming a config entry loses the saved count.
        foodAttackAmount = PlayerPrefs.GetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[0].name), Configurations.Instance.specialPowerups[0].alreadyGiven);
        explosionAttackAmount = PlayerPrefs.GetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[1].name), Configurations.Instance.specialPowerups[1].alreadyGiven);
        thunderAttackAmount = PlayerPrefs.GetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[2].name), Configurations.Instance.specialPowerups[2].alreadyGiven);

        // This class only ever disables these buttons and never re-enables them, so a count raised
        // elsewhere also needs its button made interactable again.
        if (foodAttackAmount <= 0) {
            foodAttackButton.interactable = false;
        }
        if (explosionAttackAmount <= 0) {
            explosionAttackButton.interactable = false;
        }
        if (thunderAttackAmount <= 0) {
            thunderAttackButton.interactable = false;
        }

        thunderAttackAmountTxt.text = thunderAttackAmount.ToString();
        explosionAttackAmountTxt.text = explosionAttackAmount.ToString();
        foodAttackAmountTxt.text = foodAttackAmount.ToString();
    }

    // Update is called once per frame
    private void Update() {

    }

    /// <summary>
    /// The lightning stock mirrors the "_AMOUNT" key of specialPowerups[2] and is the number shown
    /// in thunderAttackAmountTxt.
    /// </summary>
    public int thunderAttackAmount;
    public Text thunderAttackAmountTxt;

    public void StartElectricAttack() {
        // The combo resets on every press, even when the stock is empty and nothing else happens.
        GameManager._instance.comboMultiplier = 0;


        if (thunderAttackAmount > 0) {
            GameManager._instance.BoosterPlaySound("Electric");
            // ElectricAttackStop restores the effect object and the hidden button after 3 seconds;
            // hiding the button blocks repeat presses during that window.
            if (thunderAttack.activeSelf == false) {
                thunderAttack.SetActive(true);
                thunderAttackButton.gameObject.SetActive(false);
                StartCoroutine(ElectricAttackStop());
            }

            thunderAttackAmount--;

            // Index 5 is passed on every use, and the usage counter is written under ELECTRIC_USED
            // each time.
            AchievementManager._instance.AchievementUnlocked(5);
            AchievementManager._instance.electricUsed++;
            PlayerPrefs.SetInt("ELECTRIC_USED", AchievementManager._instance.electricUsed);
            AchievementManager._instance.PowerUsed();
            thunderAttackAmountTxt.text = thunderAttackAmount.ToString();
            PlayerPrefs.SetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[2].name), thunderAttackAmount);

            if (thunderAttackAmount <= 0) {
                thunderAttackButton.interactable = false;
            }
        }
    }
    /// <summary>
    /// This coroutine starts only when the effect was inactive, so just one lightning timer runs at
    /// a time.
    /// </summary>
    private IEnumerator ElectricAttackStop() {
        yield return new WaitForSeconds(3f);
        thunderAttack.SetActive(false);
        thunderAttackButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// The bomb stock is stored under the "_AMOUNT" key of specialPowerups[1].
    /// </summary>
    public int explosionAttackAmount;
    public Text explosionAttackAmountTxt;

    public void ExplosionAttack() {
        GameManager._instance.comboMultiplier = 0;

        if (explosionAttackAmount > 0) {
            GameManager._instance.BoosterPlaySound("Bomb");
            if (explosion.activeSelf == false) {
                explosion.SetActive(true);
                // The bomb button is hidden only for the 1-second ExplosionStop window.
                explosionAttackButton.gameObject.SetActive(false);
            }

            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            GameObject[] bigZombies = GameObject.FindGameObjectsWithTag("BigZombie");
            GameObject[] dogs = GameObject.FindGameObjectsWithTag("Dog");

            foreach (GameObject enemy in enemies) {
                // Only enemies whose 2D distance to the explosion object is under 5 units die. One
                // at (3, 4) from it is exactly 5 away and survives. Vector2.Distance ignores the z
                // axis.
                if (Vector2.Distance(enemy.transform.position, explosion.transform.position) < 5) {
                    // smashed is set before the Death trigger, and the Destroy is delayed by 1
                    // second, which leaves time for the death animation to play.
                    enemy.GetComponent<Enemy>().smashed = true;
                    enemy.GetComponent<Enemy>().animator.SetTrigger("Death");
                    // The score text is rewritten after each kill so it shows the running total.
                    GameManager._instance.scores = GameManager._instance.scores + enemy.GetComponent<Enemy>().scoresGiveOnKill;
                    TouchManager._instance.scoreText.text = "Score: " + GameManager._instance.scores.ToString();
                    Destroy(enemy.gameObject, 1f);
                }
            }

            foreach (GameObject bigZombie in bigZombies) {
                if (Vector2.Distance(bigZombie.transform.position, explosion.transform.position) < 5) {
                    bigZombie.GetComponent<BigZombie>().smashed = true;
                    bigZombie.GetComponent<BigZombie>().animator.SetTrigger("Death");
                    GameManager._instance.scores = GameManager._instance.scores + bigZombie.GetComponent<BigZombie>().scoresGiveOnKill;
                    TouchManager._instance.scoreText.text = "Score: " + GameManager._instance.scores.ToString();
                    Destroy(bigZombie.gameObject, 1f);
                }
            }

            // Dogs get no distance check, so every dog in the scene dies.
            foreach (GameObject dog in dogs) {
                dog.GetComponent<Dog>().smashed = true;
                dog.GetComponent<Dog>().animator.SetTrigger("Death");
                GameManager._instance.scores = GameManager._instance.scores + dog.GetComponent<Dog>().scoresGiveOnKill;
                TouchManager._instance.scoreText.text = "Score: " + GameManager._instance.scores.ToString();
                Destroy(dog.gameObject, 1f);
            }

            StartCoroutine(ExplosionStop());

            explosionAttackAmount--;

            AchievementManager._instance.AchievementUnlocked(7);
            AchievementManager._instance.bombUsed++;
            PlayerPrefs.SetInt("BOMBS_USED", AchievementManager._instance.bombUsed);
            AchievementManager._instance.PowerUsed();
            explosionAttackAmountTxt.text = explosionAttackAmount.ToString();
            PlayerPrefs.SetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[1].name), explosionAttackAmount);

            if (explosionAttackAmount <= 0) {
                explosionAttackButton.interactable = false;
            }
        }

    }
    private IEnumerator ExplosionStop() {
        yield return new WaitForSeconds(1f);
        explosion.SetActive(false);
        explosionAttackButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// The food stock is stored under the "_AMOUNT" key of specialPowerups[0].
    /// </summary>
    public int foodAttackAmount;
    public Text foodAttackAmountTxt;

    public void FoodAttack() {
        GameManager._instance.comboMultiplier = 0;

        if (foodAttackAmount > 0) {
            GameManager._instance.BoosterPlaySound("Meat");
            // Only objects present at this moment are confused; ones spawned during the next 3
            // seconds are not set here.
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            GameObject[] bigZombies = GameObject.FindGameObjectsWithTag("BigZombie");
            GameObject[] dogs = GameObject.FindGameObjectsWithTag("Dog");

            foreach (GameObject enemy in enemies) {
                enemy.GetComponent<Enemy>().foodAvailable = true;
                enemy.GetComponent<Enemy>().animator.SetTrigger("Confused");
            }

            foreach (GameObject bigZombie in bigZombies) {
                bigZombie.GetComponent<BigZombie>().foodAvailable = true;
                bigZombie.GetComponent<BigZombie>().animator.SetTrigger("Confused");
            }

            foreach (GameObject dog in dogs) {
                dog.GetComponent<Dog>().foodAvailable = true;
                dog.GetComponent<Dog>().animator.SetTrigger("Confused");
            }

            // A new use restarts the timer, so the effect lasts three seconds from the last use.
            StopCoroutine("FoodAttackStop");
            StartCoroutine("FoodAttackStop");

            foodAttackAmount--;

            AchievementManager._instance.AchievementUnlocked(3);
            AchievementManager._instance.meatUsed++;
            PlayerPrefs.SetInt("MEAT_USED", AchievementManager._instance.meatUsed);
            AchievementManager._instance.PowerUsed();
            foodAttackAmountTxt.text = foodAttackAmount.ToString();
            PlayerPrefs.SetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[0].name), foodAttackAmount);

            if (foodAttackAmount <= 0) {
                foodAttackButton.interactable = false;
            }

        }
    }
    private IEnumerator FoodAttackStop() {
        yield return new WaitForSeconds(3f);

        // Objects are looked up again after the wait, so ones destroyed in the meantime are
        // skipped and ones spawned in the meantime also get the NotConfused trigger.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        GameObject[] bigZombies = GameObject.FindGameObjectsWithTag("BigZombie");
        GameObject[] dogs = GameObject.FindGameObjectsWithTag("Dog");

        foreach (GameObject enemy in enemies) {
            enemy.GetComponent<Enemy>().foodAvailable = false;
            enemy.GetComponent<Enemy>().animator.SetTrigger("NotConfused");
        }

        foreach (GameObject bigZombie in bigZombies) {
            bigZombie.GetComponent<BigZombie>().foodAvailable = false;
            bigZombie.GetComponent<BigZombie>().animator.SetTrigger("NotConfused");
        }

        foreach (GameObject dog in dogs) {
            dog.GetComponent<Dog>().foodAvailable = false;
            dog.GetComponent<Dog>().animator.SetTrigger("NotConfused");
        }
    }
}
