/*
 * Offers a gift button when a rewarded ad is ready; the completion event then adds 40 to saved
 * Money and hides the button.
 */
using UnityEngine;

public class AdsBonus : MonoBehaviour {

	public GameObject btnGift;

	bool offering;

	void Awake()
	{
		btnGift.SetActive(false);
	}

	void OnEnable()
	{
		// offering is never reset, so re-enabling cannot show the button a second time.
		if (UnityAdsManager.IsReady() && !offering) {
			btnGift.SetActive(true);
			offering = true;
		}


	}

	public void InvokeAds()
	{
		UnityAdsManager.NullOnComplete();


		UnityAdsManager.onCompleteAd += GetCoins;

		UnityAdsManager.ShowRewardedAd();
	}

	void GetCoins()
	{
		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 40);
		btnGift.SetActive(false);
	}
}
