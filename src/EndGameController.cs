/*
 * Runs the crash screen. Crash reads the run's score from the GamePlay panel's ScoreController and
 * shows SecondChance, or EndGame when the chance is already used or no rewarded ad is ready. It
 * then hides gameplay and pause, stores a new best score and fills the labels. While enabled,
 * Update also forces the game out of pause every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class EndGameController : MonoBehaviour
{
    public Text[] scoreEnd;
    public Text[] bestScore;

    void Update()
    {
        CheckOpenPause();
    }

    public void Crash()
    {
        int score = UIManager.GetUiElements("GamePlay")[0].GetComponent<ScoreController>().GetScore();

        if (PlayerPrefs.GetInt("UsedSecondChance") == 1 || !UnityAdsManager.IsReady())
            UIManager.ShowUiElement("EndGame");
        else
            UIManager.ShowUiElement("SecondChance");

        UIManager.HideUiElement("GamePlay", false);
        UIManager.HideUiElement("Pause", false);

        if (PlayerPrefs.GetInt("BestScore") < score)
            PlayerPrefs.SetInt("BestScore", score);

        // scoreEnd and bestScore are filled pairwise, so bestScore needs at least as many entries
        // as scoreEnd.
        for (int i = 0; i < scoreEnd.Length; i++)
        {
            scoreEnd[i].text = "Score: " + score + " m";
            bestScore[i].text = PlayerPrefs.GetInt("BestScore") + " m";
        }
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
