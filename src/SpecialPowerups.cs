/*
 * Describes one shop powerup: name, icon, cost, pack size, description and purchase limit.
 */
using UnityEngine;

[System.Serializable]
public struct SpecialPowerups
{
    public string name;
    public Sprite image;
    public int amountBoughtAtOnce;
    public int cost;
    public string description;
    public int maxToBeBought;
    public int alreadyGiven;
}
