/*
 * Runs one gameplay scene as a state machine: Update dispatches on gameState, checking lives or
 * the time-trial clock while Running, freezing time while Paused, and running the Failed or
 * Success handler once each, guarded by the CalledOnce flags. Start loads high-score tables and
 * settings through PlayerPrefz, shows an intro display on certain story levels and starts those
 * levels Paused until DisplayImageDisplay resumes them. On success, Story records unlock, stars
 * and score under per-level PlayerPrefs keys and animates one star per life, while Survival and
 * TimeTrial insert the score into a ten-entry table and may award bonus brains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public InterstitialAds interAds;


    /// <summary>
    /// Other scripts reach the manager through this static field, which Awake sets.
    /// </summary>
    public static GameManager _instance = null;
    public WaveSpawner waveSpawner;


    public GameObject[] screens;
    public GameObject levelTextGameObject;
    public GameObject timeTrialGameObject;
    public GameObject healthGameObject;

    /// <summary>
    /// Seconds left in TimeTrial; GameRunningState counts it down and ends the run at zero.
    /// </summary>
    public float timeTrialTime;
    /// <summary>
    /// Ends Story and Survival runs at zero or below and, in Story, is the number of stars shown
    /// and saved.
    /// </summary>
    public int lives;
    public int scores;
    public int comboMultiplier;

    public Image[] stars;
    public Sprite[] starSprites;

    public Text levelText;
    public Text timeTrialRemTimeTxt;

    public AudioManager audioManager;
    /// <summary>
    /// Set by the Failed and Success handlers so Update runs each one only once; a scene reload
    /// starts them false again.
    /// </summary>
    public bool gameFailedStateCalledOnce;
    public bool gameSuccessStateCalledOnce;

    public GameState gameState;
    public enum GameState
    {
        Paused,
        Running,
        Failed,
        Success,
        Waiting,
    }

    public Animator levelClearedAnimator;

    public int id;

    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public GameObject zombieDisplay;
    public GameObject boyDisplay;
    public GameObject diggerImageDisplay;
    public GameObject bigZombieDisplay;
    public GameObject teleportZombieDisplay;
    public GameObject girlZombieDisplay;
    public GameObject dogDisplay;

    public bool vibSetting;
    public bool musicSetting;
    public bool soundSetting;

    public Text highScorePanelScoreTXT;
    public Text highScorePanelHighScoreTxt;
    public Text highScorePanelBonusTXT;

    public int lastHighestScores;

    /// <summary>
    /// Ten-slot tables kept in descending order by InsertAndSort; the zero-filled defaults are
    /// saved on first run.
    /// </summary>
    public int[] survivalHighScores = new int[10];
    public int[] timeHighScores = new int[10];


    void Awake () {
        // A second manager destroys itself and returns, so the first one stays in _instance.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
	}

    private void Start()
    {
        // Saving the zero table on first run ensures later reads here and in the high-score menu
        // find the key.
        if (!PlayerPrefs.HasKey("SURVIVAL_HIGHSCORES"))
        {
            PlayerPrefz.SetIntArray("SURVIVAL_HIGHSCORES", survivalHighScores);
        }
        else
        {
            survivalHighScores = PlayerPrefz.GetIntArray("SURVIVAL_HIGHSCORES");
        }


        if (!PlayerPrefs.HasKey("TIMERUSH_HIGHSCORES"))
        {
            PlayerPrefz.SetIntArray("TIMERUSH_HIGHSCORES", timeHighScores);

        }
        else
        {
            timeHighScores = PlayerPrefz.GetIntArray("TIMERUSH_HIGHSCORES");
        }



        // Each setting defaults to true when nothing has been saved.
        vibSetting = PlayerPrefz.GetBool("VIBERATION_SETTING", true);
        musicSetting = PlayerPrefz.GetBool("MUSIC_SETTING", true);
        soundSetting = PlayerPrefz.GetBool("SOUND_SETTING", true);
        audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
        // levelId is zero-based, so id + 1 is the level number shown; levelId 4, for example, is
        // level 5 and shows the digger display.
        id = LevelManager.levelId;



        if (id + 1 == 1 && LevelManager.gameMode == LevelManager.GameModes.Story)
            zombieDisplay.SetActive(true);
        else if (id + 1 == 2 && LevelManager.gameMode == LevelManager.GameModes.Story)
            boyDisplay.SetActive(true);
        else if (id + 1 == 5 && LevelManager.gameMode == LevelManager.GameModes.Story)
            diggerImageDisplay.SetActive(true);
        else if (id + 1 == 8 && LevelManager.gameMode == LevelManager.GameModes.Story)
            teleportZombieDisplay.SetActive(true);
        else if (id + 1 == 10 && LevelManager.gameMode == LevelManager.GameModes.Story)
            bigZombieDisplay.SetActive(true);
        else if (id + 1 == 13 && LevelManager.gameMode == LevelManager.GameModes.Story)
            girlZombieDisplay.SetActive(true);
        else if (id + 1 == 3 && LevelManager.gameMode == LevelManager.GameModes.Story)
            dogDisplay.SetActive(true);



        levelText.text = "Level: " + (LevelManager.levelId + 1).ToString();

        // Levels with an intro display (1, 2, 3, 5, 8, 10 and 13) start Paused, so GamePausedState
        // holds time at zero until the display is dismissed.
        if (LevelManager.gameMode == LevelManager.GameModes.Story)
        {
            if (id + 1 == 1 ||
                id + 1 == 2 ||
                id + 1 == 5 ||
                id + 1 == 8 ||
                id + 1 == 10 ||
                id + 1 == 13 ||
                id + 1 == 3)

                gameState = GameState.Paused;
            else
                gameState = GameState.Running;
        }

        else
            gameState = GameState.Running;



        LevelInitialize();
    }

    /// <summary>
    /// Resets timeScale because Paused set it to 0; the display passed in is hidden and play
    /// starts.
    /// </summary>
    public void DisplayImageDisplay(GameObject display)
    {
        display.SetActive(false);
        gameState = GameState.Running;
        Time.timeScale = 1;
    }

    public void LevelInitialize()
    {
        switch (LevelManager.gameMode)
        {
            case LevelManager.GameModes.Story:
                healthGameObject.SetActive(true);
                timeTrialGameObject.SetActive(false);
                levelTextGameObject.SetActive(true);
                break;
            case LevelManager.GameModes.Survival:
                healthGameObject.SetActive(true);
                timeTrialGameObject.SetActive(false);
                levelTextGameObject.SetActive(false);
                break;
            case LevelManager.GameModes.TimeTrial:
                healthGameObject.SetActive(false);
                timeTrialGameObject.SetActive(true);
                levelTextGameObject.SetActive(false);
                break;
            default:
                break;
        }
        
    }



    // Update is called once per frame
    void Update()
    {
        // Waiting falls to default, so nothing is updated in that state.
        switch (gameState)
        {
            case GameState.Running:
                GameRunningState();
                break;
            case GameState.Paused:
                GamePausedState();
                break;
            case GameState.Failed:
                if (!gameFailedStateCalledOnce) GameFailedState();
                break;
            case GameState.Success:
                if (!gameSuccessStateCalledOnce) GameSuccessState();
                break;
            default:
                break;
        }
        // PauseGame acts only while Running, so Escape cannot pause during an intro, failure or
        // success; screens[0] is the pause screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseGame(0);
        }
    }

    void GameRunningState()
    {
        switch (LevelManager.gameMode)
        {
            case LevelManager.GameModes.Story:
                // In Story, running out of lives fails the level.
                if (lives <= 0)
                {
                    gameState = GameState.Failed;
                }
                break;
            case LevelManager.GameModes.TimeTrial:
                // The guard stops the countdown at zero; the last frame may leave it slightly
                // below zero.
                if (timeTrialTime > 0)
                {
                    timeTrialTime -= Time.deltaTime;
                }
                DisplayRemTime(timeTrialTime);


                if (timeTrialTime <= 0)
                {
                    gameState = GameState.Success;
                }
                break;
            case LevelManager.GameModes.Survival:
                if (lives <= 0)
                {
                    // In Survival, running out of lives counts as Success, since that run ends by
                    // recording its score.
                    gameState = GameState.Success;
                }
                break;
            default:
                break;
        }
    }

    void DisplayRemTime(float remTime)
    {
        // Only whole minutes and seconds are shown, unpadded: 65.7 seconds becomes "1 : 5".
        var ts = TimeSpan.FromSeconds(remTime);
        timeTrialRemTimeTxt.text = string.Format("{0} : {1}", ts.Minutes, ts.Seconds);
    }

    void GamePausedState()
    {
        // Reapplied every frame while Paused, so any other change to timeScale is overridden.
        Time.timeScale = 0;
    }

    void GameSuccessState()
    {
        // Marks the wave spawner completed.
        waveSpawner.state = WaveSpawner.SpawningState.Completed;
        gameSuccessStateCalledOnce = true;
        // timeScale goes back to 1 because StarsDisplay waits with WaitForSeconds, which uses
        // scaled time and would not advance at 0.
        Time.timeScale = 1;
        interAds.ShowInterstitial();

        switch (LevelManager.gameMode)
        {
            case LevelManager.GameModes.Story:
                // screens[2] is the story success screen, screens[3] the high-score panel and
                // screens[1] the failure screen.
                screens[2].SetActive(true);
                GameSuccessEnd();
                StartCoroutine(StarsDisplay());
                break;
            case LevelManager.GameModes.Survival:
            case LevelManager.GameModes.TimeTrial:
                HighScoreSuccess();
                screens[3].SetActive(true);
                break;
            default:
                break;
        }

    }

    private void HighScoreSuccess()
    {
        switch (LevelManager.gameMode)
        {
            case LevelManager.GameModes.Survival:
                InsertAndSort(survivalHighScores, scores);
                PlayerPrefz.SetIntArray("SURVIVAL_HIGHSCORES", survivalHighScores);
                break;
            case LevelManager.GameModes.TimeTrial:
                InsertAndSort(timeHighScores, scores);
                PlayerPrefz.SetIntArray("TIMERUSH_HIGHSCORES", timeHighScores);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Finds the first slot whose score is lower than the new one, copies that slot and those after
    /// it into tempArray, writes the new score there and shifts the copies one place down, so the
    /// last entry falls off. For example [50, 30, 10, 0, ...] with 40 stops at i = 1 and becomes
    /// [50, 40, 30, 10, ...]. A score equal to an entry goes after it, and one above none leaves
    /// the table as it was. The shift runs to tempArray's length of 10, matching the ten-slot
    /// tables.
    /// </summary>
    public void InsertAndSort(int[] scoreArray, int newHighScore)
    {
        int bonusBrains = 0;
        // Captured before insertion so the bonus check compares with the previous best, not the
        // table's new top.
        lastHighestScores = scoreArray[0];
        int[] tempArray = new int[10];

        for (int i = 0; i < scoreArray.Length; i++)
        {
            if (newHighScore > scoreArray[i])
            {
                for (int j = i; j < scoreArray.Length; j++)
                {
                    tempArray[j] = scoreArray[j];
                }
                scoreArray[i] = newHighScore;

                for (int k = i + 1; k < tempArray.Length; k++)
                {
                    scoreArray[k] = tempArray[k - 1];
                }
                break;
            }
        }

        // Beating the previous best adds 1 to 3 bonus brains (integer Random.Range excludes 4) to
        // PLAYER_BRAINS, which starts from brainsGivenAtStart when unset.
        if (scores > lastHighestScores)
        {
            bonusBrains = UnityEngine.Random.Range(1, 4);
            int lastBrains = PlayerPrefs.GetInt("PLAYER_BRAINS", Configurations.Instance.brainsGivenAtStart);
            int newBrainsEarned = lastBrains + bonusBrains;

            PlayerPrefs.SetInt("PLAYER_BRAINS", newBrainsEarned);
        }

        highScorePanelScoreTXT.text = scores.ToString();
        // After insertion slot 0 holds the best score, this run included.
        highScorePanelHighScoreTxt.text = scoreArray[0].ToString();
        highScorePanelBonusTXT.text = "x " + bonusBrains.ToString();

    }


    void GameFailedState()
    {
        // The flag is set first so Update does not enter again; timeScale 0 freezes the scene
        // behind the failure screen.
        gameFailedStateCalledOnce = true;
        Debug.Log("GameEnded");
        Time.timeScale = 0;
        audioManager.PlaySound("GameOver");
        interAds.ShowInterstitial();
        screens[1].SetActive(true);
    }

    /// <summary>
    /// id picks the screen to show; the call does nothing unless the game is Running.
    /// </summary>
    public void PauseGame(int id)
    {
        if (gameState == GameState.Running)
        {
            gameState = GameState.Paused;
            screens[id].SetActive(true);
        }
    }

    /// <summary>
    /// Resumes regardless of the current state and restores timeScale, which the Paused state held
    /// at 0.
    /// </summary>
    public void ResumeGame(int id)
    {
        gameState = GameState.Running;
        Time.timeScale = 1;
        screens[id].SetActive(false);
    }

    public void RetryLevel()
    {
        gameState = GameState.Running;
        Time.timeScale = 1;
        // timeScale is global and survives the reload, so it is reset before the scene restarts
        // with fresh state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void NextLevel()
    {
        // levelId is static and survives the scene load, so the new scene's Start reads the next
        // level.
        LevelManager.levelId = id + 1;

        SceneManager.LoadScene("GamePlayScene");
    }

    public void LoadMenu()
    {
        gameState = GameState.Running;
        Time.timeScale = 1;
        // RetryLevel and NextLevel keep the AudioManager object; only leaving for the menu
        // destroys it.
        Destroy(GameObject.FindGameObjectWithTag("AudioManager"));
        SceneManager.LoadScene("MenuScene");
    }

    void GameSuccessEnd()
    {

        // Unlock keys use the next level's id while stars and scores use the current one:
        // finishing levelId 2 sets LEVEL_3_UNLOCKED and writes LEVEL_2_TOTALSTARS and
        // LEVEL_2_SCORES.
        string name = string.Format("LEVEL_{0}_UNLOCKED", LevelManager.levelId + 1);

        if (!PlayerPrefs.HasKey(name))
        {
            PlayerPrefz.SetBool(string.Format("LEVEL_{0}_UNLOCKED", LevelManager.levelId + 1), true);
        }

        int lastTotalStars = PlayerPrefs.GetInt(string.Format("LEVEL_{0}_TOTALSTARS", LevelManager.levelId), 0);

        // Stars equal remaining lives, and only a higher count than the saved one is written, so
        // the best result is kept.
        if (lives > lastTotalStars)
        {
            PlayerPrefs.SetInt(string.Format("LEVEL_{0}_TOTALSTARS", LevelManager.levelId), lives);

        }

        int lastScoreVal = PlayerPrefs.GetInt(string.Format("LEVEL_{0}_SCORES", LevelManager.levelId), 0);

        if (scores > lastScoreVal)
        {
            PlayerPrefs.SetInt(string.Format("LEVEL_{0}_SCORES", LevelManager.levelId), scores);
        }

    }

    IEnumerator StarsDisplay()
    {
        // Lights one star per remaining life, 0.5 seconds apart after a 1-second delay; lives
        // outside 1 to 3 light none.
        switch (lives)
        {
            case 1:
                yield return new WaitForSeconds(1f);
                stars[0].sprite = starSprites[1];
                audioManager.PlaySound("Star1");
                break;
            case 2:
                yield return new WaitForSeconds(1f);
                stars[0].sprite = starSprites[1];
                audioManager.PlaySound("Star1");

                yield return new WaitForSeconds(0.5f);
                stars[1].sprite = starSprites[1];
                audioManager.PlaySound("Star2");
                break;
            case 3:
                yield return new WaitForSeconds(1f);
                stars[0].sprite = starSprites[1];
                audioManager.PlaySound("Star1");

                yield return new WaitForSeconds(0.5f);
                stars[1].sprite = starSprites[1];
                audioManager.PlaySound("Star2");

                yield return new WaitForSeconds(0.5f);
                stars[2].sprite = starSprites[1];
                audioManager.PlaySound("Star3");
                break;
        }
    }

    public void ClickSound()
    {
        audioManager.PlaySound("Click");
    }

    public void BoosterPlaySound(string sound)
    {
        audioManager.PlaySound(sound);
    }
}
