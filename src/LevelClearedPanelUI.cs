/*
 * Counts the level-cleared score text up from zero to GameManager._instance.scores, clamping so it
 * never overshoots.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelClearedPanelUI : MonoBehaviour
{
    public float scoreCounter;
    public Text scoreCounterText;
    public bool starDisplayFunctionCallledOnce;

    public Animator animator;

    private void Start()
    {
        scoreCounter = 0;
    }

    private void Update()
    {
        if (scoreCounter < GameManager._instance.scores)
        {
            // At timeScale 1 a score of 100 is reached in five frames; timeScale 0 halts the
            // count.
            scoreCounter = scoreCounter + (Time.timeScale * 20);
            if (scoreCounter > GameManager._instance.scores)
            {
                scoreCounter = GameManager._instance.scores;
            }

            scoreCounterText.text = ((int)scoreCounter).ToString();
        }
        else
        {
            Time.timeScale = 1;
        }

    }
}
