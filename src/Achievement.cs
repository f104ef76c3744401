/*
 * Defines one achievement's title, description and the amount needed to earn it.
 */
using UnityEngine;

[System.Serializable]
public struct Achievement
{
    public string title;
    public string description;
    public int requiredAmount;
}
