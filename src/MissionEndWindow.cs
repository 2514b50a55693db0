using UnityEngine;

/// <summary>
/// The mission-end panel; Window hides its stars while a dialog is open.
/// </summary>
public class MissionEndWindow : MonoBehaviour {

	public GameObject leftStar;
	public GameObject middleStar;
	public GameObject rightStar;
}
