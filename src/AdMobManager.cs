/*
 * Shows a rewarded Unity Ads video at some game ends, never when the NoAds preference is 1.
 */
using UnityEngine;

using UnityEngine.Analytics.Experimental;

public class AdMobManager : MonoBehaviour {

	int countOpen = 0;

	float timeOpened;

	void Awake()
	{

		UnityAdsManager.Init();


	}

	public void OpenEndGame()
	{
		if (PlayerPrefs.GetInt("NoAds") == 1) {
			return;
		}

		countOpen++;

		// With defaults, every 15th end qualifies only if over 90 seconds passed since the last ad
		// (or since startup); otherwise counting continues toward 30.
		if(countOpen % RemoteSettings.GetInt("DeltaFinishAds", 15) == 0 && Time.realtimeSinceStartup - timeOpened > RemoteSettings.GetInt("DeltaFinishAdsTime", 90))
		{
			countOpen = 0;

			timeOpened = Time.realtimeSinceStartup;
		
			UnityAdsManager.ShowRewardedAd();

			AnalyticsEvent.AdStart(true, AdvertisingNetwork.UnityAds, "RegularFinishAds");
		}
	}
}
