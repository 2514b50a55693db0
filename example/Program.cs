// The host's part, played as Unity would: it registers the resources that the scripts load, builds the
// scenes' objects, runs frames, brings the player into contact with the world and prints what came back.
using System;
using UnityEngine;

/// <summary>Placeholder resources and scenes, built as the game's prefabs and scenes hold them.</summary>
public static class Scenes
{
	/// <summary>
	/// Each asset is built as an ordinary object, then handed to Host.RegisterResource by path.
	/// This must run before any scene needs them: Controller.CreateWindow loads "Window" + number
	/// and GameController.PlayExplosion loads "explosion05".
	/// </summary>
	public static void RegisterResources ()
	{
		UIAtlas rock = new GameObject ("Mobile Cartoon Rock").AddComponent<UIAtlas> ();
		Host.RegisterResource ("Mobile Cartoon Rock", rock.gameObject);
		Host.RegisterResource ("Mobile Cartoon Soil", new GameObject ("Mobile Cartoon Soil").AddComponent<UIAtlas> ().gameObject);
		// n runs from 1 to 3, giving Window1, Window2 and Window3; Main later opens number 1.
		for (int n = 1; n <= 3; n++) {
			Window window = new GameObject ("Window" + n).AddComponent<Window> ();
			window.titleLabel = Child ("Title", window.gameObject).AddComponent<UILabel> ();
			window.messageLabel = Child ("Message", window.gameObject).AddComponent<UILabel> ();
			window.inAppButton = Button ("InAppButton", window.gameObject, rock);
			window.inAppButton.gameObject.AddComponent<UIImageButton> ();
			window.cancelButton = Button ("CancelButton", window.gameObject, rock);
			Host.RegisterResource ("Window" + n, window.gameObject);
		}
		GameObject explosion = new GameObject ("explosion05");
		explosion.AddComponent<DestroyEffect> ();
		Host.RegisterResource ("explosion05", explosion);
	}

	/// <summary>
	/// Makes the button under the parent with a Background child whose sprite uses the atlas. It
	/// returns the button's UIButton so the caller can store it in a Window field.
	/// </summary>
	static UIButton Button (string name, GameObject parent, UIAtlas atlas)
	{
		GameObject button = Child (name, parent);
		Child ("Background", button).AddComponent<UISprite> ().atlas = atlas;
		return button.AddComponent<UIButton> ();
	}

