/*
 * Orbits the camera around a target. Init records its offset from the target, and an intro orbit
 * runs first. After that, a mouse drag or a one-finger touch orbits the camera, and once input
 * stops RevertCamera eases it back to the stored offset. SetupForRagdoll makes it also follow a
 * ragdoll at a fixed world offset.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

	public Transform target;
	public float speed;
	bool shouldRevert;
	[HideInInspector]public bool startingRotation;
	/// <summary>
	/// Local-space position and Euler offsets of the camera from the target, which RevertCamera
	/// restores.
	/// </summary>
	private Vector3 posDiff = Vector3.zero;
	private Vector3 angleDiff = Vector3.zero;
	private float minYPos;
	private float maxYPos;
	
	bool isIndependent;
	Transform ragdoll;
	Vector3 rPosDiff = Vector3.zero;
	Vector3 rAngleDiff = Vector3.zero;
	
	public void Init(Transform t){
		target = t;
		startingRotation = true;
		
		posDiff = new Vector3(transform.localPosition.x - target.localPosition.x, 
			transform.localPosition.y - target.localPosition.y,
			transform.localPosition.z - target.localPosition.z);
		
		angleDiff = new Vector3(transform.localEulerAngles.x - target.localEulerAngles.x, 
			transform.localEulerAngles.y - target.localEulerAngles.y,
			transform.localEulerAngles.z - target.localEulerAngles.z);
		
		SetMinMaxPositions();
	}
	
	void Update(){
		if(target == null)
			return;
		
		if(startingRotation){
			// Intro orbit of 2.5 degrees per frame. It ends when the yaw falls within 1.5 degrees
			// below to 1 degree above 0, a window as wide as the step, so every start yaw reaches
			// it; the offsets are captured again there.
			transform.RotateAround(target.position, Vector3.down, 2.5f);
			// localEulerAngles.y is always 0 to 360, so only the inner test actually filters.
			if(transform.localEulerAngles.y >= 0){
				if(transform.localEulerAngles.y <= 1 || transform.localEulerAngles.y > 358.5f){
					startingRotation = false;
					posDiff = new Vector3(transform.localPosition.x - target.localPosition.x, 
					                      transform.localPosition.y - target.localPosition.y,
					                      transform.localPosition.z - target.localPosition.z);
					
					angleDiff = new Vector3(transform.localEulerAngles.x - target.localEulerAngles.x, 
					                        transform.localEulerAngles.y - target.localEulerAngles.y,
					                        transform.localEulerAngles.z - target.localEulerAngles.z);
					
					SetMinMaxPositions();
				}
			}
			return;
		}
		
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
			if(Input.GetMouseButton (0) && !GameController.SharedController().isUsingControls){
				RotateCamera(Input.GetAxis("Mouse X"), false);
			} else if(posDiff != Vector3.zero && !GameController.SharedController().isUsingControls && shouldRevert){
				RevertCamera();
			}
		} else {
			if(!GameController.SharedController().isUsingControls && Input.touchCount == 1){
				
				Touch touch = Input.GetTouch(0);
				
				switch(touch.phase){
					case TouchPhase.Moved:
						// A touch passes the negated delta about Vector3.down, which turns the
						// same way as the mouse about Vector3.up. For example, a 10-pixel drag
						// gives -1, the same turn as a mouse X of 1.
						RotateCamera(-touch.deltaPosition.x * 0.1f, true);
						break;
				}
				
			} else if(posDiff != Vector3.zero && !GameController.SharedController().isUsingControls && shouldRevert){
				RevertCamera();
			}
		}
		
		// This runs after the orbit code and overwrites position and rotation, so while a ragdoll
		// is followed the ragdoll offset wins.
		if(isIndependent){
			Vector3 pos = new Vector3(ragdoll.position.x + rPosDiff.x, 
			                          ragdoll.position.y + rPosDiff.y,
			                          ragdoll.position.z + rPosDiff.z);
			
			transform.position = pos;
			transform.LookAt(ragdoll.position);
		}
	}
	
	void RotateCamera(float val, bool touch){
		
		if(GameController.SharedController().pausePanel.activeSelf){
			return;
		}
		
		// Bounds are taken again only when a new drag starts, not on each frame of it.
		if(!shouldRevert){
			SetMinMaxPositions();
		}
		if(touch){
			transform.RotateAround(target.position, Vector3.down, val * speed);
		} else {
			transform.RotateAround(target.position, Vector3.up, val * speed);
		}
		shouldRevert = true;
	}
	
	void RevertCamera(){
		// Only x and z are restored, and the height is kept. At 60 fps the Lerp covers about 5% of
		// the gap per frame, so a gap of 1 unit drops below 0.05 after about 59 frames, which ends
		// the revert. Rotation has no end test of its own.
		Vector3 vec = new Vector3(target.localPosition.x + posDiff.x, 
		                          transform.localPosition.y,
		                          target.localPosition.z + posDiff.z);
		
		transform.localPosition = Vector3.Lerp(transform.localPosition, vec, Time.deltaTime * 3);
		
		Vector3 angle = new Vector3(target.localEulerAngles.x + angleDiff.x, 
		                            target.localEulerAngles.y + angleDiff.y,
		                            target.localEulerAngles.z + angleDiff.z);
		
		transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(angle), Time.deltaTime * 3);
		float dist = Vector3.Distance (transform.localPosition, vec);
		if(dist < 0.05f){
			shouldRevert = false;
		}
	}
	
	void SetMinMaxPositions(){
		minYPos = transform.localPosition.y - 0.9f;
		maxYPos = transform.localPosition.y + 0.6f;
	}
	
	/// <summary>
	/// These offsets are in world space, unlike Init's local ones, and no code shown here clears
	/// isIndependent.
	/// </summary>
	public void SetupForRagdoll(Transform trg){
		ragdoll = trg;
		
		rPosDiff = new Vector3(transform.position.x - trg.position.x, 
		                      transform.position.y - trg.position.y,
		                      transform.position.z - trg.position.z);
		
		rAngleDiff = new Vector3(transform.eulerAngles.x - trg.eulerAngles.x, 
		                        transform.eulerAngles.y - trg.eulerAngles.y,
		                        transform.eulerAngles.z - trg.eulerAngles.z);
		
		isIndependent = true;
	}
}
