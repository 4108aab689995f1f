/*
 * Opens the game's store page through the platform's URL handler.
 */
using UnityEngine;

public class RateUs : MonoBehaviour
{
    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.TorteLor.PaperPlaneFlight");
    }
}
