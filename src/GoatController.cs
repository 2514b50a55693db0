using UnityEngine;

/// <summary>
/// On the player's dino: counts this round's score and hands every hit to Controller.
/// </summary>
public class GoatController : MonoBehaviour {

	private static GoatController sharedInstance;

	private const int pointsPerHit = 10;
	public int score;

	void Awake () {
		sharedInstance = this;
	}

	public static GoatController SharedController()
	{
		return sharedInstance;
	}

	public void Hit(GameObject obj, bool isSpecial){
		score += pointsPerHit;
		print ("hit " + obj.name + " score= " + score);
		Controller.SharedController().AddKill(pointsPerHit, score);
	}
}
