/*
 * Flies the paper plane. While the fly flag is set, each physics step rolls it toward the steering
 * direction, pulls it forward and toward flyingHeight above what lies below, and pushes it
 * sideways. Coins add to Money. A collision disables the plane, spawns an explosion and opens the
 * crash screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

[RequireComponent(typeof(Rigidbody))]
public class PlayerController : MonoBehaviour
{
    private bool fly = false;

    public GameObject[] Planes;

    [Header("TILT")]
    public int tiltBorder = 30;
    public float tiltSpeed = 6;
    public float tiltMovementSpeed = 40;
    public float tiltMovementSpeedLerp = 1;

    [Header("MOVEMENT")]
    public float a = 1;
    public float clamp = 2;
    public float forwardSpeed = 25;
    public Vector3 cameraOffset = new Vector3(0, 10, -10);
    public float flyingHeight = 5;
    private Transform cam;

    [Header("OTHER")]
    public Transform explosionPrefab;

    /// <summary>
    /// Steering sign: 0 until the first turn, then -1 or 1. It sets both the target roll and the
    /// sideways force.
    /// </summary>
    private int changeDirection = 0;
    private Rigidbody rb;
    private GamePlayController gc;

    void OnEnable()
    {
        rb = GetComponent<Rigidbody>();
        gc = FindObjectOfType<GamePlayController>();
        // Removes the explosion left by the previous crash when the plane is re-enabled.
        if (GameObject.Find("FX_Explosion_Rubble(Clone)"))
            Destroy(GameObject.Find("FX_Explosion_Rubble(Clone)"));

        cam = Camera.main.transform;

        SetPlane();
    }

    public void SetPlane()
    {
        foreach (GameObject plane in Planes)
            plane.SetActive(false);

        Planes[PlayerPrefs.GetInt("CurrentPlane")].SetActive(true);
    }

    void FixedUpdate()
    {
        if (!fly) return;

        // Target roll is -changeDirection * tiltBorder; with tiltBorder 30 and changeDirection -1
        // it is 30 degrees.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, -changeDirection * tiltBorder), Time.fixedDeltaTime * tiltSpeed);

        RaycastHit hit;
        float raycastDist = 0;
        // raycastDist stays 0 when nothing is hit or the hit is a coin, so coins never lift the
        // plane.
        if (Physics.Raycast(transform.position, -Vector3.up, out hit))
            if (hit.collider.gameObject.tag != "Coin")
                raycastDist = flyingHeight - hit.distance;

        Vector3 forward = transform.position;
        forward.z += forwardSpeed;
        forward.y += raycastDist;

        // Each step covers a fraction of the gap to that point: forwardSpeed 25, fixedDeltaTime
        // 0.02 and lerp factor 1 give 0.5 units forward, and the height error shrinks by the same
        // 2%.
        transform.position = Vector3.Lerp(transform.position, forward, Time.fixedDeltaTime * tiltMovementSpeedLerp);
        rb.AddForce(changeDirection * tiltMovementSpeed * Time.fixedDeltaTime * 60, 0, 0);
    }

    void LateUpdate()
    {
        cam.transform.position = transform.position + cameraOffset;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Coin")
        {
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 1);
            Destroy(col.gameObject);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Deactivating first stops FixedUpdate before the crash screen is shown.
        gameObject.SetActive(false);

        ContactPoint contact = collision.contacts[0];
        Instantiate(explosionPrefab, contact.point, Quaternion.FromToRotation(Vector3.up, contact.normal));

        UIManager.GetUiElements("EndGame")[0].transform.GetComponentInChildren<EndGameController>(true).Crash();
        PauseFly();
    }

    public void ChangeDirection()
    {
        // The first press steers to -1; later presses flip between -1 and 1, so straight flight
        // returns only after a reset.
        if (changeDirection == 0)
            changeDirection = -1;
        else
            changeDirection *= -1;
    }

    public void RestartPlane()
    {
        gameObject.SetActive(true);
        StartFly();
        transform.position = new Vector3(0, 5, 0);
        transform.rotation = Quaternion.identity;
        changeDirection = 0;
        rb.isKinematic = true;
        rb.isKinematic = false;
    }

    public void SecondChanceRestartPlane()
    {
        gameObject.SetActive(true);
        // Revives above the crash spot, 10 high and 8 units further along z, and stays paused
        // until StartFly is called.
        transform.position = new Vector3(transform.position.x, 10, transform.position.z + 8);
        transform.rotation = Quaternion.identity;
        changeDirection = 0;
        rb.isKinematic = true;
        rb.isKinematic = false;
        PauseFly();
    }

    public void StartFly()
    {
        rb.WakeUp();
        fly = true;
    }

    public void PauseFly()
    {
        rb.Sleep();
        fly = false;
    }
}
