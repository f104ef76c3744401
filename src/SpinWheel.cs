/*
 * Spins a UI wheel to a random slot and pays out that slot's prize. Spin checks that a free spin
 * is left and that no spin is running, picks a number of whole turns and a slot index, and starts
 * the SpinTheWheel coroutine. The coroutine eases the wheel's z rotation along a randomly chosen
 * curve, with the buttons locked. It then adds the slot's reward to the counts stored in
 * PlayerPrefs, shows the prize panel and resets the SpinTimer. freeSpins returns to 1 whenever the
 * object is enabled, and slot 6 grants one more spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheel : MonoBehaviour
{
    /// <summary>
    /// These values only reach the log. The reward is picked by the slot index in SpinTheWheel's
    /// switch. Count sets the slot angle and the range of itemNumber.
    /// </summary>
    public List<int> prize;
    /// <summary>
    /// One curve is drawn at random for each spin, and its value scales the total travel, so the
    /// list needs at least one entry or indexing it throws.
    /// </summary>
    public List<AnimationCurve> animationCurves;

    public SpinTimer spinTime;

    /// <summary>
    /// Blocks a second Spin call from starting another coroutine while one is still turning the
    /// wheel.
    /// </summary>
    private bool spinning;
    private float anglePerItem;
    private int randomTime;
    private int itemNumber;
    /// <summary>
    /// Set to 1 on every enable, spent as a spin starts, and given back by slot 6.
    /// </summary>
    public int freeSpins;

    public Button spinButton, backButton;
    
    public Sprite brainImage, brainCanImage, bombImage, meatImage, thunderImage, retryImage, noPrizeImage;

    public GameObject prizePanel;
    public Image prizePanelImage;
    public Text prizePanelText;

    /// <summary>
    /// Local copies of stored counts. Each award re-reads PlayerPrefs before adding, so changes
    /// made elsewhere since Start are kept.
    /// </summary>
    public int brains, meat, bombs, thunders;

    private void OnEnable()
    {
        freeSpins = 1;

    }
    // Start is called before the first frame update
    void Start()
    {
        spinning = false;
        // Integer division: 8 slots give 45 degrees, but 7 slots give 51 rather than 51.43. An
        // empty prize list throws DivideByZeroException.
        anglePerItem = 360 / prize.Count;


        brains = PlayerPrefs.GetInt("PLAYER_BRAINS", Configurations.Instance.brainsGivenAtStart);
        meat = PlayerPrefs.GetInt(Configurations.Instance.specialPowerups[0].name + "_AMOUNT", Configurations.Instance.specialPowerups[0].alreadyGiven);
        bombs = PlayerPrefs.GetInt(Configurations.Instance.specialPowerups[1].name + "_AMOUNT", Configurations.Instance.specialPowerups[1].alreadyGiven);
        thunders = PlayerPrefs.GetInt(Configurations.Instance.specialPowerups[2].name + "_AMOUNT", Configurations.Instance.specialPowerups[2].alreadyGiven);

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Spin()
    {
        if(freeSpins>0)
        {
            if (!spinning)
            {
                // The int overload excludes the upper bound, so this yields 3 or 4 whole turns.
                randomTime = Random.Range(3, 5);
                itemNumber = Random.Range(0, prize.Count);

                // Example: 3 turns, slot 2, 45 degrees per slot gives 1080 + 90 = 1170 degrees.
                float maxAngle = (360 * randomTime) + (itemNumber * anglePerItem);

                // The spin lasts 15 or 20 seconds, matching 3 or 4 turns.
                StartCoroutine(SpinTheWheel(5 * randomTime, maxAngle));

                // Spent when the spin starts, before the prize is known.
                freeSpins--;
            }
        }

        else 
        {
            // With no spins left, the panel shows only this text and its image is hidden.
            prizePanelText.text = "You do not have a spin. Come back tomorrow for more spins";
            prizePanelImage.gameObject.SetActive(false);
            prizePanel.SetActive(true);
        }
       
    }

    IEnumerator SpinTheWheel( float time, float maxAngle)
    {
        spinning = true;

        // Both buttons stay locked until the wheel stops, so the spin can't be restarted and the
        // screen can't be left mid-turn.
        spinButton.interactable = false;
        backButton.interactable = false;

        float timer = 0.0f;
        float startAngle = transform.eulerAngles.z;
        // Travel is measured from the current angle, so the wheel always comes to rest at the
        // absolute angle maxAngle. Example: start 90, target 1170 gives 1080 degrees of travel,
        // ending on 1170, which is 90 modulo 360.
        maxAngle = maxAngle - startAngle;

        int animationCurveNumber = Random.Range(0,animationCurves.Count);
        Debug.Log("Animation Curve No. : " + animationCurveNumber);

        while(timer<time)
        {
            // To calculate Angle along the way
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            // timer / time runs from 0 up to just under 1, so the curve sets how much of the
            // travel is covered at each moment.
            transform.eulerAngles = new Vector3(0.0f, 0.0f, angle + startAngle);
            timer += Time.deltaTime;
            // Yielding 0 waits one frame before the next step.
            yield return 0;
        }
        // The loop ends before the curve reaches t = 1, so the exact final angle is written here.
        transform.eulerAngles = new Vector3(0.0f, 0.0f, maxAngle + startAngle);
        spinning = false;

        spinButton.interactable = true;
        backButton.interactable = true;

        Debug.Log("Prize: " + prize[itemNumber]) ;
        // Cases are keyed to slot positions 0 to 7. A larger index matches no case and awards
        // nothing, but the timer still resets.
        switch(itemNumber)
        {
            case 0:
                brains = PlayerPrefs.GetInt("PLAYER_BRAINS", Configurations.Instance.brainsGivenAtStart);
                brains = brains + 5;
                PlayerPrefs.SetInt("PLAYER_BRAINS", brains);

                prizePanelText.text = "You won 5 brains";
                prizePanelImage.sprite = brainImage;
                prizePanelImage.gameObject.SetActive(true);
                prizePanel.SetActive(true);

                break;

            case 1:
                meat = PlayerPrefs.GetInt(Configurations.Instance.specialPowerups[0].name + "_AMOUNT", Configurations.Instance.specialPowerups[0].alreadyGiven);
                meat = meat + 3;
                PlayerPrefs.SetInt(Configurations.Instance.specialPowerups[0].name + "_AMOUNT", meat);

                prizePanelText.text = "You won 3 Meat Lures";
                prizePanelImage.sprite = meatImage;
                prizePanelImage.gameObject.SetActive(true);
                prizePanel.SetActive(true);
                break;

            case 2:
                brains = PlayerPrefs.GetInt("PLAYER_BRAINS", Configurations.Instance.brainsGivenAtStart);
                brains = brains + 10;
                PlayerPrefs.SetInt("PLAYER_BRAINS", brains);

                prizePanelText.text = "You won 10 brains";
                prizePanelImage.sprite = brainCanImage;
                prizePanelImage.gameObject.SetActive(true);
                prizePanel.SetActive(true);
                break;

            case 3:
                bombs = PlayerPrefs.GetInt(Configurations.Instance.specialPowerups[1].name + "_AMOUNT", Configurations.Instance.specialPowerups[1].alreadyGiven);
                bombs = bombs + 3;
                PlayerPrefs.SetInt(Configurations.Instance.specialPowerups[1].name + "_AMOUNT", bombs);

                prizePanelText.text = "You won 3 Bombs";
                prizePanelImage.sprite = bombImage;
                prizePanelImage.gameObject.SetActive(true);
                prizePanel.SetActive(true);
                break;

            case 4:
                prizePanelText.text = "Oopss!! You did not win anything this time. Try Again";
                prizePanelImage.sprite = noPrizeImage;
                prizePanelImage.gameObject.SetActive(true);
                prizePanel.SetActive(true);
                break;

            case 5:
                thunders = PlayerPrefs.GetInt(Configurations.Instance.specialPowerups[2].name + "_AMOUNT", Configurations.Instance.specialPowerups[2].alreadyGiven);
                thunders = thunders + 3;
                PlayerPrefs.SetInt(Configurations.Instance.specialPowerups[2].name + "_AMOUNT", thunders);

                prizePanelText.text = "You won 3 Thunder";
                prizePanelImage.sprite = thunderImage;
                prizePanelImage.gameObject.SetActive(true);
                prizePanel.SetActive(true);
                break;

            case 6:
                freeSpins++;

                prizePanelText.text = "You get a free spin";
                prizePanelImage.sprite = retryImage;
                prizePanelImage.gameObject.SetActive(true);
                prizePanel.SetActive(true);
                yield break;    // no new wait, so the Spin button stays on for the free spin

            case 7:
                bombs = PlayerPrefs.GetInt(Configurations.Instance.specialPowerups[1].name + "_AMOUNT", Configurations.Instance.specialPowerups[1].alreadyGiven);
                bombs = bombs + 1;
                PlayerPrefs.SetInt(Configurations.Instance.specialPowerups[1].name + "_AMOUNT", bombs);

                prizePanelText.text = "You won a Bomb";
                prizePanelImage.sprite = bombImage;
                prizePanelImage.gameObject.SetActive(true);
                prizePanel.SetActive(true);
                break;
        }

        // Runs after every landing except slot 6, which leaves the coroutine early.
        spinTime.ResetTime();
    }
}
