using UnityEngine;

/// <summary>
/// The game scene's controller: holds the scene's panels and flags, starts the camera and plays
/// explosions.
/// </summary>
public class GameController : MonoBehaviour {

	private static GameController sharedInstance;

	public GameObject pausePanel;
	public MissionEndWindow missionEndWindow;
	public GameObject trainGroup;
	[HideInInspector] public bool isUsingControls;
	[HideInInspector] public bool createNewTrain;

	void Awake () {
		sharedInstance = this;
	}

	void Start () {
		// The camera follows the player's dino.
		CameraScript cameraScript = FindObjectOfType<CameraScript>();
		if(cameraScript){
			cameraScript.Init(GoatController.SharedController().transform);
		}
	}

	/// <summary>
	/// The game scene's instance; null where there is none.
	/// </summary>
	public static GameController SharedController()
	{
		return sharedInstance;
	}

	/// <summary>
	/// Shows the explosion effect at the object, pushes the props within 10 units away, and removes the
	/// object.
	/// </summary>
	public void PlayExplosion(GameObject obj){
		GameObject explosion = Instantiate(Resources.Load("explosion05")) as GameObject;
		explosion.transform.position = obj.transform.position;
		foreach(ObjectScript prop in FindObjectsOfType<ObjectScript>()){
			if(Vector3.Distance(prop.transform.position, obj.transform.position) <= 10.0f){
				prop.gameObject.SendMessage("AddExplosionForce", obj.transform.position);
			}
		}
		Destroy(obj);
	}
}
