/*
 * Records a no-ads purchase as a persistent NoAds value of 1.
 */
using UnityEngine;

public class IAPGetNoAds : MonoBehaviour
{
    public void GetNoAds()
    {
        PlayerPrefs.SetInt("NoAds", 1);        
    }
}
