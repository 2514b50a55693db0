/*
 * A rocket that climbs straight up once activated and destroys itself above y = 100. Activate runs
 * once: it shows the particle, makes the rigidbody dynamic with only vertical motion, and plays
 * its sound. FixedUpdate then pushes it upward by 1400 every physics step.
 */
using UnityEngine;

public class RocketScript : MonoBehaviour 
{
	
	public GameObject particle;
	private bool isActivated;

	void Start () 
	{
		isActivated = false;
	}
	
	void FixedUpdate() 
	{
		if(isActivated){
			GetComponent<Rigidbody>().AddForce(Vector3.up * 1400);
		}
	}

	void Update () 
	{
		if(isActivated){
			if(transform.position.y > 100.0f)
				Destroy(gameObject);
		}
	}
	
	public void Activate(){
		if(!isActivated){
			isActivated = true;
			particle.SetActive(true);
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			if(gameObject.GetComponent<AudioSource>()){
				gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
	
}
