/*
 * Counts down to the next free prize-wheel spin and unlocks the spin button at zero. Start
 * subtracts the value of cooldownTimer.CheckDate() from maxNewSpinTime. Update burns the remainder
 * down each frame and shows it. ResetTime saves a new date through cooldownTimer and restarts the
 * full wait.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpinTimer : MonoBehaviour
{
    public float maxNewSpinTime;
    public float remainingTime;

    public CooldownTimeManager cooldownTimer;

    public bool timerRun;

    public GameObject spinButton;
    public Text remainingTimeTxt;

    public SpinWheel spinWheel;

    public bool freeSpinRestOnce = false;

    // Use this for initialization
    void Start()
    {

        if (!PlayerPrefs.HasKey(cooldownTimer.saveLocation))
        {
        }
            

        remainingTime = maxNewSpinTime;
        remainingTime -= cooldownTimer.CheckDate();
    }

    // Update is called once per frame
    void Update()
    {
        if (remainingTime >= 0)
        {
            remainingTime -= Time.deltaTime;
            remainingTimeTxt.gameObject.SetActive(true);
            DisplayTime(remainingTime);
        }
        else
            remainingTimeTxt.gameObject.SetActive(false);


        // When remainingTime is 0 at the start of a frame, that frame still shows the text while
        // it enables the button.
        if (remainingTime <= 0f)
        {
            spinButton.GetComponent<Button>().interactable = true;
        }
        else
            spinButton.GetComponent<Button>().interactable = false;

    }

    public void DisplayTime(float time)
    {
        TimeSpan t = TimeSpan.FromSeconds(time);
        // Days are dropped and the fields are not zero-padded, so 90065 seconds shows as "1:1:5".
        remainingTimeTxt.text = string.Format("{0}:{1}:{2}", t.Hours, t.Minutes, t.Seconds);
    }

    public void ResetTime()
    {
        cooldownTimer.SaveDate();
        remainingTime = maxNewSpinTime;
    }
}
