/*
 * Triggers this enemy's Attack animation whenever the player is within 6 units on the ground
 * plane.
 */
using UnityEngine;

public class Attacker : MonoBehaviour {
public Transform PlayerG;
	public float magnitude;
public void Start() {

	ResetPlayer ();
}

	void Update()
	{
		if (PlayerG != null) {
			// Only x and z are compared, so height difference never affects range.
			magnitude = (new Vector2(PlayerG.position.z,PlayerG.position.x)- new Vector2(transform.position.z,transform.position.x)).magnitude;

			if (magnitude <= 6f) {

				Attack ();


			}
		}


	}




	public void ResetPlayer()
	{

		if (GameObject.FindWithTag ("Player")) {
			PlayerG = GameObject.Find ("Player").transform;
			
		}
	}
public void Attack(){


		GetComponent<Animator> ().SetBool ("Attack",true);
}


}
