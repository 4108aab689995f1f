/*
 * Wraps Unity Ads rewarded video. Every readiness check and show request first calls Initialize
 * again, and a finished ad raises the static onCompleteAd event. Callers subscribe before calling
 * ShowRewardedAd, and the handlers are dropped after any show result.
 */
using UnityEngine;

using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
    public delegate void OnCompleteAd();
    public static event OnCompleteAd onCompleteAd;
    
    static string gameId;

    static void CheckID()
    {
        gameId = "YOUR_UNITY_ADS_GAME_ID";
    }

    public static void Init()
    {
        CheckID();
        // Initialization is only attempted where the SDK reports support, with test mode off.
        if (Advertisement.isSupported)
            Advertisement.Initialize(gameId, false);
    }

    public static bool IsReady()
    {
        Init();
        return Advertisement.IsReady("rewardedVideo");
    }

    public static void NullOnComplete()
    {
        onCompleteAd = null;
    }

    public static bool ShowRewardedAd()
    {
        Init();
        Debug.Log("Open ad func");
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
            Debug.Log("Show ad");
            return true;
        }
        // Returns false without calling any handler when no rewarded video is ready.
        return false;
    }

    private static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (onCompleteAd != null)
                    onCompleteAd();
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }

        // Runs for finished, skipped and failed results alike.
        onCompleteAd = null;
    }
}
