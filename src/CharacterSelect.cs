using UnityEngine;

public class CharacterSelect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Frees unreferenced assets before the main menu loads when Escape or Android back is
			// pressed.
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("MainMenuScene");
		}
	}
}
