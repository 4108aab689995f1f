/*
 * Normalizes saved values on Awake: plane 0 is unlocked, BestScore gets a default of 0,
 * LastUsedPlane is capped at 5 and negative Money is reset to 0.
 */
using UnityEngine;

public class InitPlayerPrefs : MonoBehaviour
{
    void Awake()
    {
        PlayerPrefs.SetInt("PlaneOpened_0", 1);
        if (!PlayerPrefs.HasKey("BestScore"))
            PlayerPrefs.SetInt("BestScore", 0);
        if (PlayerPrefs.GetInt("LastUsedPlane") > 5)
            PlayerPrefs.SetInt("LastUsedPlane", 5);
        if (PlayerPrefs.GetInt("Money") < 0)
            PlayerPrefs.SetInt("Money", 0);
    }
}
