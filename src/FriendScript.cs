/*
 * Makes a friend character run along a fixed direction once the player bumps into it, and loosens
 * objects it collides with.
 */
using UnityEngine;

public class FriendScript : MonoBehaviour {

	public string runAnimName = "Run";
	private bool canMove;
	public Vector3 forwardDirection = Vector3.right;

	// Use this for initialization
	void Start () {
		canMove = false;
	}

	void OnCollisionEnter(Collision other) {
		if(other.transform.tag.Equals("Player")) {
			Activate();
		} else if(other.gameObject.GetComponent<ObjectScript>()) {
			// Other bodies with ObjectScript get ToggleKinematic(true), and a FreezeAll constraint
			// on them is cleared to None.
			other.gameObject.GetComponent<ObjectScript>().ToggleKinematic(true);
			if(other.gameObject.GetComponent<Rigidbody>().constraints == RigidbodyConstraints.FreezeAll) {
				other.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			}
		}
	}

	void FixedUpdate () {
		// Velocity is overwritten every physics step, so speed stays at 7.5 along forwardDirection
		// whatever other forces act.
		if(canMove)
			GetComponent<Rigidbody>().velocity = forwardDirection * 7.5f;
	}

	void Activate() {
		// Only the first activation runs and scores; later contacts skip it.
		if(!canMove) {
			if(GetComponent<AudioSource>()) {
				GetComponent<AudioSource>().Play();
			}
			GoatController.SharedController().Hit(gameObject, false);
			canMove = true;
			// Moving along X locks the Z position, any other direction locks X, and rotation is
			// frozen either way.
			if(forwardDirection == Vector3.right || forwardDirection == Vector3.left) {
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationZ ;
			}
			else {
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationZ ;
			}
			GetComponent<Animation>().CrossFade(runAnimName);
		}
	}
}
