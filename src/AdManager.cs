/*
 * Wraps Heyzap interstitial and rewarded-video ads in a singleton that survives scene loads and is
 * reached through SharedController. Start launches the SDK, registers both display listeners and,
 * after a short delay, fetches one ad of each kind. The interstitial listener plays one opening ad
 * for non-pro Android players, and the video listener grants the reward and fetches the next
 * video. The show methods check purchase state in Controller first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Heyzap;

public class AdManager : MonoBehaviour {

	private static AdManager sharedInstance;
	private AndroidJavaObject appTracker;

	private bool canDisplayVideoAd;
	private bool canShowStartingAd;

	/// <summary>
	/// Field initializers cannot use this, so the listener goes through the static sharedInstance,
	/// which Awake must have set.
	/// </summary>
	HZInterstitialAd.AdDisplayListener interstialListener = delegate(string adState, string adTag) {
		if (adState.Equals ("show")) {
		}
		
		if (adState.Equals ("hide")) {
		}
		
		if (adState.Equals ("click")) {
		}
		
		if (adState.Equals("failed")) {
			Debug.Log("ad failed state= " + adState);
		}
		
		if (adState.Equals("available")) {
			Debug.Log("heyzap ad fetched= " + adState);

			// The flag is cleared before Show, so a later "available" event shows no second
			// opening ad.
			if(sharedInstance.canShowStartingAd){
				sharedInstance.canShowStartingAd = false;
				HZInterstitialAd.Show();
			}
		}
		
		if (adState.Equals("fetched_failed")) {
			Debug.Log("heyzap ad fetch failed state= " + adState);
		}
		
		if (adState.Equals("audio_starting")) {
		}
		
		if (adState.Equals("audio_finished")) {
		}
	};
	
	HZIncentivizedAd.AdDisplayListener incentiveListener = delegate(string adState, string adTag) {
		if (adState.Equals ("show")) {
		}
		
		if (adState.Equals ("hide")) {
		}
		
		if (adState.Equals ("click")) {
		}
		
		if (adState.Equals("failed")) {
			print("heyzap video failed to load");
		}
		
		if (adState.Equals("available")) {
			print ("heyzap video fetched");
		}
		
		if (adState.Equals("fetched_failed")) {
			print ("heyzap video fetching failed");
		}
		
		if (adState.Equals("incentivized_result_complete")) {
			// After the reward, the next video is fetched so a later ShowChartboostVideo call
			// finds one.
			SharedController().AwardVideoCompletionReward();
			print ("heyzap fetched incentive ad 2");
			HZIncentivizedAd.Fetch();
		}

		if (adState.Equals("incentivized_result_incomplete")) {
			SharedController().AwardVideoCompletionReward();
			print ("heyzap fetched incentive ad 2");
			HZIncentivizedAd.Fetch();
		}
	};

	// Use this for initialization
	void Awake () {
		// The first instance is kept; copies in later scenes destroy themselves, so
		// SharedController keeps returning one object.
		if(sharedInstance == null)
		{
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else Destroy(gameObject);
	}
	
	void Start () {
		
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZIncentivizedAd.SetDisplayListener(incentiveListener);
		HZInterstitialAd.SetDisplayListener (interstialListener);

		canDisplayVideoAd = false;

		print ("heyzap started");
		
		if(!Controller.SharedController().isProVersion)
		{
			if(Application.platform == RuntimePlatform.Android){

				canShowStartingAd = true;
				
			}
		}

		StartCoroutine(FetchItems());
	}

	IEnumerator FetchItems(){
		yield return new WaitForSeconds(0.2f);
		print ("heyzap fetch initial items");
		HZIncentivizedAd.Fetch ();
		HZInterstitialAd.Fetch ();
		print ("after fetching");
		
	}

	public static AdManager SharedController()
	{
		return sharedInstance;
	}
	
	public void ShowChartboost(bool isForced = false)
	{
		// Pro players and those who bought unlimited time or dynamite see no interstitial unless
		// isForced is true.
		if(Controller.SharedController().isProVersion || Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().IsUnlimitedDynamitePurchased())
		{
			if(!isForced)
				return;
		}
		
		
		print ("show heyzap available= " + HZInterstitialAd.IsAvailable ());
		
		if(HZInterstitialAd.IsAvailable()){
			HZInterstitialAd.Show ();
		}
		
		HZInterstitialAd.Fetch ();
	}
	
	public void ShowChartboostVideo() {
		
		if(Controller.SharedController().isProVersion){
			return;
		}
		
		print("heyzap video available= " + HZIncentivizedAd.IsAvailable());
		
		// On other platforms, such as the editor, no ad plays and the reward is granted at once.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			if(HZIncentivizedAd.IsAvailable()){
				HZIncentivizedAd.Show();
			} else {
				HZIncentivizedAd.Fetch ();
				Controller.SharedController().CreateWindow(Window.WindowType.kNoAd, 3);
			}
		} else {
			AwardVideoCompletionReward();
		}
	}
	
	
	public void ShowChartboostMoreApps(){
		print ("show more apps");
		
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			ShowChartboost(false);
		} else if(Application.platform == RuntimePlatform.Android){
			ShowChartboost(false);
		}
	}
	
	public void AwardVideoCompletionReward()
	{
		// A videoNumber of -1 means no particular video is pending, and one energy is added
		// instead. Resetting it to -1 keeps the same video from being rewarded twice.
		if(Controller.SharedController().videoNumber != -1){
			Controller.SharedController().SetVideoWatched(Controller.SharedController().videoNumber);
			if(Application.loadedLevelName.Equals ("MapSelectScene")){
				GameObject.Find("MapSelect").GetComponent<MapSelect>().HideVideoButton(Controller.SharedController().videoNumber);
			}
			Controller.SharedController().videoNumber = -1;
		}else{
			Controller.SharedController().SetCustomEnergy(Controller.SharedController().GetEnergyCount() + 1);
		}
	}
}
