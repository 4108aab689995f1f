/*
 * Copies the UI music toggle to the global audio volume every frame, so turning it off mutes all
 * sound.
 */
using UnityEngine;
using DoozyUI;

public class MusicManager : MonoBehaviour
{
    void Update()
    {
        if (UIManager.Instance.isMusicOn)
            AudioListener.volume = 1;
        else
            AudioListener.volume = 0;
    }
}
