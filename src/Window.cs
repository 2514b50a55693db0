/*
 * Shows a popup whose title, message and buttons are set by Init for one WindowType. While its
 * type is kEnergy, Update rewrites the recharge countdown every frame from Controller. If the
 * mission-end window is open, Init hides that window's stars and records which of them were
 * visible. CancelPressed and InAppPressed restore those stars before destroying the popup.
 * InAppPressed either opens a review page for the current platform or starts a video ad, depending
 * on the type and the object name.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
		public enum WindowType
		{
				kEnergy,
				kLessEnergy,
				kLowLevel,
				kVideoAd,
				kNoAd,
				kReview,
				kLowDinoLevel
		}
	
		public UILabel titleLabel;
		public UILabel messageLabel;
		public UIButton inAppButton;
		public UIButton cancelButton;
		/// <summary>
		/// Until Init runs, this holds the default value kEnergy, so Update already draws the
		/// countdown.
		/// </summary>
		WindowType windowType;
		/// <summary>
		/// These record only the stars Init hid, so DisplayStars restores exactly what was visible
		/// before.
		/// </summary>
		bool leftStarShowing;
		bool rightStarShowing;
		bool centerStarShowing;
	
		void Start ()
		{
				ChangeSprite (inAppButton.transform);
				ChangeSprite (cancelButton.transform);
		}
		
		void ChangeSprite (Transform changeTransform)
		{
				// Each child sprite whose atlas is named "Mobile Cartoon Rock" is moved to the
				// atlas loaded from Resources. All other sprites are left unchanged.
				UISprite[] sprites = changeTransform.GetComponentsInChildren<UISprite>();
				UIAtlas atlas = Resources.Load ("Mobile Cartoon Soil", typeof(UIAtlas)) as UIAtlas;
				foreach (UISprite sprite in sprites) {
						if (sprite.atlas.name.Equals ("Mobile Cartoon Rock")) {
								sprite.atlas = atlas;
						}
				}
		}

		void Update ()
		{
				if (windowType == WindowType.kEnergy) {
						int timeLeft = Controller.SharedController ().refillTime - Controller.SharedController ().GetTimeDiff ();
						int lives = Controller.SharedController ().GetEnergyCount ();
						// Full energy shows no countdown, the same as in SetupForEnergy.
						if (lives < Controller.fullEnergy) {
								// timeLeft is in seconds and uses integer division, so 125 shows
								// as 2 minutes and 5 seconds.
								int minutes = timeLeft / 60;
								int seconds = timeLeft % 60;
								messageLabel.text = "You have " + lives + " energy.\n Energy will recharge in " + minutes + " minutes\n and " + seconds + " seconds.";
						} else {
								messageLabel.text = "Energy is full.";
						}
				}
		}

		public void Init (WindowType type)
		{	
				windowType = type;
				switch (type) {
				case WindowType.kEnergy:
						SetupForEnergy ();
						break;
				case WindowType.kLessEnergy:
						titleLabel.text = "Energy";
						messageLabel.text = "Out of energy! Please wait while\n the Rex recharges.";
						inAppButton.gameObject.SetActive (false);
						messageLabel.text = "Out of energy! Please wait while\n the Rex recharges.";
						break;
				case WindowType.kReview:
						titleLabel.text = "Review";
						messageLabel.text = "Would you like to review our app?";
						// The in-app button is reused as an accept button. All four image states
						// are set so that hovering or pressing does not bring back its old sprite.
						UIImageButton inGameButton = inAppButton.gameObject.GetComponent<UIImageButton>();
						inGameButton.normalSprite = "Buttons_Accept";
						inGameButton.hoverSprite = "Buttons_Accept";
						inGameButton.disabledSprite = "Buttons_Accept";
						inGameButton.pressedSprite = "Buttons_Accept";
						inAppButton.GetComponentInChildren<UISprite>().spriteName = "Buttons_Accept";
						inAppButton.gameObject.SetActive (true);
			
						// Places the two buttons side by side at x 75 and -75, keeping their y and
						// z.
						inAppButton.transform.localPosition = new Vector3 (75, inAppButton.transform.localPosition.y, inAppButton.transform.localPosition.z);
						cancelButton.transform.localPosition = new Vector3 (-75, cancelButton.transform.localPosition.y, cancelButton.transform.localPosition.z);
						break;
				case WindowType.kLowLevel:
						titleLabel.text = "Level";
						// envNumber 2, 3, 4 and 5 require levels 10, 30, 50 and 70. Any other
						// value leaves level 0 and an empty area name in the message.
						int envNumber = Controller.SharedController ().envNumber;
						int requiredLevel = 0;
						string area = string.Empty;
						if (envNumber == 5) {
								area = "Big Big World";
								requiredLevel = 70;
						} else if (envNumber == 4) {
								area = "Dog Hunter";
								requiredLevel = 50;
						} else if (envNumber == 3) {
								area = "Kitten World";
								requiredLevel = 30;
						}	
						if (envNumber == 2) {
								area = "Cat Bats";
								requiredLevel = 10;
						}	
			
						messageLabel.text = "You must get to level " + requiredLevel + "\nto enter the " + area + "\nor buy the PRO Version\nor watch video.";
						inAppButton.gameObject.SetActive (false);
						break;
				case WindowType.kVideoAd:
						titleLabel.text = "Energy";
						messageLabel.text = "Would you like to watch a video\n to earn an extra energy?";
						inAppButton.gameObject.SetActive (true);
			
						inAppButton.transform.localPosition = new Vector3 (75, inAppButton.transform.localPosition.y, inAppButton.transform.localPosition.z);
						cancelButton.transform.localPosition = new Vector3 (-75, cancelButton.transform.localPosition.y, cancelButton.transform.localPosition.z);
						break;
				case WindowType.kNoAd:
						titleLabel.text = "Ad";
						messageLabel.text = "Unable to load Ad.\nTry again Later.";
						inAppButton.gameObject.SetActive (false);
						break;
				case WindowType.kLowDinoLevel:
						titleLabel.text = "Dog";
						int dinoNumber = Controller.SharedController ().dinoNumber;
						int requiredDinoLevel = 0;
						string dinoName = string.Empty;
						// dinoNumber 2 requires level 10 and 3 requires level 30. Other values
						// show level 0 and an empty name.
						if (dinoNumber == 2) {
								dinoName = "Rex 2";
								requiredDinoLevel = 10;
						} else if (dinoNumber == 3) {
								dinoName = "Rex 3";
								requiredDinoLevel = 30;
						}	
			
						messageLabel.text = "You need to reach level " + requiredDinoLevel + " \n to unlock " + dinoName;
						inAppButton.gameObject.SetActive (false);
						break;
				}
		
				//hide stars if MissionComplete scene
				if (GameController.SharedController () && GameController.SharedController ().missionEndWindow.gameObject.activeSelf) {
						//leftStar
						if (GameController.SharedController ().missionEndWindow.leftStar.activeSelf) {
								// A flag is set only for a star that was active, so closing the
								// popup does not light stars that were never earned.
								leftStarShowing = true;
								print ("hide left star");
								GameController.SharedController ().missionEndWindow.leftStar.SetActive (false);
						}
						//rightStar
						if (GameController.SharedController ().missionEndWindow.rightStar.activeSelf) {
								rightStarShowing = true;
								GameController.SharedController ().missionEndWindow.rightStar.SetActive (false);
						}
						if (GameController.SharedController ().missionEndWindow.middleStar.activeSelf) {
								centerStarShowing = true;
								GameController.SharedController ().missionEndWindow.middleStar.SetActive (false);
						}
				}
		}

		void SetupForEnergy ()
		{
				titleLabel.text = "Energy";
				int lives = Controller.SharedController ().GetEnergyCount ();
				// At full energy the countdown is skipped and the in-app button hidden. Update
				// then keeps showing "Energy is full." as long as lives stay at fullEnergy.
				if (lives >= Controller.fullEnergy) {
						messageLabel.text = "Energy is full.";
						inAppButton.gameObject.SetActive (false);
						return;
				}
				// The same countdown as in Update, which refreshes it every frame.
				int timeLeft = Controller.SharedController ().refillTime - Controller.SharedController ().GetTimeDiff ();
				int minutes = timeLeft / 60;
				int seconds = timeLeft % 60;
				messageLabel.text = "You have " + lives + " energy.\n Energy will recharge in " + minutes + " minutes\n and " + seconds + " seconds.";
				inAppButton.gameObject.SetActive (false);
		}

		public void CancelPressed ()
		{
				// Stars are restored before Destroy, while the recorded flags still exist.
				DisplayStars ();
				Destroy (gameObject);
		}

		void DisplayStars ()
		{
				// Stars are restored only while the mission-end window is still active. If it
				// closed in the meantime, the hidden stars stay hidden.
				if (GameController.SharedController () && GameController.SharedController ().missionEndWindow.gameObject.activeSelf) {
						//leftStar
						if (leftStarShowing) {
								leftStarShowing = false;
								GameController.SharedController ().missionEndWindow.leftStar.SetActive (true);
						}
						
						if (rightStarShowing) {
								rightStarShowing = false;
								GameController.SharedController ().missionEndWindow.rightStar.SetActive (true);
						}
						if (centerStarShowing) {
								centerStarShowing = false;
								GameController.SharedController ().missionEndWindow.middleStar.SetActive (true);
						}
				}
		}

		public void InAppPressed ()
		{
				DisplayStars ();
				print ("transformName= " + transform.name);
				// On Android the isAmazon flag chooses which store link and package name to open.
				// On platforms other than Android and iPhone nothing is opened, but the popup
				// still closes.
				if (windowType == WindowType.kReview) {
						if (Application.platform == RuntimePlatform.Android) {
								if (Controller.SharedController ().isAmazon) {
										Application.OpenURL ("http://www.amazon.com/gp/mas/dl/android?p=" + Controller.SharedController ().androidProPackageName);
								} else {
										Application.OpenURL ("market://details?id=" + Controller.SharedController ().androidFreePackageName);
								}
						} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
								OpenRateURLiOS ();
						}
						Destroy (gameObject);
						return;
				}
				// Only a popup whose object name contains "Window2" starts a video ad, after
				// videoNumber is set to -1. Every other type simply closes.
				if (transform.name.Contains ("Window2")) {
						Controller.SharedController ().videoNumber = -1;
						AdManager.SharedController ().ShowChartboostVideo ();
				} 
		
				Destroy (gameObject);
		}
	
		void OpenRateURLiOS ()
		{
				// An iOSVersion of 7.0 or higher opens the app page link. Lower versions open the
				// older reviews page link. Both links are built from Controller.iosAppId.
				if (Controller.SharedController ().iOSVersion >= 7.0f) {
						Application.OpenURL ("itms-apps://itunes.apple.com/app/id" + Controller.iosAppId);
				} else {
						Application.OpenURL ("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + Controller.iosAppId);
				}
		}
}
