/*
 * Runs the second-chance offer. A five-second countdown falls through to the EndGame panel once. A
 * completed rewarded ad instead marks the chance used, revives the plane and shows the GamePlay
 * and 321 panels. The game is kept unpaused while the offer is active.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class UISecondChance : MonoBehaviour
{
    private PlayerController player;

    public Text countTime;

    private float startTime = 9f;
    bool end = false;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    void OnEnable()
    {
        startTime = Time.time;
        end = false;
    }

    void Update()
    {
        CheckOpenPause();
        // Example: 1.4 s after enabling, 5 - 1.4 = 3.6 rounds to 4 and shows 04; from 4.5 s the
        // rounded value is 0 and the end branch runs.
        if (Mathf.RoundToInt(5f - (Time.time - startTime)) > 0)
            countTime.text = "0" + Mathf.RoundToInt(5f - (Time.time - startTime));
        else
            if (!end)
        {
            countTime.text = "00";
            UIManager.ShowUiElement("EndGame");
            UIManager.HideUiElement("SecondChance", false);
            end = true;
        }
    }
    public void InvokeSecondChance()
    {
        // Clears handlers from earlier ad requests so only the revive runs on completion.
        UnityAdsManager.NullOnComplete();
        UnityAdsManager.onCompleteAd += UsingSecondChance;
        UnityAdsManager.ShowRewardedAd();
    }

    private void UsingSecondChance()
    {
        PlayerPrefs.SetInt("UsedSecondChance", 1);
        player.SecondChanceRestartPlane();
        UIManager.ShowUiElement("GamePlay");
        UIManager.ShowUiElement("321");
        UIManager.HideUiElement("SecondChance", false);
    }

    private void CheckOpenPause()
    {
        if (UIManager.Instance.gamePaused)
        {
            UIManager.TogglePause();
            UIManager.GetUiElements("Pause")[0].gameObject.SetActive(false);
        }
    }
}
