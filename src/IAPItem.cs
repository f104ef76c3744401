/*
 * Holds one consumable store product, set in the inspector: store id, icon, fallback price text
 * and brains granted.
 */
using UnityEngine;


[System.Serializable]
public class IAPItem {

    public Sprite icon;
    public string id;
    public string priceLocal;
    public int coins;
}
