/*
 * A plane moved by hoMove that the Player knocks out of its path and that returns after five
 * seconds. Start begins movement after one second unless the plane has been hit. A Player trigger
 * reports the hit to GoatController, stops hoMove, enables gravity and a solid collider, and sets
 * a 150-strength blast from the Player's position. FixedUpdate applies that blast for two seconds.
 */
using UnityEngine;
using System.Collections;

public class PlaneScript : MonoBehaviour {
	
	private bool isBeingHit;
	private bool isExploding;
	private Vector3 explosionPosition;
	private Vector3 startingPosition;
	private float force;
	
	private bool canCheckForHit = true;
	
	// Use this for initialization
	void Start () {
		startingPosition = transform.position;
		StartCoroutine(StartPlane(1.0f));
	}
	
	void FixedUpdate() {
		if(isExploding && GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().AddExplosionForce(force, explosionPosition, 10.0f);
	}
	
	void OnTriggerEnter(Collider other){
		if(other.gameObject.CompareTag("Player") && canCheckForHit){ 
			// Stays false until Reset, so one flight counts one hit.
			canCheckForHit = false;
			GoatController.SharedController().Hit(this.gameObject, false);
			isBeingHit = true;
			
			if(gameObject.GetComponent<hoMove>()){
				gameObject.GetComponent<hoMove>().Stop();
				GetComponent<Rigidbody>().useGravity = true;
				GetComponent<Collider>().isTrigger = false;
			}
			
			AddExplosionForce(other.transform.position);
			StartCoroutine(Reset());
		}
		
	}
	
	IEnumerator StartPlane(float delay){
		yield return new WaitForSeconds(delay);
		
		if(!isBeingHit && gameObject.GetComponent<hoMove>()){
			gameObject.GetComponent<hoMove>().StartMove();
		}
	}
	
	public void PlaySound(){
		if(gameObject.GetComponent<AudioSource>()){
			gameObject.GetComponent<AudioSource>().Play();
		}
	}
	
	void AddExplosionForce(Vector3 pos){
		force = 150.0f;
		isExploding = true;
		explosionPosition = pos;
		
		StartCoroutine(ToggleExplosion());
	}
	
	/// <summary>
	/// Waits 5 s, past ToggleExplosion's 2 s, then restores the start position, rotation, trigger
	/// and gravity settings and restarts hoMove.
	/// </summary>
	IEnumerator Reset(){
		yield return new WaitForSeconds(5.0f);
		
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		transform.position = startingPosition;
		
		isBeingHit = false;
		canCheckForHit = true;
		isExploding = false;
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Collider>().isTrigger = true;
		
		transform.eulerAngles = new Vector3(0, 0, 0);
		
		if(!isBeingHit)
			gameObject.GetComponent<hoMove>().StartMove();
	}
	
	IEnumerator ToggleExplosion(){
		yield return new WaitForSeconds(2.0f);
		isExploding = false;
	}
	
	IEnumerator ToggleHit(){
		yield return new WaitForSeconds(1.0f);
		canCheckForHit = true;
	}
	
}
