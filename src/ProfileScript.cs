/*
 * Fills profile labels with Controller totals and KTGameCenter world ranks, and plays dinosaur
 * animations with sounds on button presses. When the controller's isAmazon flag is set,
 * UpdateRanks hides the rank labels and the leaderboard and achievements buttons and moves the
 * stat labels 32 units down. Each AnimNPressed plays clips[N-1] and then calls PlayAnim, which
 * restarts the clip and schedules a return to idleAct.
 */
using UnityEngine;
using System.Collections;

public class ProfileScript : MonoBehaviour {
	
	public UILabel totalKillsLabel;
	public UILabel totalKillsWorldRankLabel;
	
	public UILabel totalScoreLabel;
	public UILabel totalScoreWorldRankLabel;
	
	public UILabel highScoreLabel;
	public UILabel highScoreWorldRankLabel;
	
	public UILabel goatLevelLabel;
	
	public Animation goatAnim;
	public AudioClip[] clips;
	
	// Use this for initialization
	void Start () {
		UpdateRanks();
	}
	
	/// <summary>
	/// Public, so it can be called again to refresh after new totals or ranks arrive.
	/// </summary>
	public void UpdateRanks(){
		if(Controller.SharedController()){
			totalKillsLabel.text = "Total Kills: " + Controller.SharedController().GetTotalKills();
			totalScoreLabel.text = "Total Score: " + Controller.SharedController().GetTotalScore();
			highScoreLabel.text  = "High Score: " + Controller.SharedController().GetHighScore();
			goatLevelLabel.text = "Your Dino is Level: " + Controller.SharedController().GetLevel();
		}
		
		if(KTGameCenter.SharedCenter()){
			totalKillsWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().killingsRank;
			totalScoreWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().totalScoreRank;
			highScoreWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().highScoreRank;
		}
		
		if(Controller.SharedController().isAmazon){
			totalKillsWorldRankLabel.gameObject.SetActive(false);
			totalScoreWorldRankLabel.gameObject.SetActive(false);
			highScoreWorldRankLabel.gameObject.SetActive(false);
			
			totalKillsLabel.transform.localPosition = new Vector3(totalKillsLabel.transform.localPosition.x, totalKillsLabel.transform.localPosition.y - 32, totalKillsLabel.transform.localPosition.z);
			totalScoreLabel.transform.localPosition = new Vector3(totalScoreLabel.transform.localPosition.x, totalScoreLabel.transform.localPosition.y - 32, totalScoreLabel.transform.localPosition.z);
			highScoreLabel.transform.localPosition = new Vector3(highScoreLabel.transform.localPosition.x, highScoreLabel.transform.localPosition.y - 32, highScoreLabel.transform.localPosition.z);
			
			// GameObject.Find only returns active objects, so both buttons must be active when
			// this runs.
			GameObject.Find("LeaderboardButton").SetActive(false);
			GameObject.Find("AchievementsButton").SetActive(false);
			
		}
	}
	
	public void Anim1Pressed(){
		
		goatAnim.GetComponent<AudioSource>().Stop();
		// The four buttons use indexes 0 to 3, so clips needs at least four entries.
		goatAnim.GetComponent<AudioSource>().clip = clips[0];
		goatAnim.GetComponent<AudioSource>().Play();
		
		PlayAnim("attackHigh");
	}
	
	public void Anim2Pressed(){
		
		goatAnim.GetComponent<AudioSource>().Stop();
		goatAnim.GetComponent<AudioSource>().clip = clips[1];
		goatAnim.GetComponent<AudioSource>().Play();
		
		PlayAnim("roarHigh");
	}
	
	public void Anim3Pressed(){
		
		goatAnim.GetComponent<AudioSource>().Stop();
		goatAnim.GetComponent<AudioSource>().clip = clips[2];
		goatAnim.GetComponent<AudioSource>().Play();
		
		PlayAnim("attack2");
	}
	
	public void Anim4Pressed(){
		
		goatAnim.GetComponent<AudioSource>().Stop();
		goatAnim.GetComponent<AudioSource>().clip = clips[3];
		goatAnim.GetComponent<AudioSource>().Play();
		
		PlayAnim("attack3");
	}
	
	void PlayAnim(string animName){
		// The coroutine is started by name, so stopping it by name cancels a pending return to idle.
		StopCoroutine("ReturnToIdle");
		
		goatAnim.Stop();
		goatAnim.Play(animName);
		
		// The delay is the clip's length; a 1.2 s clip goes back to idleAct 1.2 s after it starts.
		StartCoroutine("ReturnToIdle", goatAnim.GetClip(animName).length);
	}
	
	IEnumerator ReturnToIdle(float delay){
		yield return new WaitForSeconds(delay); 
		goatAnim.Play("idleAct");
	}
}
