using UnityEngine;

public class BirdsMove : MonoBehaviour {

// Use this for initialization
	void Start () {}
void FixedUpdate () {

		// Drifts 0.1 along local -z per physics step, 5 units a second at 0.02-second steps.
		transform.Translate (0, 0, -0.1f);
	}
}
