/*
 * Lifts a moving pallet while elevated and lowers it back to y = 0; a non-moving pallet instead
 * turns the heli on and off as the Player stands on it. Elevate starts a climb of 0.1 per frame
 * and StopElevate halts it. When the Player steps off, shouldMove clears and Update lowers the
 * pallet 0.6 per frame.
 */
using UnityEngine;

public class PalletScript : MonoBehaviour 
{
	
	public bool movingPallet;
	public Huey heli;
	private bool shouldMove;
	private bool moveUp;
	private float standTime;
	
	void Start () 
	{
		standTime = 0.0f;
		shouldMove = false;
		moveUp = false;
	}

	void Update () 
	{
		if(!movingPallet){ return; }
		
		if(shouldMove){
			if(moveUp){
				transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
			}
		} else if(transform.position.y > 0){
			transform.position = new Vector3(transform.position.x, transform.position.y - 0.6f, transform.position.z);
			
			// Stops the last step overshooting: y = 0.4 drops to -0.2 and is set to 0.
			if(transform.position.y < 0.0f)
				transform.position = new Vector3(transform.position.x, 0.0f, transform.position.z);
		}
	}
	
	void OnCollisionEnter(Collision other) 
	{
		if(other.gameObject.tag == "Player" ){
			if(!movingPallet){
				heli.Activate();
			}
		}
	}
	
	void OnCollisionExit(Collision other) 
	{
		if(other.gameObject.tag == "Player" ){
			if(movingPallet){
				shouldMove = false;
				moveUp = false;
				standTime = 0.0f;
				shouldMove = false;
			} else {
				heli.Deactivate();
			}
		}
	}
	
	public void Elevate(){
		// A stopped climb cannot restart until the Player leaves and clears shouldMove.
		if(!shouldMove){
			shouldMove = true;
			moveUp = true;
		}
	}
	
	public void StopElevate(){
		moveUp = false;
	}
	
}
