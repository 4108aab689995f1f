/*
 * Shows the distance flown as the score. Each frame while the player is active, the score is its z
 * position rounded to whole metres and written to every label.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class ScoreController : MonoBehaviour
{
    private Transform player;

    public Text[] scoreText;

    private int score;

    void OnEnable()
    {
        if(GameObject.FindWithTag("Player"))
            player = GameObject.FindWithTag("Player").transform;
    }

    void Update()
    {
        // After a crash deactivates the plane, the score stays at the crash distance for
        // EndGameController to read.
        if(player && player.gameObject.active)
            score = Mathf.RoundToInt(player.position.z);
        for (int i = 0; i < scoreText.Length; i++)
            scoreText[i].text = score + " m";
    }

    public int GetScore()
    {
        return score;
    }

    public void SetPlayer(Transform tr)
    {
        player = tr;
    }
}
