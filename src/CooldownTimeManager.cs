/*
 * Measures the seconds elapsed since SaveDate stored the local time under saveLocation.
 */
using UnityEngine;

public class CooldownTimeManager : MonoBehaviour
{
    private System.DateTime currentDate;
    public string saveLocation;

    public float CheckDate()
    {
        currentDate = System.DateTime.Now;
        // With nothing saved, the default "1" converts to a date in year 1, so the elapsed time is
        // huge.
        string tempString = PlayerPrefs.GetString(saveLocation, "1");
        long tempLong = System.Convert.ToInt64(tempString);
        System.DateTime oldDate = System.DateTime.FromBinary(tempLong);
        return (float)currentDate.Subtract(oldDate).TotalSeconds;
    }

    public void SaveDate()
    {
        PlayerPrefs.SetString(saveLocation, System.DateTime.Now.ToBinary().ToString());
    }
}
