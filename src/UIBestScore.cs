/*
 * Writes the stored best score, in metres, into this Text each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIBestScore : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<Text>().text = PlayerPrefs.GetInt("BestScore") + " m";
    }
}
