using UnityEngine;

[CreateAssetMenu(fileName = "GameConfigs", menuName = "Configurations", order = 1)]
public class Configurations : ScriptableObject
{
    #region Save KEYS
    public const string SPECIAL_POWERUP_AMOUNT = "{0}_AMOUNT";
    public const string PLAYER_BRAINS = "PLAYER_BRAINS";

    public const string LEVEL_SCORES = "LEVEL_{0}_SCORES";
    public const string LEVEL_TOTALSTARS = "LEVEL_{0}_TOTALSTARS";
    public const string LEVEL_UNLOCKED = "LEVEL_{0}_UNLOCKED";

    public const string VIBRATION_SETTING = "VIBERATION_SETTING";
    public const string MUSIC_SETTING = "MUSIC_SETTING";
    public const string SOUND_SETTING = "SOUND_SETTING";

    public const string Achievement_Unlocked = "ACHIEVEMENT_{0}";
    #region Achivement Zombie Killed
    public const string ZOMBIES_PURPLE_KILLED = "ZOMBIES_KILLED_PURPLE";
    public const string DIGGER_ZOMBIES_KILLED = "DIGGER_ZOMBIES_KILLED";
    public const string DOG_ZOMBIES_KILLED = "DOG_ZOMBIES_KILLED";
    public const string BIG_ZOMBIES_KillED = "BIG_ZOMBIES_KILLED";
    public const string TP_ZOMBIES_KILLED = "TP_ZOMBIES_KILLED";
    public const string GIRL_ZOMBIES_KILLED = "GIRL_ZOMBIES_KILLED";
    public const string BABY_ZOMBIES_KILLED = "BABY_ZOMBIES_KILLED";
    public const string BOMBS_USED = "BOMBS_USED";
    public const string MEAT_USED = "MEAT_USED";
    public const string ELECTRIC_USED = "ELECTRIC_USED";
    #endregion
    #region High Scores
    public const string SURVIVAL_HIGHSCORES = "SURVIVAL_HIGHSCORES";
    public const string TIMERUSH_HIGHSCORE = "TIMERUSH_HIGHSCORES";
    #endregion
    #endregion
    public SpecialPowerups[] specialPowerups;
    public int brainsGivenAtStart;
    public LevelData[] levelData;
    public Achievement[] achievements;
    public Wave[] survivalWave;
    private const string assetDataPath = "Assets/Smasher/Prefabs/Resources/";
    private const string assetName = "GameConfigs";
    private const string assetExt = ".asset";
    private static Configurations instance;



    public static Configurations Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load(assetName) as Configurations;
                if (instance == null)
                {
                    instance = CreateInstance<Configurations>();
                }
            }
            return instance;
        }
    }

	public static void DirtyEditor()
	{
		#if UNITY_EDITOR
		UnityEditor.EditorUtility.SetDirty(Instance);
		#endif
	}
}
