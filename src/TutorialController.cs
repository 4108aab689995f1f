/*
 * Shows the tutorial button until EndTutorial stores the Tutorial flag. StartTutorail opens the
 * tutorial and gameplay panels and hides the start panel.
 */
using UnityEngine;
using DoozyUI;

public class TutorialController : MonoBehaviour
{
    public GameObject enableTutorialBtn;

    void OnEnable()
    {
        if (PlayerPrefs.GetInt("Tutorial", 0) == 0)
            enableTutorialBtn.SetActive(true);
        else
            enableTutorialBtn.SetActive(false);
    }

    public void EndTutorial()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
    }

    public void StartTutorail()
    {
        enableTutorialBtn.SetActive(false);
        UIManager.ShowUiElement("Tutorial");
        UIManager.ShowUiElement("GamePlay");
        UIManager.HideUiElement("StartPanel", false);
    }
}
