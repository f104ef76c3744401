/*
 * Displays one shop entry: SetValues fills quantity, price and icon from an IAPItem, and
 * SetLocalPrice later overwrites just the price text with the store's localized string.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppItem : MonoBehaviour {

    public Image iconImg;
    public Text quantityText;
    public Text priceText;

    public void SetValues(string quantity, string price, Sprite img)
    {
        quantityText.text = quantity;
        priceText.text = price;
        iconImg.sprite = img;
    }

    internal void SetLocalPrice(string localizedPriceString)
    {
        priceText.text = localizedPriceString;
    }
}
