/*
 * Holds the ordered waves one story level plays, looked up by level id.
 */
using UnityEngine;

[System.Serializable]
public struct LevelData
{
    public Wave[] waves;
}
