/*
 * Initializes the Facebook SDK once on Start, passing no callbacks.
 */
using UnityEngine;
using Facebook.Unity;

public class InitFacebook : MonoBehaviour
{
    void Start()
    {
        FB.Init();
    }
}
