/*
 * Relays UI button actions to the tagged Player's PlayerController and coordinates restarts with
 * TraceCreator. Awake binds the player, hands it to TraceCreator and clears the UsedSecondChance
 * flag, so each session starts with one second chance.
 */
using UnityEngine;
using DoozyUI;

public class GamePlayController : MonoBehaviour
{
    public GameObject PlanePrefab;

    private PlayerController player;

    private void Awake()
    {
        player = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
        FindObjectOfType<TraceCreator>().SetPlayer(player.gameObject);
        PlayerPrefs.SetInt("UsedSecondChance", 0);
    }

    public void Restart()
    {
        FindObjectOfType<TraceCreator>().NullVariables();
        player.RestartPlane();
        FindObjectOfType<TraceCreator>().DestroyAllScenes();
        PlayerPrefs.SetInt("UsedSecondChance", 0);
        player.StartFly();
    }

    public void PickUpPlane()
    {
        if (player != null)
            player.SetPlane();
    }

    public void StartFly()
    {
        player.StartFly();
    }

    public void ChangeDir()
    {
        if (player != null)
            player.ChangeDirection();
    }

    public void SetToHome()
    {
        // Restart ends by resuming flight, so this pause leaves the plane reset but idle at home.
        Restart();
        player.PauseFly();
    }
}
