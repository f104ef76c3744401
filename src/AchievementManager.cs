/*
 * Keeps the player's lifetime kill and power-up counters and checks them against thresholds in
 * Configurations.Instance.achievements. Start loads every counter from PlayerPrefs. Callers then
 * raise a counter, save it themselves, and call ZombiesKilled or PowerUsed, which pass the index
 * of each met threshold to AchievementUnlocked. AchievementUnlocked uses a per-index
 * "ACHIEVEMENT_{id}" key so that each achievement is announced once. It fills the panel from that
 * achievements entry and hides it three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : MonoBehaviour
{
    #region Achievement Variables
    /// <summary>
    /// Each counter mirrors a PlayerPrefs key read in Start; womenKilled reads
    /// "GIRL_ZOMBIES_KILLED". Only the starting values are set here, and the shown callers do the
    /// increments and saves.
    /// </summary>
    public int zombiesPurpleKilled;
    public int diggerZombiesKilled;
    public int tpZombiesKilled;
    public int dogZombiesKilled;
    public int babyKilled;
    public int bigZombiesKilled;
    public int womenKilled;

    public int bombUsed;
    public int meatUsed;
    public int electricUsed;
    #endregion

    public GameObject achievementUnlockPanel;
    public Text achievementTitle;
    public Text achievementDescription;

    public static AchievementManager _instance = null;

    public static AchievementManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // A second manager destroys its whole GameObject and the first one stays. There is no
        // DontDestroyOnLoad call here, unlike AudioManager.
        if(_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        zombiesPurpleKilled = PlayerPrefs.GetInt("ZOMBIES_KILLED_PURPLE", 0);
        diggerZombiesKilled = PlayerPrefs.GetInt("DIGGER_ZOMBIES_KILLED", 0);
        tpZombiesKilled = PlayerPrefs.GetInt("TP_ZOMBIES_KILLED", 0);
        dogZombiesKilled = PlayerPrefs.GetInt("DOG_ZOMBIES_KILLED", 0);
        womenKilled = PlayerPrefs.GetInt("GIRL_ZOMBIES_KILLED", 0);
        babyKilled = PlayerPrefs.GetInt("BABY_ZOMBIES_KILLED", 0);
        bigZombiesKilled = PlayerPrefs.GetInt("BIG_ZOMBIES_KILLED", 0);

        bombUsed = PlayerPrefs.GetInt("BOMBS_USED", 0);
        meatUsed = PlayerPrefs.GetInt("MEAT_USED", 0);
        electricUsed = PlayerPrefs.GetInt("ELECTRIC_USED", 0);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each kill type has two thresholds at fixed indices (1–2 and 10–21). Every met threshold is
    /// reported on each call, and AchievementUnlocked skips any already stored, so repeat calls are
    /// harmless. If several cross at once, the panel text ends on the last one.
    /// </summary>
    public void ZombiesKilled()
    {
        //InfectZombie
        #region Infection Zombies Killed Commands
        if (zombiesPurpleKilled >= Configurations.Instance.achievements[1].requiredAmount)
        {
            AchievementUnlocked(1);
        }
        if (zombiesPurpleKilled >= Configurations.Instance.achievements[2].requiredAmount)
        {
            AchievementUnlocked(2);
        }
        #endregion

        //DiggerZombie
        #region Digger Zombies Killed Commands
        if (diggerZombiesKilled >= Configurations.Instance.achievements[10].requiredAmount)
        {
            AchievementUnlocked(10);
        }
        if (diggerZombiesKilled >= Configurations.Instance.achievements[11].requiredAmount)
        {
            AchievementUnlocked(11);
        }
        #endregion

        //TPZombie
        #region TP Zombies Killed Commands
        if (tpZombiesKilled >= Configurations.Instance.achievements[12].requiredAmount)
        {
            AchievementUnlocked(12);
        }
        if (tpZombiesKilled >= Configurations.Instance.achievements[13].requiredAmount)
        {
            AchievementUnlocked(13);
        }
        #endregion

        //DogZombies
        #region Dog Zombies Killed Commands
        if (dogZombiesKilled >= Configurations.Instance.achievements[14].requiredAmount)
        {
            AchievementUnlocked(14);
        }
        if (dogZombiesKilled >= Configurations.Instance.achievements[15].requiredAmount)
        {
            AchievementUnlocked(15);
        }
        #endregion

        //WomenZombie
        #region Women Zombies Killed Commands
        if (womenKilled >= Configurations.Instance.achievements[16].requiredAmount)
        {
            AchievementUnlocked(16);
        }
        if (womenKilled >= Configurations.Instance.achievements[17].requiredAmount)
        {
            AchievementUnlocked(17);
        }
        #endregion

        //BabyZombies
        #region Baby Zombies Killed Commands
        if (babyKilled >= Configurations.Instance.achievements[18].requiredAmount)
        {
            AchievementUnlocked(18);
        }
        if (babyKilled >= Configurations.Instance.achievements[19].requiredAmount)
        {
            AchievementUnlocked(19);
        }
        #endregion

        //BigZombies
        #region Big Zombies Killed Commands
        if (bigZombiesKilled >= Configurations.Instance.achievements[20].requiredAmount)
        {
            AchievementUnlocked(20);
        }
        if (bigZombiesKilled >= Configurations.Instance.achievements[21].requiredAmount)
        {
            AchievementUnlocked(21);
        }
        #endregion
    }

    public void PowerUsed()
    {
        #region Powerups Achievements Commands
        // These use equality, so an achievement fires only on the call where the count equals the
        // requirement. With a requirement of 10, a count of 10 unlocks it and a count of 11 does
        // not.
        if (bombUsed == Configurations.Instance.achievements[8].requiredAmount)
        {
            AchievementUnlocked(8);
        }

        if (electricUsed == Configurations.Instance.achievements[6].requiredAmount)
        {
            AchievementUnlocked(6);
        }

        if (meatUsed == Configurations.Instance.achievements[4].requiredAmount)
        {
            AchievementUnlocked(4);
        }
        #endregion
    }

    public void AchievementUnlocked(int id)
    {
        // The key is per index; id 9 gives "ACHIEVEMENT_9". The HasKey test on this string is the
        // only thing that stops a second announcement.
        string achieveCheckerString = string.Format("ACHIEVEMENT_{0}", id);
        if (!PlayerPrefs.HasKey(achieveCheckerString))
        {
            PlayerPrefz.SetBool(string.Format("ACHIEVEMENT_{0}", id), true);
            achievementTitle.text = Configurations.Instance.achievements[id].title;
            achievementDescription.text = Configurations.Instance.achievements[id].description;
            achievementUnlockPanel.SetActive(true);

            // Every unlock starts its own coroutine. If a second unlock comes one second after the
            // first, the earlier coroutine hides the panel after only two more seconds.
            StartCoroutine(DisableAchivementUnlockedPanel());
        }
    }

    public IEnumerator DisableAchivementUnlockedPanel()
    {
        yield return new WaitForSeconds(3.0f);
        achievementUnlockPanel.SetActive(false);
    }
}
