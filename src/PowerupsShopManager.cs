/*
 * Runs the powerup shop, where powerups are paid for with brains. Start fills each child
 * SpecialPowerItem from the matching Configurations entry and shows the saved counts. OnEnable
 * refreshes the brain total. BuyPowerup checks the cap and then the price before writing the new
 * count and brain total to PlayerPrefs. Counts are stored under the powerup name plus "_AMOUNT",
 * the key the video reward also updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupsShopManager : MonoBehaviour {

    public SpecialPowerItem[] specialPowerItems;
    public static PowerupsShopManager Instance;
    public int powerupSelected;


    public int meatlureAmount;
    public int bombAmount;
    public int thunderAmount;
    public int brainsAmount;

    public Text meatAmountTxt;
    public Text bombAmountTxt;
    public Text thunderAmountTxt;
    public Text brainsAmountTxt;

    public Text popDisplayText;
    public GameObject popupDisplay;

    public void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        specialPowerItems = GetComponentsInChildren<SpecialPowerItem>();

        // Child order sets each item's id: the i-th child is paired with specialPowerups[i], so
        // the configuration needs at least as many entries as there are children.
        for (int i = 0; i < specialPowerItems.Length; i++)
        {
            specialPowerItems[i].ShowPowerupDetails(i, Configurations.Instance.specialPowerups[i].name, Configurations.Instance.specialPowerups[i].description, Configurations.Instance.specialPowerups[i].amountBoughtAtOnce, Configurations.Instance.specialPowerups[i].cost, Configurations.Instance.specialPowerups[i].image);
        }

            brainsAmount  = PlayerPrefs.GetInt("PLAYER_BRAINS", Configurations.Instance.brainsGivenAtStart);

            brainsAmountTxt.text = "x" + brainsAmount.ToString();
        // Only entries 0 to 2 get a count label here; a missing key falls back to the entry's
        // alreadyGiven.
        meatlureAmount = PlayerPrefs.GetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[0].name), Configurations.Instance.specialPowerups[0].alreadyGiven);
        bombAmount = PlayerPrefs.GetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[1].name), Configurations.Instance.specialPowerups[1].alreadyGiven);
        thunderAmount = PlayerPrefs.GetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[2].name), Configurations.Instance.specialPowerups[2].alreadyGiven);

        meatAmountTxt.text = meatlureAmount.ToString() + "/"+ Configurations.Instance.specialPowerups[0].maxToBeBought;
        bombAmountTxt.text = bombAmount.ToString() + "/" + Configurations.Instance.specialPowerups[1].maxToBeBought;
        thunderAmountTxt.text = thunderAmount.ToString() + "/" + Configurations.Instance.specialPowerups[2].maxToBeBought;
    }

    /// <summary>
    /// Rereads the brain total each time the shop is shown, since the stored value can change while
    /// the shop is hidden.
    /// </summary>
    private void OnEnable()
    {
            brainsAmount = PlayerPrefs.GetInt("PLAYER_BRAINS", Configurations.Instance.brainsGivenAtStart);

            brainsAmountTxt.text = "x" + brainsAmount.ToString();

    }

    // Update is called once per frame
    void Update () {
		
	}

    public void BuyPowerup(SpecialPowerItem specialpowerItem)
    {
        powerupSelected = specialpowerItem.id;

        int powerupCost = Configurations.Instance.specialPowerups[powerupSelected].cost;

        // The count is read from PlayerPrefs rather than from the fields set in Start, which a
        // purchase leaves unchanged, so a meat lure won from a video is included.
        int currPowerupAmount = PlayerPrefs.GetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[powerupSelected].name), Configurations.Instance.specialPowerups[powerupSelected].alreadyGiven);

        // The cap is checked before the price. Example: 3 owned, 2 per purchase and a max of 5
        // gives 5 <= 5, which passes; with 4 owned the check fails and the limit popup shows.
        if(currPowerupAmount + specialpowerItem.amountBoughtAtOnce <= Configurations.Instance.specialPowerups[powerupSelected].maxToBeBought)
        {
            if (powerupCost <= brainsAmount)
            {
                currPowerupAmount = currPowerupAmount + specialpowerItem.amountBoughtAtOnce;

                // Example: a cost of 10 against 25 brains leaves 15. Both new totals are saved
                // together, so a reopened shop shows them.
                brainsAmount = brainsAmount - powerupCost;
                specialpowerItem.powerupAmountTxt.text = currPowerupAmount.ToString()+ "/" + Configurations.Instance.specialPowerups[powerupSelected].maxToBeBought;
                brainsAmountTxt.text = "x" + brainsAmount.ToString();

                PlayerPrefs.SetInt("PLAYER_BRAINS", brainsAmount);
                PlayerPrefs.SetInt(string.Format("{0}_AMOUNT", Configurations.Instance.specialPowerups[powerupSelected].name), currPowerupAmount);
            }
            else
            {
                popDisplayText.text = "Not enough brains";
                popupDisplay.SetActive(true);
                Debug.Log("Not enough brains");
            }
        }
        else
        {
            popDisplayText.text = "You have reached max limit of this powerup";
            popupDisplay.SetActive(true);
            Debug.Log("You have reached max limit of this powerup");
        }
    }
}
