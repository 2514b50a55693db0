/*
 * Walks an animal along a local axis until it hits the player, then plays an attack animation,
 * reports the hit to GoatController and resumes walking after three seconds.
 */
using UnityEngine;
using System.Collections;

public class AnimalScript : MonoBehaviour {
	
	bool isHit;
	public AnimalType animalType;
	
	public enum AnimalType{
		kStag,
		kLion,
		kElephant
	}
	
	void Start(){
		isHit = false;
	}
	
	void Update () {
		if(!isHit){
			// Stags walk along local right, elephants along local back and lions along local left,
			// at 4 units per second in world space.
			Vector3 dir = transform.TransformDirection(Vector3.right);
			if(animalType == AnimalType.kElephant){
				dir = transform.TransformDirection(Vector3.back);
			}else if(animalType == AnimalType.kLion){
				dir = transform.TransformDirection(Vector3.left);
			}
			transform.Translate (dir*Time.deltaTime*4, Space.World);
		}
	}
	
	void OnCollisionEnter(Collision other){
		if(other.gameObject.CompareTag ("Player")){
			isHit = true;
			GetComponent<Animation>().Stop();
			string anim = "hornAttack1";
			if(animalType == AnimalType.kElephant){
				anim = "TuskComboAttack";
			} else if(animalType == AnimalType.kLion){
				anim = "roar";
			}
			GetComponent<Animation>().Play(anim);
			StartCoroutine(ToggleHit());
			
			GoatController.SharedController().Hit(gameObject, false);
		}
	}
	
	IEnumerator ToggleHit(){
		yield return new WaitForSeconds(3.0f);
		
		isHit = false;
		GetComponent<Animation>().Play("walk");
	}
}
