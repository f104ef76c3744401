/*
 * Describes a single-enemy wave: prefab, speed, count and spawns per second.
 */
using UnityEngine;

[System.Serializable]
public struct SurvivalWave
{
    public GameObject enemy;
    public float enemySpeed;
    public int amount;
    public float rateToSpawn;
}
