/*
 * Hides an object's renderers and collider while it is off camera and shows them again when it
 * returns.
 */
using UnityEngine;
using System.Collections;

public class EnableDisable : MonoBehaviour {
	
	private bool isVisible = true;

	// Use this for initialization
	void Start () {
	}
	
	void OnBecameVisible () {
		ChangeVisibility(true);
	}

	void OnBecameInvisible () {
		// A half-second recheck keeps brief drops out of view from hiding it.
		StartCoroutine(ConfirmChangeVisibility());
	}

	IEnumerator ConfirmChangeVisibility() {
		yield return new WaitForSeconds(0.5f);
		if(!GetComponent<Renderer>().isVisible) {
			ChangeVisibility(false);
		}
	}

	void ChangeVisibility(bool visible) {


		if(isVisible != visible) {
			isVisible = visible;
			foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
				r.enabled = visible;
			}
			GetComponent<Collider>().enabled = visible;
		}
		// GetComponentsInChildren includes this object, so its own renderer is re-enabled.
		GetComponent<Renderer>().enabled = true;

	}

}
