/*
 * Runs one vehicle of a spawned group. It waits startTime seconds, then is driven at a fixed speed
 * of 30 as a gravity-free trigger until Stop is called. Stop(1) halts it in place and flips the
 * direction of the next run. Stop(2 or -1), or touching the Player, releases it to normal physics,
 * and five seconds later a replacement group is spawned through GameController and this vehicle is
 * destroyed. Two flags, each re-armed one second after being cleared, keep repeated end or hit
 * events from being handled twice in a row.
 */
using UnityEngine;
using System.Collections;

public class VehicleScript : MonoBehaviour
{
		/// <summary>
		/// Delay in seconds before the first run, passed to MoveTrain as a float.
		/// </summary>
		public int startTime;
		bool isBeingHit;
		bool shouldStop = true;
		bool canCheckForHit = true;
		/// <summary>
		/// Odd values drive along local right and even values along local left. Stop(1) increments
		/// it, so 1 drives right and the next run after Stop(1), at 2, drives left.
		/// </summary>
		int destination;
		Vector3 startPos;
		Vector3 startRotation;
		/// <summary>
		/// Stop returns early while this is false. Every move start and every Stop(1) clear it, and
		/// ToggleCheckForEnd sets it again one second later.
		/// </summary>
		bool canCheckForEnd;
		bool createNewOne;
		
		void Start ()
		{
				createNewOne = false;
				canCheckForEnd = true;
				destination = 1;
				startPos = transform.position;
				startRotation = transform.eulerAngles;
				StartCoroutine (MoveTrain (startTime));
		}

		void FixedUpdate ()
		{
				// Velocity is rewritten on every physics step while moving, so contacts never slow
				// the vehicle down.
				if (!shouldStop) {
						if (destination % 2 != 0) {
								GetComponent<Rigidbody>().velocity = transform.TransformDirection (Vector3.right) * 30;
						} else {
								GetComponent<Rigidbody>().velocity = transform.TransformDirection (Vector3.left) * 30;
						}
				}
		}
	
		IEnumerator MoveTrain (float delay)
		{
				yield return new WaitForSeconds (delay);
				if (!isBeingHit) {
						// After this setup only world Z movement remains free and rotation is
						// locked, so the velocity set from local right or left can act only along
						// Z.
						GetComponent<Collider>().isTrigger = true;
						GetComponent<Rigidbody>().useGravity = false;
						GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
						shouldStop = false;
						if (gameObject.GetComponent<AudioSource>()) {
								gameObject.GetComponent<AudioSource>().Play ();
						}
						canCheckForEnd = false;
						StartCoroutine (ToggleCheckForEnd ());
				}
		}

		/// <summary>
		/// With dest 1 the vehicle keeps its trigger setup and only stops and reverses. With 2 or
		/// -1 it also schedules Reset. Any other value skips both branches but still reaches the
		/// release below.
		/// </summary>
		public void Stop (int dest)
		{
				if (!canCheckForEnd) {
						return;
				}
				if (dest == 1) {
						destination++;
						isBeingHit = false;
						shouldStop = true;
						canCheckForEnd = false;
						shouldStop = true;
						GetComponent<Rigidbody>().velocity = Vector3.zero;
						StartCoroutine (ToggleCheckForEnd ());
						return;
				} else if (dest == 2 || dest == -1) {
						StopCoroutine ("MoveTrain");
						StopCoroutine ("Reset");
						StartCoroutine ("Reset");
						isBeingHit = true;
						shouldStop = true;
				}
				// Undoes MoveTrain's setup, so the vehicle becomes a solid body that falls and
				// tumbles freely.
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Collider>().isTrigger = false;
				GetComponent<Rigidbody>().useGravity = true;
				GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}

		IEnumerator ToggleCheckForEnd ()
		{
				yield return new WaitForSeconds (1.0f);
				canCheckForEnd = true;
		}

		void OnCollisionEnter (Collision other)
		{
				// The same handler is in OnTriggerEnter because the collider switches between
				// trigger and solid. canCheckForHit blocks another hit for one second.
				if (other.gameObject.CompareTag ("Player") && canCheckForHit) {
						canCheckForHit = false;
						GoatController.SharedController ().Hit (gameObject, false);
						Stop (-1);

						if (GetComponent<Animation>()) {
								// For animated vehicles only, this turns the collider back into a
								// trigger after Stop(-1) had made it solid.
								GetComponent<Collider>().isTrigger = true;
								GetComponent<Animation>().Stop ();
						} else if (gameObject.GetComponent<Animator>()) {
								GetComponent<Collider>().isTrigger = true;
								Destroy (gameObject.GetComponent<Animator>());
						}
						StartCoroutine (ToggleHit ());
				}
		}

		void OnTriggerEnter (Collider other)
		{
				if (other.gameObject.CompareTag ("Player") && canCheckForHit) {
						canCheckForHit = false;
						GoatController.SharedController ().Hit (gameObject, false);
						Stop (-1);
						if (GetComponent<Animation>()) {
								GetComponent<Collider>().isTrigger = true;
								GetComponent<Animation>().Stop ();
						} else if (gameObject.GetComponent<Animator>()) {
								GetComponent<Collider>().isTrigger = true;
								Destroy (gameObject.GetComponent<Animator>());
						}
						StartCoroutine (ToggleHit ());
				}
		}

		IEnumerator Reset ()
		{
				// A crashed vehicle stays in the scene for five seconds before the group is
				// replaced.
				yield return new WaitForSeconds (5.0f);
				// Only the first vehicle to finish its timer spawns the group. The flag stays set
				// for 0.1 seconds, and every vehicle whose timer ended is removed then.
				if (!GameController.SharedController ().createNewTrain) {
						GameController.SharedController ().createNewTrain = true;
						Instantiate (GameController.SharedController ().trainGroup);
				}
				StartCoroutine (ToggleNewTrain ());
		}

		IEnumerator ToggleNewTrain ()
		{
				yield return new WaitForSeconds (0.1f);
				// Clearing the shared flag lets a later crash spawn a new group again.
				GameController.SharedController ().createNewTrain = false;
				Destroy (gameObject);
		}

		IEnumerator ToggleHit ()
		{
				yield return new WaitForSeconds (1.0f);
				canCheckForHit = true;
		}
}
