/*
 * Fills the level grid from saved prefs and records the chosen level and mode in static fields,
 * which stay set when GamePlayScene is loaded. LevelItem clicks reach it through Instance.
 * Survival and Time Trial open only once the saved unlock flags of level ids 5 and 10 are set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public static int levelId;
    public static LevelManager Instance;
    public enum GameModes
    {
        Story,
        Survival,
        TimeTrial
    }

    public static GameModes gameMode;

    public LevelItem[] levelItems;
    public UIManager uiManager;

    public GameObject gameModeInfoPanel;
    public UnityEngine.UI.Text gameModeInfoText;

    private void Awake()
    {
        // Set in Awake so it is ready before any LevelItem click calls LevelSelection.
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Child order in the hierarchy decides each item's id, so reordering the children
        // renumbers the levels and the saved keys they read.
        levelItems = GetComponentsInChildren<LevelItem>();
        // Level 0 is always unlocked; missing score and star keys read as 0, so unplayed levels
        // show no stars.
        levelItems[0].OnSetLevelData(0, PlayerPrefs.GetInt(string.Format("LEVEL_{0}_SCORES", 0)), PlayerPrefs.GetInt(string.Format("LEVEL_{0}_TOTALSTARS", 0)), true);
        for (int i = 1; i < levelItems.Length; i++)
        {
            levelItems[i].OnSetLevelData(i, PlayerPrefs.GetInt(string.Format("LEVEL_{0}_SCORES", i)), PlayerPrefs.GetInt(string.Format("LEVEL_{0}_TOTALSTARS", i)), PlayerPrefz.GetBool(string.Format("LEVEL_{0}_UNLOCKED", i)));
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetStoryMode()
    {
        gameMode = GameModes.Story;
    }

    public void SetSurvivalMode(int id)
    {
        // Checks the flag for level id 5, which is the item labelled "6".
        bool survivalModeUnlocked = PlayerPrefz.GetBool(string.Format("LEVEL_{0}_UNLOCKED", 5), false);
        if (survivalModeUnlocked)
        {
            gameMode = GameModes.Survival;

            // -1 matches no LevelItem id, since ids start at 0.
            levelId = -1;
            // Shows only screens[id] and hides every other screen.
            for (int i = 0; i < uiManager.screens.Length; i++)
            {
                if (i == id)
                {
                    uiManager.screens[i].SetActive(true);
                }
                else
                {
                    uiManager.screens[i].SetActive(false);
                }
            }
        }
        else
        {
            // When locked, the info panel explains the requirement and the mode is left unchanged.
            gameModeInfoText.text = "You need to clear level " + 5 + " in story mode to unlock this mode";
            gameModeInfoPanel.SetActive(true);
        }
    }

    public void SetTimeTrialMode(int id)
    {
        // Same flow as SetSurvivalMode, keyed on level id 10.
        bool TimeTrialModeUnlocked = PlayerPrefz.GetBool(string.Format("LEVEL_{0}_UNLOCKED", 10), false);
        if (TimeTrialModeUnlocked)
        {
            gameMode = GameModes.TimeTrial;

            levelId = -1;
            for (int i = 0; i < uiManager.screens.Length; i++)
            {
                if (i == id)
                {
                    uiManager.screens[i].SetActive(true);
                }
                else
                {
                    uiManager.screens[i].SetActive(false);
                }
            }
        }
        else
        {
            gameModeInfoText.text = "You need to clear level " + 10 + " in story mode to unlock this mode";
            gameModeInfoPanel.SetActive(true);
        }
    }

    public void LevelSelection(LevelItem levelItem)
    {
        levelId = levelItem.id;
    }

    public void GamePlayScene()
    {
        // Swaps in bgScore at volume 0.1 before the scene load; AudioManager._instance must
        // already be set.
        AudioManager._instance.musicSource.clip = AudioManager._instance.bgScore;
        AudioManager._instance.musicSource.volume = 0.1f;
        AudioManager._instance.musicSource.Play();
        SceneManager.LoadScene("GamePlayScene");
    }
}
