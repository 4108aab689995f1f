/*
 * Both Start and Update are empty, so the component performs no work.
 */
using UnityEngine;

public class InitAppMetricaPush : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
