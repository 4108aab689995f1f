/*
 * Caches the Text on enable and rewrites the coin count into it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIMoney : MonoBehaviour
{
    private Text moneyText;

    void OnEnable()
    {
        moneyText = GetComponent<Text>();
    }

    void Update()
    {
        moneyText.text = PlayerPrefs.GetInt("Money") + "";

    }
}
