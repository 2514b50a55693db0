/*
 * On contact with the player, plays an explosion through the game controller and reports the hit
 * to the goat controller.
 */
using UnityEngine;

public class ExplosiveScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnCollisionEnter(Collision other) {
		if (other.gameObject.CompareTag ("Player")) {
			GameController.SharedController().PlayExplosion(gameObject);
			GoatController.SharedController().Hit(gameObject, false);
		}
	}

}
