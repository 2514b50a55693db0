/*
 * Tests the menus, ads, dialogs, profile and energy by building scenes through Scenes, driving
 * frames with Host.Frame and Host.Run, and then checking labels, PlayerPrefs, the loaded level and
 * the ad slots. Each test starts from the empty world that the GameTest constructor makes with
 * Host.Reset. Host sets the platform, key presses and button clicks, and several tests seed or
 * clear PlayerPrefs to steer Controller and AdManager. The helpers at the top build the first
 * scene, open dialogs and fake the time of the last energy refill.
 */
using System;
using System.Linq;
using Heyzap;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// One frame runs so the scene's scripts have started before the shared Controller is fetched;
	/// tests that need the lasting Controller begin here.
	/// </summary>
	static Controller FirstScene ()
	{
		Scenes.BuildFirstScene ();
		Host.Frame ();
		return Controller.SharedController ();
	}

	/// <summary>
	/// Takes the last Window found as the one just created, so it relies on new windows coming last
	/// in that search.
	/// </summary>
	static Window OpenWindow (Window.WindowType type, int number = 1)
	{
		Controller.SharedController ().CreateWindow (type, number);
		return UnityEngine.Object.FindObjectsOfType<Window> ().Last ();
	}

	/// <summary>
	/// Stores local time in ticks, secondsAgo in the past, so energy tests fake elapsed time
	/// without waiting.
	/// </summary>
	static void SetLastRefill (double secondsAgo)
	{
		PlayerPrefs.SetString ("LastRefill", DateTime.Now.AddSeconds (-secondsAgo).Ticks.ToString ());
	}

	/// <summary>
	/// The test expects no load within Run(0.1f) and the load of the main menu on the frame after
	/// it.
	/// </summary>
	[Fact]
	public void BootLoadsTheMainMenuATenthOfASecondAfterStart ()
	{
		Scenes.BuildFirstScene ();
		Host.Run (0.1f);
		Assert.Equal ("", Application.loadedLevelName);
		Host.Frame ();
		Assert.Equal ("MainMenuScene", Application.loadedLevelName);
	}

	/// <summary>
	/// The first frame lets CharacterSelect start; the Escape press holds only for the following
	/// frame, where one UnloadUnusedAssets call and the menu load are expected.
	/// </summary>
	[Fact]
	public void EscapeInCharacterSelectFreesAssetsAndLoadsTheMainMenu ()
	{
		new GameObject ("CharacterSelect").AddComponent<CharacterSelect> ();
		Host.Frame ();
		Host.PressKey (KeyCode.Escape);
		Host.Frame ();
		Assert.Equal (1, Host.UnloadedAssets);
		Assert.Equal ("MainMenuScene", Application.loadedLevelName);
	}

	/// <summary>
	/// The expected box text, Scene01, lies between the registered indexes 0 and 2, and Next and
	/// Previous then load those in turn.
	/// </summary>
	[Fact]
	public void SceneSwitcherNamesTheSceneAndLoadsByBuildIndex ()
	{
		Action build = () => new GameObject ("Switcher").AddComponent<SceneDisplayAndSwitcher> ();
		Host.RegisterScene (0, "Scene00", build);
		Host.RegisterScene (2, "Scene02", build);
		build ();
		Host.Frame ();
		Assert.Equal ("Current Scene:\nScene01", Host.GuiBoxes.Single ());
		Host.Click ("Next");
		Host.Frame ();
		Assert.Equal (2, Application.loadedLevel);
		Host.Click ("Previous");
		Host.Frame ();
		Assert.Equal ("Scene00", Application.loadedLevelName);
	}

	/// <summary>
	/// After 0.18 seconds the main menu is loaded but no incentivized ad is ready yet; after 0.02
	/// seconds more, 0.2 in all, one is ready and one interstitial has been shown. Rebuilding the
	/// first scene must leave the same single AdManager, and a later Fetch must not show a second
	/// interstitial.
	/// </summary>
	[Fact]
	public void AdManagerSurvivesLoadsStartsTheSdkAndShowsTheFirstInterstitialOnAndroid ()
	{
		Host.SetPlatform (RuntimePlatform.Android);
		FirstScene ();
		AdManager ads = AdManager.SharedController ();
		Assert.Equal ("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.PublisherId);
		Assert.NotNull (HZInterstitialAd.Slot.Listener);
		Assert.NotNull (HZIncentivizedAd.Slot.Listener);
		Host.Run (0.18f);
		Assert.Equal ("MainMenuScene", Application.loadedLevelName);
		Assert.False (HZIncentivizedAd.IsAvailable ());
		Host.Run (0.02f);
		Assert.True (HZIncentivizedAd.IsAvailable ());
		Assert.Equal (1, HZInterstitialAd.Slot.Shown);

		Scenes.BuildFirstScene ();
		Host.Frame ();
		Assert.Same (ads, UnityEngine.Object.FindObjectsOfType<AdManager> ().Single ());
		HZInterstitialAd.Fetch ();
		Assert.Equal (1, HZInterstitialAd.Slot.Shown);
	}

	/// <summary>
	/// The first MoreApps call, on the starting platform, neither shows nor fetches. Then
	/// ShowChartboost first only fetches (Shown 0) and then shows (Shown 1). Pro skips the ad
	/// unless forced with true, and either unlimited purchase skips it. On iPhone, MoreApps shows
	/// one (Shown 3).
	/// </summary>
	[Fact]
	public void ShowChartboostShowsWhenAvailableAndFetchesAgainUnlessProOrUnlimited ()
	{
		Controller controller = FirstScene ();
		AdManager ads = AdManager.SharedController ();
		ads.ShowChartboostMoreApps ();
		Assert.False (HZInterstitialAd.IsAvailable ());
		ads.ShowChartboost ();
		Assert.Equal (0, HZInterstitialAd.Slot.Shown);
		ads.ShowChartboost ();
		Assert.Equal (1, HZInterstitialAd.Slot.Shown);
		Assert.True (HZInterstitialAd.IsAvailable ());

		controller.isProVersion = true;
		ads.ShowChartboost ();
		Assert.Equal (1, HZInterstitialAd.Slot.Shown);
		ads.ShowChartboost (true);
		Assert.Equal (2, HZInterstitialAd.Slot.Shown);
		controller.isProVersion = false;
		// Clearing before each flag leaves only that flag set, so each purchase is checked alone.
		foreach (string purchase in new[] { "UnlimitedTimePurchased", "UnlimitedDynamitePurchased" }) {
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.SetInt (purchase, 1);
			ads.ShowChartboost ();
			Assert.Equal (2, HZInterstitialAd.Slot.Shown);
		}
		PlayerPrefs.DeleteAll ();
		Host.SetPlatform (RuntimePlatform.IPhonePlayer);
		ads.ShowChartboostMoreApps ();
		Assert.Equal (3, HZInterstitialAd.Slot.Shown);
	}

	/// <summary>
	/// Energy runs 4 → 5 on the starting platform. On Android the first call opens the "Unable to
	/// load Ad" dialog and pays nothing, the next call pays 6, an incomplete listener result still
	/// pays 7, and the kVideoAd window's in-app button pays 8.
	/// </summary>
	[Fact]
	public void RewardedVideoPaysAnEnergyOnceWatchedAndNothingInThePro ()
	{
		Controller controller = FirstScene ();
		AdManager ads = AdManager.SharedController ();
		controller.SetCustomEnergy (4);
		ads.ShowChartboostVideo ();
		Assert.Equal (5, controller.GetEnergyCount ());

		Host.SetPlatform (RuntimePlatform.Android);
		ads.ShowChartboostVideo ();
		Window noAd = UnityEngine.Object.FindObjectOfType<Window> ();
		Assert.Equal ("Window3(Clone)", noAd.name);
		Assert.Equal ("Unable to load Ad.\nTry again Later.", noAd.messageLabel.text);
		Assert.Equal (5, controller.GetEnergyCount ());
		ads.ShowChartboostVideo ();
		Assert.Equal (6, controller.GetEnergyCount ());
		HZIncentivizedAd.Slot.Listener ("incentivized_result_incomplete", "");
		Assert.Equal (7, controller.GetEnergyCount ());

		controller.videoNumber = 2;
		OpenWindow (Window.WindowType.kVideoAd, 2).InAppPressed ();
		Assert.Equal (8, controller.GetEnergyCount ());
		controller.isProVersion = true;
		ads.ShowChartboostVideo ();
		Assert.Equal (2, HZIncentivizedAd.Slot.Shown);
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so the button is taken before the reward hides
	/// it. With pending video 2, the test expects VideoWatched2 to be recorded, videoNumber reset
	/// to -1 and energy left at its starting 8.
	/// </summary>
	[Fact]
	public void AVideoRewardMarksAPendingVideoWatchedInsteadOfAddingEnergy ()
	{
		Controller controller = FirstScene ();
		Host.RegisterScene (3, "MapSelectScene", () => {
			MapSelect map = new GameObject ("MapSelect").AddComponent<MapSelect> ();
			map.videoButtons = new[] { new GameObject ("Video0"), new GameObject ("Video1"), new GameObject ("Video2") };
		});
		Application.LoadLevel ("MapSelectScene");
		GameObject button = GameObject.Find ("Video2");
		controller.videoNumber = 2;
		AdManager.SharedController ().AwardVideoCompletionReward ();
		Assert.False (button.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("VideoWatched2"));
		Assert.Equal (-1, controller.videoNumber);
		Assert.Equal (8, controller.GetEnergyCount ());
	}

	[Fact]
	public void EachDialogShowsItsTitleAndButtonsAndSwitchesRockSpritesToSoil ()
	{
		FirstScene ();
		string[] titles = { "Energy", "Energy", "Level", "Energy", "Ad", "Review", "Dog" };
		string[] messages = { "Energy is full.", "Out of energy!", "You must get to level 0", "Would you like to watch a video",
			"Unable to load Ad.", "Would you like to review", "You need to reach level 0" };
		bool[] inApp = { false, false, false, true, false, true, false };
		foreach (Window.WindowType type in Enum.GetValues<Window.WindowType> ()) {
			Window window = OpenWindow (type);
			Assert.Equal (titles[(int)type], window.titleLabel.text);
			Assert.StartsWith (messages[(int)type], window.messageLabel.text);
			Assert.Equal (inApp[(int)type], window.inAppButton.gameObject.activeSelf);
			Assert.True (window.cancelButton.gameObject.activeSelf);
		}
		Window review = OpenWindow (Window.WindowType.kReview);
		Assert.Equal ("Buttons_Accept", review.inAppButton.GetComponentInChildren<UISprite> ().spriteName);
		Assert.Equal ("Mobile Cartoon Rock", review.cancelButton.GetComponentInChildren<UISprite> ().atlas.name);
		Host.Frame ();
		Assert.Equal ("Mobile Cartoon Soil", review.cancelButton.GetComponentInChildren<UISprite> ().atlas.name);
		review.CancelPressed ();
		Host.Frame ();
		Assert.False (review);
	}

	/// <summary>
	/// Index 0 is unused because env runs from 1 to 6; envs 1 and 6 expect level 0 and an empty
	/// area. The dino messages must match exactly, including the space before the line break: dino
	/// 3 needs level 30 and dino 2 needs level 10.
	/// </summary>
	[Fact]
	public void LevelDialogsNameTheAreaAndLevelThatUnlockIt ()
	{
		Controller controller = FirstScene ();
		string[] areas = { "", "", "Cat Bats", "Kitten World", "Dog Hunter", "Big Big World", "" };
		int[] levels = { 0, 0, 10, 30, 50, 70, 0 };
		for (int env = 1; env <= 6; env++) {
			controller.envNumber = env;
			Assert.Equal ("You must get to level " + levels[env] + "\nto enter the " + areas[env] + "\nor buy the PRO Version\nor watch video.",
				OpenWindow (Window.WindowType.kLowLevel).messageLabel.text);
		}
		controller.dinoNumber = 3;
		Assert.Equal ("You need to reach level 30 \n to unlock Rex 3", OpenWindow (Window.WindowType.kLowDinoLevel).messageLabel.text);
		controller.dinoNumber = 2;
		Assert.Equal ("You need to reach level 10 \n to unlock Rex 2", OpenWindow (Window.WindowType.kLowDinoLevel).messageLabel.text);
	}

	[Fact]
	public void TheEnergyDialogCountsDownEveryFrameUntilFull ()
	{
		Controller controller = FirstScene ();
		Window window = OpenWindow (Window.WindowType.kEnergy);
		Assert.Equal ("Energy is full.", window.messageLabel.text);
		controller.SetCustomEnergy (5);
		// The asserts imply a 600-second refill: 600 − 125 = 475 seconds, which is 7 minutes 55
		// seconds, and 600 − 300 later gives 5 minutes.
		SetLastRefill (125);
		window = OpenWindow (Window.WindowType.kEnergy);
		Assert.StartsWith ("You have 5 energy.\n Energy will recharge in 7 minutes\n and 5", window.messageLabel.text);
		SetLastRefill (300);
		Host.Frame ();
		Assert.StartsWith ("You have 5 energy.\n Energy will recharge in 5 minutes\n and ", window.messageLabel.text);
	}

	/// <summary>
	/// Game() builds the game scene so that GameController's mission end window exists. Closing the
	/// dialog restores only the stars that were showing before, so the right star, hidden
	/// beforehand, stays hidden.
	/// </summary>
	[Fact]
	public void ADialogHidesTheMissionEndStarsThatShowAndBringsThemBackOnClose ()
	{
		Game ();
		MissionEndWindow stars = GameController.SharedController ().missionEndWindow;
		stars.gameObject.SetActive (true);
		stars.rightStar.SetActive (false);
		Window window = OpenWindow (Window.WindowType.kNoAd);
		Assert.False (stars.leftStar.activeSelf || stars.middleStar.activeSelf || stars.rightStar.activeSelf);
		window.CancelPressed ();
		Assert.True (stars.leftStar.activeSelf && stars.middleStar.activeSelf);
		Assert.False (stars.rightStar.activeSelf);
	}

	/// <summary>
	/// Android expects the market link, or the Amazon link when isAmazon is set; on iPhone, iOS 7.0
	/// expects the itms-apps link and 6.1 the review page link.
	/// </summary>
	[Fact]
	public void ReviewOpensTheStorePageOfThePlatform ()
	{
		Controller controller = FirstScene ();
		Host.SetPlatform (RuntimePlatform.Android);
		OpenWindow (Window.WindowType.kReview).InAppPressed ();
		Assert.Equal ("market://details?id=YOUR_ANDROID_FREE_PACKAGE_NAME", Host.OpenedUrl);
		controller.isAmazon = true;
		OpenWindow (Window.WindowType.kReview).InAppPressed ();
		Assert.Equal ("http://www.amazon.com/gp/mas/dl/android?p=YOUR_ANDROID_PRO_PACKAGE_NAME", Host.OpenedUrl);
		Host.SetPlatform (RuntimePlatform.IPhonePlayer);
		controller.iOSVersion = 7.0f;
		OpenWindow (Window.WindowType.kReview).InAppPressed ();
		Assert.Equal ("itms-apps://itunes.apple.com/app/idYOUR_IOS_APP_ID", Host.OpenedUrl);
		controller.iOSVersion = 6.1f;
		OpenWindow (Window.WindowType.kReview).InAppPressed ();
		Assert.EndsWith ("viewContentsUserReviews?type=Purple+Software&id=YOUR_IOS_APP_ID", Host.OpenedUrl);
	}

	/// <summary>
	/// The label fields are set by reflection from their names, so renaming a field in
	/// ProfileScript breaks this helper only at run time. Each clip lasts one second, and the two
	/// buttons exist so that the Amazon test can check they are gone.
	/// </summary>
	static ProfileScript Profile ()
	{
		ProfileScript profile = new GameObject ("Profile").AddComponent<ProfileScript> ();
		foreach (string label in new[] { "totalKillsLabel", "totalKillsWorldRankLabel", "totalScoreLabel", "totalScoreWorldRankLabel", "highScoreLabel", "highScoreWorldRankLabel", "goatLevelLabel" })
			typeof (ProfileScript).GetField (label).SetValue (profile, Scenes.Child (label, profile.gameObject).AddComponent<UILabel> ());
		profile.goatAnim = Scenes.Child ("Dino", profile.gameObject).AddComponent<Animation> ();
		profile.goatAnim.gameObject.AddComponent<AudioSource> ();
		profile.clips = new[] { new AudioClip (), new AudioClip (), new AudioClip (), new AudioClip () };
		foreach (string clip in new[] { "attackHigh", "roarHigh", "attack2", "attack3" })
			profile.goatAnim.AddClip (new AnimationClip { length = 1 }, clip);
		new GameObject ("LeaderboardButton");
		new GameObject ("AchievementsButton");
		return profile;
	}

	/// <summary>
	/// Each clip lasts one second, so it is expected to still be playing after Run(0.98f), with the
	/// sound of the same index, and to give way to idleAct after one more frame.
	/// </summary>
	[Fact]
	public void ProfileShowsTotalsAndRanksAndPlaysEachAnimationThenIdle ()
	{
		Controller controller = new GameObject ("Controller").AddComponent<Controller> ();
		controller.AddKill (10, 10);
		controller.AddKill (10, 20);
		Add<KTGameCenter> ("GameCenter", Vector3.zero).killingsRank = 3;
		ProfileScript profile = Profile ();
		Host.Frame ();
		Assert.Equal ("Total Kills: 2", profile.totalKillsLabel.text);
		Assert.Equal ("Total Score: 20", profile.totalScoreLabel.text);
		Assert.Equal ("High Score: 20", profile.highScoreLabel.text);
		Assert.Equal ("Your Dino is Level: 1", profile.goatLevelLabel.text);
		Assert.Equal ("World Rank: 3", profile.totalKillsWorldRankLabel.text);

		Action[] buttons = { profile.Anim1Pressed, profile.Anim2Pressed, profile.Anim3Pressed, profile.Anim4Pressed };
		string[] clips = { "attackHigh", "roarHigh", "attack2", "attack3" };
		AudioSource sound = profile.goatAnim.GetComponent<AudioSource> ();
		for (int i = 0; i < 4; i++) {
			buttons[i] ();
			Assert.True (profile.goatAnim.IsPlaying (clips[i]));
			Assert.True (sound.isPlaying && sound.clip == profile.clips[i]);
			Host.Run (0.98f);
			Assert.True (profile.goatAnim.IsPlaying (clips[i]));
			Host.Frame ();
			Assert.True (profile.goatAnim.IsPlaying ("idleAct"));
		}
	}

	/// <summary>
	/// Setting isAmazon before the first frame must remove both ranking buttons, hide the rank
	/// label and place the high score label at y −32.
	/// </summary>
	[Fact]
	public void TheAmazonProfileHidesRanksAndMovesTheLabelsDown ()
	{
		new GameObject ("Controller").AddComponent<Controller> ().isAmazon = true;
		ProfileScript profile = Profile ();
		Host.Frame ();
		Assert.Null (GameObject.Find ("LeaderboardButton") ?? GameObject.Find ("AchievementsButton"));
		Assert.False (profile.totalScoreWorldRankLabel.gameObject.activeSelf);
		Assert.Equal (-32, profile.highScoreLabel.transform.localPosition.y);
	}

	/// <summary>
	/// Energy starts at 8, and setting it to 5 restarts the refill clock (a diff of 0 to 1 second).
	/// A refill 2 × 600 + 50 seconds ago gives two units, 5 + 2 = 7, saved after two frames, with
	/// 50 seconds carried into the next refill; the third frame checks that the count holds.
	/// </summary>
	[Fact]
	public void EnergyComesBackOneEveryRefillTimeAndIsKept ()
	{
		Controller controller = FirstScene ();
		Assert.Equal (8, controller.GetEnergyCount ());
		controller.SetCustomEnergy (5);
		Assert.InRange (controller.GetTimeDiff (), 0, 1);
		SetLastRefill (2 * 600 + 50);
		Host.Frame ();
		Host.Frame ();
		Assert.Equal (7, PlayerPrefs.GetInt ("Energy"));
		Assert.InRange (controller.GetTimeDiff (), 50, 51);
		Host.Frame ();
		Assert.Equal (7, controller.GetEnergyCount ());
	}

	/// <summary>
	/// Ten refill periods from 6 would give 16, but the count must stop at the full 8.
	/// </summary>
	[Fact]
	public void EnergyRefillStopsAtFull ()
	{
		Controller controller = FirstScene ();
		controller.SetCustomEnergy (6);
		SetLastRefill (10 * 600);
		Host.Run (0.2f);
		Assert.Equal (8, controller.GetEnergyCount ());
	}
}
