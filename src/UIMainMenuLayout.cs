/*
 * Picks the menu layout from the NoAds flag: withNoAds is active while no purchase is stored, and
 * withoutNoAds afterwards. Check forces the post-purchase layout.
 */
using UnityEngine;

public class UIMainMenuLayout : MonoBehaviour
{
    public GameObject withoutNoAds;
    public GameObject withNoAds;

    void OnEnable()
    {
        if (PlayerPrefs.GetInt("NoAds", 0) == 0)
        {
            withoutNoAds.SetActive(false);
            withNoAds.SetActive(true);
        }
        else
        {
            withoutNoAds.SetActive(true);
            withNoAds.SetActive(false);
        }
    }

    public void Check()
    {
        withoutNoAds.SetActive(true);
        withNoAds.SetActive(false);
    }
}
