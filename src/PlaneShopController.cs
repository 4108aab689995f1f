/*
 * Runs the plane shop. On enable it marks each plane bought or buyable from its PlaneOpened_ key
 * and highlights the stored CurrentPlane. A purchase or ad unlock stores the plane as opened,
 * selects it and makes the player swap its model. Planes 1, 3 and 7 unlock through a rewarded ad;
 * 2, 4, 5 and 6 cost coins.
 */
using UnityEngine;

using DoozyUI;

public class PlaneShopController : MonoBehaviour
{
    public GameObject[] planes;
    /// <summary>
    /// Holds the requested ad-unlock plane, because the ad callback GetAdsPlane takes no argument.
    /// </summary>
    private int openPlaneAfterAds = 1;

    void OnEnable()
    {
        for (int i = 0; i < planes.Length; i++)
        {
            if (PlayerPrefs.GetInt("PlaneOpened_" + i) == 1)
            {
                planes[i].transform.Find("Bought").gameObject.SetActive(true);
                planes[i].transform.Find("UIB - Buy").gameObject.SetActive(false);
            }
            else
            {
                planes[i].transform.Find("Bought").gameObject.SetActive(false);
                planes[i].transform.Find("UIB - Buy").gameObject.SetActive(true);
            }
        }

        // Indexes planes[3] directly, so the array needs at least four entries.
        if (PlayerPrefs.GetInt("CurrentPlane", 0) != 3)
            planes[3].transform.GetChild(0).GetComponent<UIElement>().Hide(true);

        planes[PlayerPrefs.GetInt("CurrentPlane", 0)].transform.GetChild(0).GetComponent<UIElement>().Show(false);
    }

    public void ChangePlane(int num)
    {
        // Hides any marker that is still showing, so only one plane appears chosen.
        foreach (UIElement element in UIManager.GetUiElements("PlaneChoosed", "PlaneShop"))
            if (element.gameObject.active)
                element.Hide(true);

        planes[num].transform.GetChild(0).GetComponent<UIElement>().Show(false);
        PlayerPrefs.SetInt("CurrentPlane", num);
        // PickUpPlane makes PlayerController re-read CurrentPlane and activate the matching model.
        FindObjectOfType<GamePlayController>().PickUpPlane();
    }

    public void SelectCurrentPlane()
    {
        ChangePlane(PlayerPrefs.GetInt("CurrentPlane"));
    }

    public void BuyPlane(int num)
    {
        if (num == 1 || num == 3 || num == 7)
        {
            openPlaneAfterAds = num;
            // UnityAdsManager drops all handlers after any show result, so a skipped ad unlocks
            // nothing.
            UnityAdsManager.onCompleteAd += GetAdsPlane;
            UnityAdsManager.ShowRewardedAd();
        }
        else if (num == 2 && PlayerPrefs.GetInt("Money") >= 100)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 100);
            GetPlane(num);
        }
        else if (num == 4 && PlayerPrefs.GetInt("Money") >= 150)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 150);
            GetPlane(num);
        }
        else if (num == 5 && PlayerPrefs.GetInt("Money") >= 200)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 200);
            GetPlane(num);
        }
        else if (num == 6 && PlayerPrefs.GetInt("Money") >= 250)
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - 250);
            GetPlane(num);
        }
    }

    public void GetPlane(int num)
    {
        PlayerPrefs.SetInt("PlaneOpened_" + num, 1);
        ChangePlane(num);

        planes[num].transform.Find("Bought").gameObject.SetActive(true);
        planes[num].transform.Find("UIB - Buy").gameObject.SetActive(false);
    }

  
    public void GetAdsPlane()
    {
        GetPlane(openPlaneAfterAds);
    }
}
