using UnityEngine;

/// <summary>
/// The helicopter that a fixed PalletScript pad turns on while the player stands on it.
/// </summary>
public class Huey : MonoBehaviour {

	public void Activate(){
		GetComponent<Animation>().Play();
		GetComponent<AudioSource>().Play();
	}

	public void Deactivate(){
		GetComponent<Animation>().Stop();
		GetComponent<AudioSource>().Stop();
	}
}
