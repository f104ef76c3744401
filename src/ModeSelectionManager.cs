/*
 * Shows or hides the Survival and Time Trial lock overlays from the same saved flags (level ids 5
 * and 10) that LevelManager checks before allowing those modes.
 */
using UnityEngine;

public class ModeSelectionManager : MonoBehaviour
{
    public GameObject survivalLock;
    public GameObject timeTrialLock;

    public bool survivalUnlocked;
    public bool timeTrialUnlocked;

    public UnityEngine.UI.Button survivalButton;
    public UnityEngine.UI.Button timeTrialButton;


    // Start is called before the first frame update
    void Start()
    {
        // Read once in Start, so an unlock earned later shows only when this object starts again;
        // missing flags default to locked.
        survivalUnlocked = PlayerPrefz.GetBool(string.Format("LEVEL_{0}_UNLOCKED", 5), false);
        timeTrialUnlocked = PlayerPrefz.GetBool(string.Format("LEVEL_{0}_UNLOCKED", 10), false);

        if (survivalUnlocked)
        {
            survivalLock.SetActive(false);
        }
        else
        {
            survivalLock.SetActive(true);
        }

        if (timeTrialUnlocked)
        {
            timeTrialLock.SetActive(false);
        }
        else
        {
            timeTrialLock.SetActive(true);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        

    }
}
