/*
 * Removes the object it sits on seven seconds after it starts, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroyEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(DestroyObject());
	}

	IEnumerator DestroyObject() {
		yield return new WaitForSeconds(7f);
		Destroy(gameObject);
	}

}
