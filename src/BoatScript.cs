/*
 * Keeps a boat fully frozen until the player hits it. It then lets the boat slide and turn about
 * the vertical axis, and drops its attached objects toward the player's position.
 */
using UnityEngine;

public class BoatScript : MonoBehaviour {

	public ObjectScript[] fallingObjects;
	bool isHit;
	
	// Use this for initialization
	void Start () {
	
		if(GetComponent<Rigidbody>()){
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		}
	}
	
	void OnCollisionEnter(Collision other) {
		if(other.transform.tag.Equals ("Player")){
			
			isHit = true;
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		
			if(fallingObjects.Length > 0){
				for (int i = 0; i < fallingObjects.Length; i++) {
					if(fallingObjects[i]){
						
						// Animation-driven objects fall only while their animation plays; Stop
						// clears that, so a second hit skips them. Animator-driven objects lose
						// their controller and animator before falling.
						if(fallingObjects[i].GetComponent<Animation>()){
							if(fallingObjects[i].GetComponent<Animation>().isPlaying){
								fallingObjects[i].GetComponent<Animation>().Stop();
								fallingObjects[i].SetupForFall(other.transform.position);
							}
						} else if(fallingObjects[i].GetComponent<Animator>()){
							fallingObjects[i].GetComponent<Animator>().runtimeAnimatorController = null;
							fallingObjects[i].GetComponent<Animator>().enabled = false;
							
							fallingObjects[i].SetupForFall(other.transform.position);
						}
					}
				}
			}
		}
	}
}
