using UnityEngine;

/// <summary>
/// On the object "MapSelect" of MapSelectScene.
/// </summary>
public class MapSelect : MonoBehaviour {

	// Indexed by video number.
	public GameObject[] videoButtons;

	public void HideVideoButton(int number){
		videoButtons[number].SetActive(false);
	}
}
