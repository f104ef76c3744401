/*
 * Shows the saved Survival or Time Rush top-ten table in a menu: Start loads both arrays from
 * PlayerPrefz, falling back to ten zeros, and opens the Survival tab. Each display method hides
 * all rows and shows the no-score message when the table's first entry is zero or less, otherwise
 * fills every row, then switches the two tab highlight images.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreManager : MonoBehaviour {

    public Text[] textHighScores;
    public Text[] srNo;
    public GameObject noHighscoreTxt;

    public int[] survivalHighScore;
    public int[] timeHighScore;

    public GameObject survivalActiveImage;
    public GameObject timeRushActiveImage;

    // Use this for initialization
    void Start () {

        if (PlayerPrefs.HasKey("SURVIVAL_HIGHSCORES"))
        {

            survivalHighScore = PlayerPrefz.GetIntArray("SURVIVAL_HIGHSCORES");
        }
        else
        {
            survivalHighScore = new int[10];
        }

        if (PlayerPrefs.HasKey("TIMERUSH_HIGHSCORES"))
        {
            timeHighScore = PlayerPrefz.GetIntArray("TIMERUSH_HIGHSCORES");
        }
        else
        {
            timeHighScore = new int[10];
        }

        SurvivalHighScoreDisplay(survivalActiveImage);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SurvivalHighScoreDisplay(GameObject activeImage)
    {
        // The table is kept in descending order, so a first entry of zero or less means no
        // positive score has been recorded.
        if (survivalHighScore[0] <= 0)
        {
            for (int i = 0; i < textHighScores.Length; i++)
            {
                textHighScores[i].gameObject.SetActive(false);
                srNo[i].gameObject.SetActive(false);
            }
            noHighscoreTxt.SetActive(true);
        }
        else
        {
            // Rows are filled by index, so srNo and each score table need at least as many entries
            // as textHighScores.
            for (int i = 0; i < textHighScores.Length; i++)
            {
                noHighscoreTxt.SetActive(false);
                textHighScores[i].text = (survivalHighScore[i]).ToString();
                srNo[i].gameObject.SetActive(true);
                textHighScores[i].gameObject.SetActive(true);
            }
        }

        activeImage.SetActive(true);
        timeRushActiveImage.SetActive(false);
    }

    /// <summary>
    /// The activeImage parameter is not used here; both tab images are set from the fields.
    /// </summary>
    public void TimeHighScoreDisplay(GameObject activeImage)
    {
        if (timeHighScore[0] <= 0)
        {
            for (int i = 0; i < textHighScores.Length; i++)
            {
                textHighScores[i].gameObject.SetActive(false);
                noHighscoreTxt.SetActive(true);
                srNo[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < textHighScores.Length; i++)
            {
                noHighscoreTxt.SetActive(false);
                textHighScores[i].text = (timeHighScore[i]).ToString();
                textHighScores[i].gameObject.SetActive(true);
                srNo[i].gameObject.SetActive(true);
            }
        }


        timeRushActiveImage.SetActive(true);
        survivalActiveImage.SetActive(false);
    }
}
