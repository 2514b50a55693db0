/*
 * Drives a scene prop that reacts when an object tagged Player touches it. Start picks the
 * Animation source, makes any rigidbody kinematic, freezes props by name, and attaches an
 * ObjectRenderer to a renderer it finds. Collision and trigger callbacks feed Hit, which reports
 * to GoatController, removes hoMove, runs a name-specific effect and then destroys, animates or
 * re-arms the object. canCheckForHit gates Hit and ToggleHit restores it after one second.
 * isExploding, bringDown and explosionPosition are written by AddExplosionForce and SetupForFall
 * and read by FixedUpdate each physics step.
 */
using UnityEngine;
using System.Collections;

public class ObjectScript : MonoBehaviour {
	
	public GameObject model;
	public string deathAnim;
	public bool fallingObject;
	
	/// <summary>
	/// Cleared when a Player hit is handled and set back by ToggleHit after one second, so one
	/// contact is not counted several times.
	/// </summary>
	private bool canCheckForHit = true;
	
	/// <summary>
	/// Set when a falling object touches a TerrainTag object on layer 9; it lets a later Player hit
	/// on an animated falling object go past the early return in Hit.
	/// </summary>
	private bool hitWater;
	
	private Renderer renderer;
	
	/// <summary>
	/// isExploding is cleared by ToggleExplosion two seconds after AddExplosionForce, but
	/// SetupForFall sets it without starting that timer.
	/// </summary>
	private bool isExploding;
	private bool bringDown;
	private Vector3 explosionPosition;
	private float force;
	
	private bool canBecomeKinematic;
	
	/// <summary>
	/// True only when deathAnim is non-empty; a hit then crossfades to deathAnim instead of
	/// destroying the object at once.
	/// </summary>
	private bool canCheckForRemoval;
	
	/// <summary>
	/// Set by Hit after the death animation starts; ToggleKinematic(false) destroys the object when
	/// this and canCheckForRemoval are both true.
	/// </summary>
	private bool canDestroy;
	
	private Animation animation;
	
