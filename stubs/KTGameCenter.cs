// Stand-in for the KTGameCenter plug-in (Game Center ranks). There is no Game Center here: the ranks
// keep the values they start with.
using UnityEngine;

public class KTGameCenter : MonoBehaviour
{
	static KTGameCenter sharedCenter;
	public int killingsRank, totalScoreRank, highScoreRank;

	void Awake () { sharedCenter = this; }

	// Null (a destroyed instance counts as null) while no KTGameCenter is in the scene.
	public static KTGameCenter SharedCenter () { return sharedCenter; }
}
