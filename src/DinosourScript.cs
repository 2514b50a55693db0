/*
 * Walks a dinosaur sideways each frame until it touches the player, then plays an attack
 * animation, reports the hit to the goat controller and resumes walking three seconds later.
 */
using UnityEngine;
using System.Collections;

public class DinosourScript : MonoBehaviour {

	public DinosourType type;

	bool isHit;
	
	void Start () {
		isHit = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isHit) {
			Vector3 forwardDir = transform.TransformDirection(Vector3.left);

			// The second type walks the opposite way, converted from local to world space.
			if(type == DinosourType.kDinosour2) {
				forwardDir = transform.TransformDirection(Vector3.right);
			}
			transform.Translate(forwardDir * Time.deltaTime * 4f, Space.World);
		}
	}

	void OnCollisionEnter(Collision other) {
		if(other.gameObject.CompareTag("Player")) {
			isHit = true;
			GetComponent<Animation>().Stop();

			if(type == DinosourType.kDinosour2)
				GetComponent<Animation>().Play("attack");
			else
				GetComponent<Animation>().Play("bite");

			// Movement stays paused by isHit until this coroutine clears it.
			StartCoroutine(ToggleHit());

			GoatController.SharedController().Hit(gameObject, false);
		}
	}

	IEnumerator ToggleHit() {
		yield return new WaitForSeconds(3);
		isHit = false;
		GetComponent<Animation>().Play("walk");
	}

	public enum DinosourType {
		kDinosour1,
		kDinosour2
	}
}