	void Start(){
		// Without a model assigned, the Animation is taken from this object itself.
		if(model == null) { animation = GetComponent<Animation>(); }
		else { animation = model.GetComponent<Animation>(); }
		
		if(deathAnim.Equals(string.Empty) || deathAnim == null){
			canCheckForRemoval = false;
		} else {
			canCheckForRemoval = true;
		}
		
		canDestroy = false;
			
		if(animation && transform.FindChild("Audience")){
			renderer = transform.FindChild("Audience").GetComponent<Renderer>();
		}

		// While hoMove is present gravity stays off; Hit turns it back on when it removes hoMove.
		if(gameObject.GetComponent<hoMove>()){
			GetComponent<Rigidbody>().useGravity = false;
		}
		
		// Props matching these names start with every position and rotation axis frozen; Hit
		// releases exactly this combination on the first Player contact.
		if(transform.name.Contains("tree") || transform.name.Contains("Tree") || transform.name.Contains("fence") ||
		   transform.name.Contains("wall") || transform.name.Contains("Fence")|| transform.name.Contains("Fance")||
		   transform.name.Contains("Gas_Banner") || transform.name.Contains("Male") || transform.name.Contains("Female")||
		   transform.name.Contains("Signboard")){
			if(GetComponent<Rigidbody>())
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionX;
			
		}
		
		// "Metal_Fance1" and "Metal_Fence2" also match the "Fance" and "Fence" tests above, so
		// this undoes that freeze for them.
		if(transform.name.Equals("Metal_Fance1") || transform.name.Equals("Metal_Fence2")){
			if(GetComponent<Rigidbody>())
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
		
		if(GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().isKinematic = true;
		
		canBecomeKinematic = false;
		
		Renderer rend = null;
		
		// The first Renderer found, on this object or else on a child, gets an ObjectRenderer
		// initialised with this script.
		if(gameObject.GetComponent<Renderer>()){
			rend = gameObject.GetComponent<Renderer>();
		} 
		else if(gameObject.GetComponentInChildren<Renderer>()){
			rend = gameObject.GetComponentInChildren<Renderer>();  
        }
		else if(gameObject.GetComponentsInChildren<Renderer>().Length > 0){
			rend = gameObject.GetComponentsInChildren<Renderer>()[0];  
        }

		rend.gameObject.AddComponent<ObjectRenderer>().Init(GetComponent<ObjectScript>());
		
		// Objects named Ragdoll start with every child body kinematic until a Player enters their
		// trigger.
		ToggleRagdollKinematics(true);
	}
	
	void FixedUpdate() {
		
		// Non-falling objects are pushed by force (3000 from AddExplosionForce) within radius 10.
		// Falling objects get a fixed 5000 within radius 5, or a steady 1000 downward once
		// bringDown is set.
		if(isExploding && !fallingObject){
			if(GetComponent<Rigidbody>())
				GetComponent<Rigidbody>().AddExplosionForce(force, explosionPosition, 10.0f);
			
		} else if(fallingObject){
			if(isExploding)
				GetComponent<Rigidbody>().AddExplosionForce(5000.0f, explosionPosition, 5.0f);
			else if(bringDown)
				GetComponent<Rigidbody>().AddForce(Vector3.down * 1000);
		}
			
	}

	void OnCollisionEnter(Collision other){
		
		Hit(other.gameObject);
	}
	
	void OnTriggerEnter(Collider other){
	
		// A Ragdoll touched by the Player turns physical without going through Hit; any other
		// trigger contact counts as a hit.
		if(transform.name.Contains("Ragdoll") && other.transform.tag.Equals("Player")){
			ToggleRagdollKinematics(false);
		} else{		
			Hit(other.gameObject);
		}
	}
	
	void OnTriggerExit(Collider other){
		
		// Ragdoll bodies freeze again only while a trigger BoxCollider remains; after
		// DestroyKinematicCheckCollider removes it, the ragdoll stays physical.
		if(IsKinematicsCheckColliderPresent()){
			ToggleRagdollKinematics(true);
		}
	}
	
	bool IsKinematicsCheckColliderPresent(){
		bool isPresent = false;
		
		BoxCollider [] colliders = gameObject.GetComponents<BoxCollider>();
		
		for(int x = 0; x < colliders.Length; x++){
			if(colliders[x].isTrigger){
				isPresent = true;
				break;
			}	
		}
		
		return isPresent;
	}
	
	/// <summary>
	/// Removes only the first trigger BoxCollider found and does nothing if there is none.
	/// </summary>
	void DestroyKinematicCheckCollider(){
		
		BoxCollider check = null;
		BoxCollider [] colliders = gameObject.GetComponents<BoxCollider>();
		
		for(int x = 0; x < colliders.Length; x++){
			if(colliders[x].isTrigger){
				check = colliders[x];
				break;
			}	
		}
		
		if(check != null){
			Destroy(check);
		}
				
	}
	
	void ToggleRagdollKinematics(bool isKinematic){
		
		// GetComponentsInChildren includes this object's own rigidbody, so it is switched along
		// with the children.
		if(transform.name.Contains("Ragdoll")){
			Rigidbody [] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
			for(int x = 0; x < rigidbodies.Length;x++){
				rigidbodies[x].isKinematic = isKinematic;
			}
		}
		
	}
	
	void Hit(GameObject obj){
		if(obj.CompareTag("Player") && canCheckForHit){ 

			// Only the exact all-axes set applied in Start is released; other constraint sets are
			// left as they are.
			if(GetComponent<Rigidbody>() && GetComponent<Rigidbody>().constraints == (RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionX)){
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			}
				
			// A falling object with a rigidbody and either kind of animation pauses hits for one
			// second and stops here until hitWater is set.
			if(fallingObject && GetComponent<Rigidbody>()){
				if(animation){
					canCheckForHit = false;
					StartCoroutine(ToggleHit());
					if(!hitWater) return;
				} else if(gameObject.GetComponent<Animator>()){
					canCheckForHit = false;
					StartCoroutine(ToggleHit());
					if(!hitWater) return;
				}
			}
			
			// Below this point GoatController is told once, and canCheckForHit stays false unless
			// a ToggleHit further down re-arms it.
			canCheckForHit = false;
			GoatController.SharedController().Hit(gameObject, false);
			
			if(gameObject.GetComponent<hoMove>()){
				gameObject.GetComponent<hoMove>().Stop();
				GetComponent<Rigidbody>().useGravity = true;
				GetComponent<Collider>().isTrigger = false;
				Destroy(gameObject.GetComponent<hoMove>());
			}
			
			if(transform.name.Contains("Monster Cat Bat")){
				GameObject effect = transform.FindChild("Effect").gameObject;
				effect.SetActive(true);
				// Re-parenting the effect keeps it alive when this object is destroyed 0.25 s
				// later.
				effect.transform.parent = transform.parent;
				canDestroy = false;
				Destroy(gameObject, 0.25f);
			} 
			if(transform.name.Equals("Pumpkin2") || transform.name.Equals("Pumpkin3")){
				transform.FindChild("Explosion").gameObject.SetActive(true);
				Destroy(gameObject, 0.3f);
			}
			else if(transform.name.Equals("Hydrant")  || transform.name.Equals("Grill") || transform.name.Equals("Pack")  || transform.name.Equals("Gas_bottle")){
				// Appending "1" stops the name matching these tests, so the burst runs once;
				// HideWater destroys the first child 3.5 s later.
				transform.name = transform.name + "1";
				
				if(gameObject.GetComponent<AudioSource>())	
					gameObject.GetComponent<AudioSource>().Play();
				
				if(transform.GetChild(0)){
					transform.GetChild(0).gameObject.SetActive(true);
					StartCoroutine(HideWater(transform.GetChild(0).gameObject));
				}
			} else if(transform.name.Contains("Plane")){
				GameObject explosion = Instantiate(Resources.Load("explosion05")) as GameObject;
				explosion.transform.position = transform.position;
				Destroy(gameObject, 1.0f);
			} else if(transform.name.Equals("football")){
				Destroy(gameObject);
			} else if(transform.name == "Barrel6"){
				transform.name = "Barrel7";
				if(transform.GetChild(0)){
					transform.GetChild(0).gameObject.SetActive(true);
				}
			}
			
			// A playing or falling animated object either starts deathAnim, leaving removal to
			// ToggleKinematic, or is destroyed. A Ragdoll loses its trigger check collider and
			// stops animating so physics takes over. An idle animated object is re-armed after one
			// second.
			if(animation){
				if(animation.isPlaying || fallingObject){
					if(!name.Contains("Ragdoll")){
						if(canCheckForRemoval){
							canDestroy = true;
							animation.CrossFade(this.deathAnim);
						} else {
							Destroy(gameObject);
						}
					}
					else {
						DestroyKinematicCheckCollider();
						animation.Stop();
					}
				} else {
					StartCoroutine(ToggleHit());
				}
			} else if(transform.name.Contains("Shrooms")){
				Destroy(gameObject);
			} else if(gameObject.GetComponent<Animator>()){
				Animator anim = gameObject.GetComponent<Animator>();
				//If it has an animation controller, or if it's a falling object
				if(anim.runtimeAnimatorController != null || fallingObject){
					Destroy(gameObject);
				}
			} else {
				// Props with no animation, like those with an idle one, can be hit again after 1 s.
				StartCoroutine(ToggleHit());
			}
			if(gameObject.GetComponent<AudioSource>()){
				gameObject.GetComponent<AudioSource>().Play();
			}
			
		}
		else if(obj.CompareTag("TerrainTag") && obj.layer == 9 && fallingObject){
		
			hitWater = true;
		}
	}
	
	IEnumerator HideWater(GameObject obj){
		yield return new WaitForSeconds(3.5f);
		Destroy(obj);
	}
	
	void AddRigidbody(Collision other){
		if(!gameObject.GetComponent<Rigidbody>()){
			Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity = true;
		}
	}
	
	/// <summary>
	/// The blast origin comes in as pos. Destroy takes effect at the end of the frame, so the steps
	/// below still run and set a 3000 force that FixedUpdate applies for two seconds.
	/// </summary>
	void AddExplosionForce(Vector3 pos){
		
		if(animation){
			if(animation.isPlaying){
				Destroy(gameObject);
				animation.Stop();
			}
		} else if(gameObject.GetComponent<Animator>() && gameObject.GetComponent<Animator>().runtimeAnimatorController != null){
			GetComponent<Collider>().isTrigger = true;
			Destroy(gameObject);
		}
		
		if(gameObject.GetComponent<hoMove>()){
			Destroy(gameObject.GetComponent<hoMove>());
			GetComponent<Rigidbody>().useGravity = true;
		}
		
		if(GetComponent<Rigidbody>() && GetComponent<Rigidbody>().constraints != RigidbodyConstraints.None){
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
		
		force = 3000.0f;
		isExploding = true;
		explosionPosition = pos;
		
		StartCoroutine(ToggleExplosion());
		
	}
	
	IEnumerator ToggleExplosion(){
		yield return new WaitForSeconds(2.0f);
		isExploding = false;
	}
	
	IEnumerator ToggleHit(){
		yield return new WaitForSeconds(1.0f);
		canCheckForHit = true;
	}
	
	/// <summary>
	/// Runs only for falling objects: it adds a new rigidbody with mass 40 and drag 1, flattens the
	/// BoxCollider to 0.2 in z, and starts the 5000 blast from pos.
	/// </summary>
	public void SetupForFall(Vector3 pos){
		
		if(fallingObject){
			explosionPosition = pos;
			gameObject.AddComponent<Rigidbody>();
			GetComponent<Rigidbody>().mass = 40.0f;
			GetComponent<Rigidbody>().angularDrag = 1.0f;
			GetComponent<Rigidbody>().drag = 1.0f;
			
			BoxCollider collider = GetComponent<Collider>() as BoxCollider;
			collider.size = new Vector3(collider.size.x, collider.size.y, 0.2f);
			isExploding = true;
		}
	}
	
	/// <summary>
	/// After one second FixedUpdate switches a falling object to the steady downward push, once
	/// isExploding is false.
	/// </summary>
	IEnumerator ToggleBringDown(){
		yield return new WaitForSeconds(1.0f);
		bringDown = true;
	}
	
	/// <summary>
	/// Both branches cancel earlier polling. true makes the body dynamic at once. false polls every
	/// 0.4 s for it to settle, and destroys the object at once if its death animation has started.
	/// </summary>
	public void ToggleKinematic(bool activate){
		if(GetComponent<Rigidbody>()){
			CancelInvoke("CheckToTurnOnKinematic");
			
			if(activate){
				GetComponent<Rigidbody>().isKinematic = !activate;
				canBecomeKinematic = false;
			}
			else {
			
				canBecomeKinematic = true;
				InvokeRepeating("CheckToTurnOnKinematic", .4f, .4f);
				if(canCheckForRemoval && canDestroy){
					Destroy(this.gameObject);	
				}
			}
			
		}
	}
	
	void CheckToTurnOnKinematic(){
		if(canBecomeKinematic){
			// For example, a velocity of (0.1, 0.1, 0) has magnitude about 0.14 and freezes the
			// body; the polling then stops.
			if(GetComponent<Rigidbody>().velocity.magnitude < .2f && !GetComponent<Rigidbody>().isKinematic){
				GetComponent<Rigidbody>().isKinematic = true;
				canBecomeKinematic = false;
				CancelInvoke("CheckToTurnOnKinematic");
			}
		}
	}
}
