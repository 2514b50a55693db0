using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// Survives scene loads as a single shared instance and keeps the player's lasting state in PlayerPrefs:
/// energy, watched videos, purchases and the totals of the hits.
/// </summary>
public class Controller : MonoBehaviour {

	private static Controller sharedInstance;

	// 8 energy is full; a new player starts full.
	public const int fullEnergy = 8;

	public bool isProVersion = false;
	public bool isAmazon = false;
	public string androidProPackageName = "YOUR_ANDROID_PRO_PACKAGE_NAME";
	public string androidFreePackageName = "YOUR_ANDROID_FREE_PACKAGE_NAME";
	public static string iosAppId = "YOUR_IOS_APP_ID";
	// Seconds it takes to get back one energy.
	public int refillTime = 600;
	// The chosen environment and dino.
	public int envNumber = 1;
	public int dinoNumber = 1;
	// -1 means no video is pending.
	public int videoNumber = -1;
	public float iOSVersion;

	void Awake () {
		// A duplicate from reloading a scene destroys itself, as AdManager's does.
		if(sharedInstance == null)
		{
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				// The system reads like "iPhone OS 7.1.2": its major and minor numbers give the version.
				string[] version = SystemInfo.operatingSystem.Substring(SystemInfo.operatingSystem.LastIndexOf(' ') + 1).Split('.');
				iOSVersion = float.Parse(version[0] + "." + (version.Length > 1 ? version[1] : "0"), CultureInfo.InvariantCulture);
			}
		}
		else Destroy(gameObject);
	}

	void Update () {
		// Below full, one energy comes back each time refillTime seconds have passed since the last
		// refill. That moment is kept as a date, so the count goes on while the game is closed.
		if(GetEnergyCount() < fullEnergy && GetTimeDiff() >= refillTime){
			PlayerPrefs.SetString("LastRefill", GetLastRefill().AddSeconds(refillTime).Ticks.ToString());
			PlayerPrefs.SetInt("Energy", GetEnergyCount() + 1);
		}
	}

	public static Controller SharedController()
	{
		return sharedInstance;
	}

	public int GetEnergyCount(){
		return PlayerPrefs.GetInt("Energy", fullEnergy);
	}

	public void SetCustomEnergy(int energy){
		// The refill count starts when energy drops below full; while full it does not run.
		if(GetEnergyCount() >= fullEnergy && energy < fullEnergy){
			PlayerPrefs.SetString("LastRefill", DateTime.Now.Ticks.ToString());
		}
		PlayerPrefs.SetInt("Energy", energy);
	}

	/// <summary>
	/// Seconds since the last refill.
	/// </summary>
	public int GetTimeDiff(){
		return (int)(DateTime.Now - GetLastRefill()).TotalSeconds;
	}

	DateTime GetLastRefill(){
		if(!PlayerPrefs.HasKey("LastRefill"))
			return DateTime.Now;
		return new DateTime(long.Parse(PlayerPrefs.GetString("LastRefill")));
	}

	public void SetVideoWatched(int number){
		PlayerPrefs.SetInt("VideoWatched" + number, 1);
	}

	// There is no store in the game's code: only a purchase record already in PlayerPrefs counts.
	public bool IsUnlimitedTimePurchased(){
		return PlayerPrefs.GetInt("UnlimitedTimePurchased") == 1;
	}

	public bool IsUnlimitedDynamitePurchased(){
		return PlayerPrefs.GetInt("UnlimitedDynamitePurchased") == 1;
	}

	/// <summary>
	/// Opens the dialog prefab "Window" + number from Resources, set up for the type.
	/// </summary>
	public void CreateWindow(Window.WindowType type, int number){
		GameObject window = Instantiate(Resources.Load("Window" + number)) as GameObject;
		window.GetComponent<Window>().Init(type);
	}

	public int GetTotalKills(){
		return PlayerPrefs.GetInt("TotalKills");
	}

	public int GetTotalScore(){
		return PlayerPrefs.GetInt("TotalScore");
	}

	public int GetHighScore(){
		return PlayerPrefs.GetInt("HighScore");
	}

	// A level for every 1000 points of the total score.
	public int GetLevel(){
		return 1 + GetTotalScore() / 1000;
	}

	/// <summary>
	/// Adds one kill and its points to the totals; the high score follows the best round score.
	/// </summary>
	public void AddKill(int points, int roundScore){
		PlayerPrefs.SetInt("TotalKills", GetTotalKills() + 1);
		PlayerPrefs.SetInt("TotalScore", GetTotalScore() + points);
		if(roundScore > GetHighScore()){
			PlayerPrefs.SetInt("HighScore", roundScore);
		}
	}
}