	public static GameObject Child (string name, GameObject parent)
	{
		GameObject child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Controller's Awake calls DontDestroyOnLoad, so it outlives the later load of GameScene,
	/// where Main and GoatController still reach it through SharedController.
	/// </summary>
	public static void BuildFirstScene ()
	{
		new GameObject ("Controller").AddComponent<Controller> ();
		new GameObject ("AdManager").AddComponent<AdManager> ();
		new GameObject ("FirstScene").AddComponent<FirstScene> ();
	}

	/// <summary>The game scene's controller, panels, the player's dino and the camera.</summary>
	public static void BuildGameScene ()
	{
		GameController game = new GameObject ("GameController").AddComponent<GameController> ();
		game.pausePanel = Child ("PausePanel", game.gameObject);
		game.pausePanel.SetActive (false);
		game.missionEndWindow = Child ("MissionEndWindow", game.gameObject).AddComponent<MissionEndWindow> ();
		game.missionEndWindow.leftStar = Child ("LeftStar", game.missionEndWindow.gameObject);
		game.missionEndWindow.middleStar = Child ("MiddleStar", game.missionEndWindow.gameObject);
		game.missionEndWindow.rightStar = Child ("RightStar", game.missionEndWindow.gameObject);
		game.missionEndWindow.gameObject.SetActive (false);
		game.trainGroup = new GameObject ("TrainGroup");
		// Registering TrainGroup as a resource takes it out of the running scene, while the
		// controller's field still points at it.
		Host.RegisterResource ("TrainGroup", game.trainGroup);

		// The Player tag and a solid Collider let Host.Contact send collision messages between the
		// dino and each target. GoatController's Awake makes it the shared instance that
		// GameController.Start gives to the camera.
		GameObject goat = new GameObject ("Goat") { tag = "Player" };
		goat.AddComponent<Collider> ();
		goat.AddComponent<GoatController> ();

		CameraScript camera = new GameObject ("Main Camera").AddComponent<CameraScript> ();
		camera.transform.position = new Vector3 (0, 3, -8);
		camera.transform.eulerAngles = new Vector3 (10, 10.5f, 0);
		camera.speed = 5;
	}

	/// <summary>A prop with its body, collider and renderer. There is no ground here, so it has no gravity.</summary>
	public static ObjectScript Prop (string name, Vector3 position)
	{
		GameObject prop = new GameObject (name);
		prop.transform.position = position;
		prop.AddComponent<Rigidbody> ().useGravity = false;
		prop.AddComponent<BoxCollider> ();
		prop.AddComponent<Renderer> ();
		return prop.AddComponent<ObjectScript> ();
	}

	public static GameObject Explosive (Vector3 position)
	{
		GameObject explosive = new GameObject ("Dynamite");
		explosive.transform.position = position;
		explosive.AddComponent<Collider> ();
		explosive.AddComponent<ExplosiveScript> ();
		return explosive;
	}

	/// <summary>A vehicle turned so that its run, along its right, goes along world Z.</summary>
	public static VehicleScript Vehicle (Vector3 position)
	{
		GameObject vehicle = new GameObject ("Truck");
		vehicle.transform.position = position;
		vehicle.transform.eulerAngles = new Vector3 (0, -90, 0);
		vehicle.AddComponent<Rigidbody> ();
		vehicle.AddComponent<BoxCollider> ();
		return vehicle.AddComponent<VehicleScript> ();
	}
}

public static class Program
{
	public static void Main ()
	{
		Scenes.RegisterResources ();
		Host.RegisterScene (0, "FirstScene", Scenes.BuildFirstScene);
		// MainMenuScene builds nothing; only its name matters, because the wait loop below ends
		// once it is the loaded level.
		Host.RegisterScene (1, "MainMenuScene", () => { });
		Host.RegisterScene (2, "GameScene", Scenes.BuildGameScene);
		Application.LoadLevel (0);
		while (Application.loadedLevelName != "MainMenuScene")
			Host.Frame ();
		Console.WriteLine ("== " + Application.loadedLevelName + " loaded at " + Time.time + " s");

		// The next line reads the level name right after this call, with no frame run in between.
		Application.LoadLevel ("GameScene");
		Console.WriteLine ("== " + Application.loadedLevelName + " loaded");
		ObjectScript crate = Scenes.Prop ("Crate", new Vector3 (2, 0, 0));
		ObjectScript tree = Scenes.Prop ("tree", new Vector3 (-3, 0, 0));
		ObjectScript football = Scenes.Prop ("football", new Vector3 (4, 0, 1));
		GameObject dynamite = Scenes.Explosive (new Vector3 (1, 0, 2));
		VehicleScript truck = Scenes.Vehicle (new Vector3 (0, 0, -20));
		// At the default 0.02 s a frame, 1.5 s is 75 frames: Run stops once now reaches 1.5 minus
		// its small epsilon.
		Host.Run (1.5f);
		Console.WriteLine ("truck at " + truck.transform.position);
		// Only the crate is made visible; the scripts on its object get OnBecameVisible, which
		// ObjectRenderer turns into ToggleKinematic(true).
		Host.SetVisible (crate.GetComponent<Renderer> (), true);
		GameObject goat = GoatController.SharedController ().gameObject;
		// All five targets have a solid collider, as does the goat, so each contact sends
		// OnCollisionEnter both ways and no trigger message.
		foreach (GameObject target in new[] { crate.gameObject, tree.gameObject, football.gameObject, dynamite, truck.gameObject })
			Host.Contact (goat, target);
		Host.Run (1);

		Controller controller = Controller.SharedController ();
		// The totals come from PlayerPrefs. Each GoatController.Hit adds one kill and 10 points,
		// so from a fresh start three hits show kills 3, total 30, high score 30 and level 1 + 30
		// / 1000 = 1.
		Console.WriteLine ("== kills " + controller.GetTotalKills () + ", total score " + controller.GetTotalScore () +
			", high score " + controller.GetHighScore () + ", level " + controller.GetLevel ());
		foreach (ObjectScript prop in new[] { crate, tree, football }) {
			// A prop removed during the run tests false, so it has no body and prints as removed.
			Rigidbody body = prop ? prop.GetComponent<Rigidbody> () : null;
			Console.WriteLine (prop.name + ": " + (body ? (body.isKinematic ? "kinematic" : "dynamic") + " at " + prop.transform.position + ", " + body.constraints : "removed"));
		}

		// Dropping from the full 8 to 5 stores the current time as LastRefill, so
		// Controller.Update gives back one energy every 600 s from here.
		controller.SetCustomEnergy (5);
		controller.CreateWindow (Window.WindowType.kEnergy, 1);
		Host.Frame ();
		Window window = UnityEngine.Object.FindObjectOfType<Window> ();
		Console.WriteLine ("== " + window.name + " " + window.titleLabel.text + ": " + window.messageLabel.text.Replace ("\n", ""));
	}
}
