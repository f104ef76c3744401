/*
 * One shop row for a power-up. ShowPowerupDetails fills its name, description and sprite, and
 * keeps id, cost and bundle size as plain numbers. A click passes the whole row to
 * PowerupsShopManager.Instance.BuyPowerup, so the purchase has those values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SpecialPowerItem : MonoBehaviour
{
    public Text powerupName;
    public Text description;
    public Text amountBoughtAtOnceTxt;
    public Text costTxt;
    public Text powerupAmountTxt;

    public int amountBoughtAtOnce;
    public int cost;

    public int id;
    public Image spriteImage;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowPowerupDetails(int id, string name, string description, int amountBoughtAtOnce, int cost, Sprite image)
    {
        this.id = id;
        this.powerupName.text = name;
        this.description.text = description;
        this.amountBoughtAtOnce = amountBoughtAtOnce;
        this.cost = cost;
        this.spriteImage.sprite = image;
    }

    public void BuyPowerupOnClick()
    {
        PowerupsShopManager.Instance.BuyPowerup(this);
    }
}
