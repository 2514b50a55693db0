using UnityEngine;

/// <summary>
/// Empty component; it may serve only as a marker on a GameObject.
/// </summary>
public class CameraStopScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
