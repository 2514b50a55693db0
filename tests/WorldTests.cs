/*
 * Exercises the world's gameplay scripts (props, animals, vehicles, planes, rockets, pallets, the
 * camera and the score controller) by building small scenes and stepping them through the Host
 * helpers: single frames, timed runs, contacts, separations, visibility changes and input. Most
 * tests call Game() first and read the shared controllers it sets up. The rocket, pallet,
 * out-of-view and effect tests build their objects without Game(), and the pallet test makes its
 * own object tagged Player. A Host.Frame() after setup, before any contact, lets the scene's
 * scripts start, so initial states such as kinematic or frozen bodies are in place when checked.
 */
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// Reads the running kill total from the shared Controller, so it only works after Game() has
	/// set that controller up.
	/// </summary>
	static int Kills { get { return Controller.SharedController ().GetTotalKills (); } }

	/// <summary>An object with a collider and an Animation, and the script.</summary>
	static T Walker<T> (string name) where T : Component, new ()
	{
		GameObject g = new GameObject (name);
		g.AddComponent<Collider> ();
		g.AddComponent<Animation> ();
		// The script is added last, so the collider and Animation already exist when Unity runs
		// the script's Awake inside AddComponent.
		return g.AddComponent<T> ();
	}

	static GameObject Child (string name, Component parent)
	{
		GameObject child = Scenes.Child (name, parent.gameObject);
		// Children start inactive so a test can tell when the script under test switches them on.
		child.SetActive (false);
		return child;
	}

	[Fact]
	public void EveryHitAddsAKillAndItsPointsToTheTotalsHighScoreAndLevel ()
	{
		Controller controller = Game ();
		// A stored total of 980 plus the points from the two hits gives a total of 1000 and a high
		// score of 20. Then the goat's score is reset to 0 and the crate is hit again, yet the
		// high score stays at 20, so a lower running score never lowers it.
		PlayerPrefs.SetInt ("TotalScore", 980);
		ObjectScript crate = Scenes.Prop ("Crate", Vector3.one);
		Host.Frame ();
		Host.Contact (Goat, crate.gameObject);
		Host.Contact (Goat, Scenes.Explosive (Vector3.one));
		Assert.Equal (2, controller.GetTotalKills ());
		Assert.Equal (1000, controller.GetTotalScore ());
		Assert.Equal (20, controller.GetHighScore ());
		Assert.Equal (2, controller.GetLevel ());
		GoatController.SharedController ().score = 0;
		GoatController.SharedController ().Hit (crate.gameObject, false);
		Assert.Equal (20, controller.GetHighScore ());
	}

	[Fact]
	public void CameraOrbitsThenSwingsWithTheMouseEasesBackAndFollowsTheRagdoll ()
	{
		Game ();
		CameraScript cam = UnityEngine.Object.FindObjectOfType<CameraScript> ();
		// A yaw that the 2.5 degree steps never bring within 0..1.
		cam.transform.eulerAngles = new Vector3 (10, 7, 0);
		Host.Run (0.04f);
		Assert.True (cam.startingRotation);
		Host.Frame ();
		// The flag holds through the first 0.04 seconds and is cleared by the next frame. From a
		// yaw of 7, one frame of held mouse with Mouse X at 2 gives 9.5.
		Assert.False (cam.startingRotation);
		Vector3 rest = cam.transform.position;
		Host.HoldMouseButton (0);
		Host.SetAxis ("Mouse X", 2);
		Host.Frame ();
		Assert.Equal (9.5f, cam.transform.eulerAngles.y, 1);
		Host.Run (3);
		// After three seconds without new input, the camera is back within 0.05 of its resting
		// position.
		Assert.True (Vector3.Distance (rest, cam.transform.position) < 0.05f);

		GameObject ragdoll = new GameObject ("Ragdoll");
		cam.SetupForRagdoll (ragdoll.transform);
		Vector3 offset = cam.transform.position - ragdoll.transform.position;
		ragdoll.transform.position = new Vector3 (5, 0, 5);
		Host.Frame ();
		// The offset taken right after SetupForRagdoll must still hold exactly after the ragdoll
		// moves to (5, 0, 5).
		Assert.True (cam.transform.position == ragdoll.transform.position + offset);
	}

	[Fact]
	public void TheCameraDoesNotSwingWhilePausedOrUsingControlsAndTouchSwingsItOnPhones ()
	{
		Game ();
		CameraScript cam = UnityEngine.Object.FindObjectOfType<CameraScript> ();
		GameController game = GameController.SharedController ();
		Host.Run (0.06f);
		game.pausePanel.SetActive (true);
		// The first pass runs with the pause panel shown and the second with isUsingControls set.
		// In both, held-mouse input leaves the yaw at 0.5.
		for (int i = 0; i < 2; i++) {
			Host.HoldMouseButton (0);
			Host.SetAxis ("Mouse X", 2);
			Host.Frame ();
			Assert.Equal (0.5f, cam.transform.eulerAngles.y, 1);
			game.pausePanel.SetActive (false);
			game.isUsingControls = true;
		}
		game.isUsingControls = false;
		Host.SetPlatform (RuntimePlatform.Android);
		Host.SetTouches (new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2 (-20, 0) });
		Host.Frame ();
		// On Android a horizontal touch delta of -20 turns the yaw from 0.5 down by ten degrees,
		// and the result wraps past zero to 350.5.
		Assert.Equal (350.5f, cam.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void APropTurnsDynamicOnScreenScoresWhenHitAndSettlesOffScreen ()
	{
		Game ();
		ObjectScript crate = Scenes.Prop ("Crate", new Vector3 (2, 0, 0));
		Rigidbody body = crate.GetComponent<Rigidbody> ();
		Renderer renderer = crate.GetComponent<Renderer> ();
		Host.Frame ();
		Assert.True (body.isKinematic);
		Host.SetVisible (renderer, true);
		// Becoming visible is enough to make the body non-kinematic, with no frame needed in
		// between.
		Assert.False (body.isKinematic);
		Host.Contact (Goat, crate.gameObject);
		Assert.Equal (1, Kills);
		body.velocity = Vector3.right;
		Host.SetVisible (renderer, false);
		Host.Run (0.5f);
		// While the prop is off screen it stays dynamic as long as it still has velocity. It
		// returns to kinematic only after it has been at rest for half a second.
		Assert.False (body.isKinematic);
		body.velocity = Vector3.zero;
		Host.Run (0.5f);
		Assert.True (body.isKinematic);
	}

	[Fact]
	public void NamedPropsStayFrozenUntilHitAndTwoMetalFencesAreNot ()
	{
		Game ();
		ObjectScript tree = Scenes.Prop ("Oak tree", Vector3.zero);
		ObjectScript female = Scenes.Prop ("Female2", Vector3.zero);
		ObjectScript fence = Scenes.Prop ("Metal_Fance1", Vector3.zero);
		ObjectScript crate = Scenes.Prop ("Crate", Vector3.zero);
		Host.Frame ();
		// Oak tree and Female2 start fully frozen, while Metal_Fance1 and Crate start
		// unconstrained. Hitting the tree clears its constraints.
		Assert.Equal (RigidbodyConstraints.FreezeAll, tree.GetComponent<Rigidbody> ().constraints);
		Assert.Equal (RigidbodyConstraints.FreezeAll, female.GetComponent<Rigidbody> ().constraints);
		Assert.Equal (RigidbodyConstraints.None, fence.GetComponent<Rigidbody> ().constraints);
		Assert.Equal (RigidbodyConstraints.None, crate.GetComponent<Rigidbody> ().constraints);
		Host.Contact (Goat, tree.gameObject);
		Assert.Equal (RigidbodyConstraints.None, tree.GetComponent<Rigidbody> ().constraints);
	}

	[Fact]
	public void SpecialPropsRunTheirEffectsWhenHit ()
	{
		Game ();
		ObjectScript bat = Scenes.Prop ("Monster Cat Bat", Vector3.zero);
		// Each special prop gets an inactive child, so the asserts can show which effects the hit
		// switched on.
		GameObject effect = Child ("Effect", bat);
		ObjectScript pumpkin = Scenes.Prop ("Pumpkin2", Vector3.zero);
		GameObject blast = Child ("Explosion", pumpkin);
		ObjectScript hydrant = Scenes.Prop ("Hydrant", Vector3.zero);
		GameObject water = Child ("Water", hydrant);
		ObjectScript barrel = Scenes.Prop ("Barrel6", Vector3.zero);
		GameObject fire = Child ("Fire", barrel);
		ObjectScript plane = Scenes.Prop ("Plane7", new Vector3 (5, 5, 5));
		ObjectScript football = Scenes.Prop ("football", Vector3.zero);
		ObjectScript shrooms = Scenes.Prop ("Shrooms", Vector3.zero);
		ObjectScript deer = Scenes.Prop ("Deer", Vector3.zero);
		// The deer needs an Animator with a controller assigned before the frame that starts the
		// scripts.
		deer.gameObject.AddComponent<Animator> ().runtimeAnimatorController = new RuntimeAnimatorController ();
		ObjectScript rock = Scenes.Prop ("Rock", Vector3.zero);
		Host.Frame ();
		foreach (ObjectScript prop in new[] { bat, pumpkin, hydrant, barrel, plane, football, shrooms, deer, rock })
			Host.Contact (Goat, prop.gameObject);
		Host.Frame ();
		// All nine hits count as kills. By the next frame football, Shrooms and Deer are
		// destroyed, Rock remains, and the bat's Effect child is active and detached from its
		// parent.
		Assert.Equal (9, Kills);
		Assert.False (football || shrooms || deer);
		Assert.True (rock && effect.activeSelf && effect.transform.parent == null);
		Assert.True (blast.activeSelf && water.activeSelf && fire.activeSelf);
		// The hit raises the number in the name by one: Hydrant becomes Hydrant1 and Barrel6
		// becomes Barrel7.
		Assert.Equal ("Hydrant1", hydrant.name);
		Assert.Equal ("Barrel7", barrel.name);
		// The explosion prefab is spawned at the plane prop's position of (5, 5, 5).
		Assert.True (GameObject.Find ("explosion05(Clone)").transform.position == new Vector3 (5, 5, 5));
		Host.Run (0.3f);
		// The timings add up as follows: the bat and pumpkin are gone by 0.3 seconds, the plane by
		// 1.0 seconds, and the hydrant's water by 3.5 seconds.
		Assert.False (bat || pumpkin);
		Assert.True (plane && water);
		Host.Run (0.7f);
		Assert.False (plane);
		Host.Run (2.5f);
		Assert.False (water);
	}

	[Fact]
	public void KilledPropsDieRagdollsGoLimpAndFallingPropsWaitForWater ()
	{
		Game ();
		ObjectScript cow = Scenes.Prop ("Cow", Vector3.zero);
		cow.gameObject.AddComponent<Animation> ().Play ("idle");
		cow.deathAnim = "die";
		ObjectScript ragdoll = Scenes.Prop ("Ragdoll", Vector3.zero);
		ragdoll.gameObject.AddComponent<BoxCollider> ().isTrigger = true;
		ragdoll.gameObject.AddComponent<Animation> ().Play ("idle");
		// A child Rigidbody stands in as a ragdoll bone. It must be kinematic after the first
		// frame.
		Rigidbody bone = Scenes.Child ("Bone", ragdoll.gameObject).AddComponent<Rigidbody> ();
		ObjectScript sailor = Scenes.Prop ("Sailor", Vector3.zero);
		sailor.gameObject.AddComponent<Animation> ().Play ("idle");
		sailor.fallingObject = true;
		// The sea is tagged TerrainTag and put on layer 9, and the sailor later touches it.
		GameObject sea = new GameObject ("Sea") { tag = "TerrainTag", layer = 9 };
		sea.AddComponent<Collider> ();
		Host.Frame ();
		Assert.True (bone.isKinematic);

		Host.Contact (Goat, cow.gameObject);
		Assert.True (cow.GetComponent<Animation> ().IsPlaying ("die"));
		Host.SetVisible (cow.GetComponent<Renderer> (), false);
		Host.Frame ();
		// The cow plays "die" once it is hit, and it is destroyed on the first frame after it goes
		// off screen.
		Assert.False (cow);

		Host.Contact (Goat, ragdoll.gameObject);
		Host.Frame ();
		Host.Separate (Goat, ragdoll.gameObject);
		// After contact, one frame and separation, the bone is dynamic and the ragdoll's Animation
		// has stopped.
		Assert.False (bone.isKinematic || ragdoll.GetComponent<Animation> ().isPlaying);

		Host.Contact (Goat, sailor.gameObject);
		// After the contacts with the cow, the ragdoll and the sailor, the total is two. It
		// reaches three only with the contact made after the sailor has touched the sea and a
		// second has passed, and the sailor is destroyed by the next frame.
		Assert.Equal (2, Kills);
		Host.Contact (sailor.gameObject, sea);
		Host.Run (1);
		Host.Contact (Goat, sailor.gameObject);
		Host.Frame ();
		Assert.Equal (3, Kills);
		Assert.False (sailor);
	}

	[Fact]
	public void ABoatStaysFrozenUntilHitThenTipsAndDropsItsFallingObjects ()
	{
		Game ();
		GameObject boat = new GameObject ("Boat");
		Rigidbody hull = boat.AddComponent<Rigidbody> ();
		hull.useGravity = false;
		boat.AddComponent<BoxCollider> ();
		GameObject sailorObject = new GameObject ("Sailor");
		sailorObject.transform.position = Vector3.right;
		sailorObject.AddComponent<BoxCollider> ();
		sailorObject.AddComponent<Renderer> ();
		sailorObject.AddComponent<Animation> ().Play ("idle");
		ObjectScript sailor = sailorObject.AddComponent<ObjectScript> ();
		sailor.fallingObject = true;
		// The sailor is built by hand and listed in the boat's fallingObjects.
		boat.AddComponent<BoatScript> ().fallingObjects = new[] { sailor };
		Host.Frame ();
		Assert.Equal (RigidbodyConstraints.FreezeAll, hull.constraints);
		Host.Contact (Goat, boat);
		// The hit loosens the hull from FreezeAll to freezing only Y position and X and Z
		// rotation. It also gives the sailor a Rigidbody with mass 40 and a box collider 0.2 deep
		// on Z.
		Assert.Equal (RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ, hull.constraints);
		Assert.Equal (40, sailor.GetComponent<Rigidbody> ().mass);
		Assert.Equal (0.2f, sailor.GetComponent<BoxCollider> ().size.z);
		Host.Run (0.2f);
		// The sailor started at x = 1 and has moved past 1.5 within 0.2 seconds.
		Assert.True (sailor.transform.position.x > 1.5f);
	}

	[Fact]
	public void AFriendRunsOnFirstContactAndFreesThePropsItRunsInto ()
	{
		Game ();
		FriendScript friend = Walker<FriendScript> ("Friend");
		Rigidbody body = friend.gameObject.AddComponent<Rigidbody> ();
		body.useGravity = false;
		ObjectScript tree = Scenes.Prop ("tree", Vector3.zero);
		Host.Frame ();
		Host.Contact (Goat, friend.gameObject);
		Host.Frame ();
		// Gravity is off on the friend, so after the contact and one frame its velocity is exactly
		// 7.5 along +x.
		Assert.True (body.velocity == Vector3.right * 7.5f);
		Assert.True (friend.GetComponent<Animation> ().IsPlaying ("Run"));
		Assert.Equal (1, Kills);
		Host.Contact (friend.gameObject, tree.gameObject);
		// Running into the tree makes the tree dynamic and clears its constraints.
		Assert.False (tree.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal (RigidbodyConstraints.None, tree.GetComponent<Rigidbody> ().constraints);
	}

	[Fact]
	public void AnimalsWalkAlongTheirAxisAndAttackForThreeSecondsOnContact ()
	{
		Game ();
		AnimalScript lion = Walker<AnimalScript> ("Lion");
		lion.animalType = AnimalScript.AnimalType.kLion;
		AnimalScript turned = Walker<AnimalScript> ("Stag");
		turned.transform.eulerAngles = new Vector3 (0, 90, 0);
		Host.Run (1);
		// In one second the lion moves four units along -x. The unrotated-then-turned Stag moves
		// four units along its own local right.
		Assert.Equal (-4, lion.transform.position.x, 1);
		Assert.True (Vector3.Distance (turned.transform.position, turned.transform.TransformDirection (Vector3.right) * 4) < 0.1f);
		Host.Contact (Goat, lion.gameObject);
		Assert.True (lion.GetComponent<Animation> ().IsPlaying ("roar"));
		Assert.Equal (1, Kills);
		Host.Run (2.9f);
		// The roar keeps the lion at x = -4 for 2.9 seconds. By 3.1 seconds it is walking again
		// and has moved past -4.1.
		Assert.Equal (-4, lion.transform.position.x, 1);
		Host.Run (0.2f);
		Assert.True (lion.GetComponent<Animation> ().IsPlaying ("walk"));
		Assert.True (lion.transform.position.x < -4.1f);
	}

	[Fact]
	public void DinosaursWalkAndBiteOrAttackOnContact ()
	{
		Game ();
		DinosourScript dino = Walker<DinosourScript> ("Dino");
		dino.type = DinosourScript.DinosourType.kDinosour2;
		DinosourScript turned = Walker<DinosourScript> ("Dino1");
		turned.transform.eulerAngles = new Vector3 (0, 90, 0);
		Host.Run (1);
		// The kDinosour2 dinosaur moves four units along +x in one second. The default-typed one
		// moves four units along its local left.
		Assert.Equal (4, dino.transform.position.x, 1);
		Assert.True (Vector3.Distance (turned.transform.position, turned.transform.TransformDirection (Vector3.left) * 4) < 0.1f);
		Host.Contact (Goat, dino.gameObject);
		Assert.True (dino.GetComponent<Animation> ().IsPlaying ("attack"));
		Assert.Equal (1, Kills);
		Host.Run (3.1f);
		// The attack ends and "walk" plays again within 3.1 seconds.
		Assert.True (dino.GetComponent<Animation> ().IsPlaying ("walk"));
	}

	[Fact]
	public void AnExplosiveExplodesOnContactPushingNearbyProps ()
	{
		Game ();
		ObjectScript near = Scenes.Prop ("Crate", new Vector3 (3, 0, 0));
		ObjectScript far = Scenes.Prop ("Crate", new Vector3 (15, 0, 0));
		GameObject dynamite = Scenes.Explosive (Vector3.right);
		Host.Frame ();
		// Both crates are made visible so they are dynamic and can be pushed.
		Host.SetVisible (near.GetComponent<Renderer> (), true);
		Host.SetVisible (far.GetComponent<Renderer> (), true);
		Host.Contact (Goat, dynamite);
		Host.Run (0.5f);
		Assert.False (dynamite);
		Assert.True (GameObject.Find ("explosion05(Clone)").transform.position == Vector3.right);
		// Within half a second the dynamite is gone and the explosion prefab sits at its position.
		// The crate 2 units away is pushed past x = 4, and the crate 14 units away does not move.
		Assert.True (near.transform.position.x > 4);
		Assert.True (far.transform.position == new Vector3 (15, 0, 0));
		Assert.Equal (1, Kills);
	}

	[Fact]
	public void AVehicleRunsAtThirtyAndWhenHitIsReplacedByANewGroupFiveSecondsLater ()
	{
		Game ();
		VehicleScript truck = Scenes.Vehicle (new Vector3 (0, 0, -20));
		VehicleScript wagon = Scenes.Vehicle (new Vector3 (5, 0, -20));
		Rigidbody body = truck.GetComponent<Rigidbody> ();
		Host.Run (1.5f);
		Assert.Equal (30, body.velocity.z, 3);
		// Starting at z = -20 with a speed of 30, 1.5 seconds bring the truck to about z = 25,
		// past 20.
		Assert.True (truck.transform.position.z > 20);
		Host.Contact (Goat, truck.gameObject);
		Host.Contact (Goat, wagon.gameObject);
		Assert.Equal (2, Kills);
		// A hit turns on gravity, clears constraints and makes the collider solid.
		Assert.True (body.useGravity && body.constraints == RigidbodyConstraints.None && !truck.GetComponent<Collider> ().isTrigger);
		Host.Run (4.9f);
		// At 4.9 seconds after the hits both vehicles remain and no TrainGroup exists. By 5.1
		// seconds both vehicles are gone and a TrainGroup clone has been spawned.
		Assert.True (truck && GameObject.Find ("TrainGroup(Clone)") == null);
		Host.Run (0.2f);
		Assert.False (truck || wagon);
		Assert.NotNull (GameObject.Find ("TrainGroup(Clone)"));
	}

	[Fact]
	public void VehicleStopEndsARunOrFreesItsPhysicsAndIsIgnoredForASecondAfterAStart ()
	{
		Game ();
		VehicleScript truck = Scenes.Vehicle (Vector3.zero);
		Rigidbody body = truck.GetComponent<Rigidbody> ();
		Host.Run (0.5f);
		truck.Stop (-1);
		// Stop(-1) does not turn gravity on.
		Assert.False (body.useGravity);
		Host.Run (1);
		truck.Stop (1);
		Host.Run (0.5f);
		truck.Stop (2);
		Host.Run (1);
		// After Stop(1) and then Stop(2), the truck is at rest with gravity still off.
		Assert.True (body.velocity == Vector3.zero && !body.useGravity);
		truck.Stop (5);
		// Stop(5) turns on gravity and clears constraints. The truck is still present six seconds
		// later.
		Assert.True (body.useGravity && body.constraints == RigidbodyConstraints.None);
		Host.Run (6);
		Assert.True (truck);
		truck.Stop (2);
		Host.Run (2);
		truck.Stop (2);
		Host.Run (3.2f);
		// After two Stop(2) calls two seconds apart, the truck survives the next 3.2 seconds and
		// is gone within two more.
		Assert.True (truck);
		Host.Run (2);
		Assert.False (truck);
	}

	[Fact]
	public void APlaneStartsItsPathAfterASecondIsKnockedAwayWhenHitAndIsBackFiveSecondsLater ()
	{
		Game ();
		Vector3 start = new Vector3 (0, 10, 0);
		Rigidbody body = Add<Rigidbody> ("Plane", start);
		body.useGravity = false;
		body.gameObject.AddComponent<Collider> ().isTrigger = true;
		body.gameObject.AddComponent<AudioSource> ();
		body.gameObject.AddComponent<hoMove> ().waypoints = new[] { new Vector3 (50, 10, 0), start };
		PlaneScript plane = body.gameObject.AddComponent<PlaneScript> ();
		Host.Run (0.9f);
		// The plane holds its start position for 0.9 seconds and has moved along +x toward the
		// first waypoint by 1.1 seconds.
		Assert.True (plane.transform.position == start);
		Host.Run (0.2f);
		Assert.True (plane.transform.position.x > 0);
		// The goat is placed one unit below the plane before the hit.
		Goat.transform.position = plane.transform.position + Vector3.down;
		Vector3 hitAt = plane.transform.position;
		Host.Contact (Goat, plane.gameObject);
		Assert.Equal (1, Kills);
		Host.Run (1);
		Assert.True (Vector3.Distance (hitAt, plane.transform.position) > 2);
		Host.Run (4.1f);
		// One second after the hit the plane is more than two units from where it was struck. 5.1
		// seconds after the hit it is back within a unit of the start and has moved on along +x.
		Assert.True (Vector3.Distance (start, plane.transform.position) < 1 && plane.transform.position.x > 0);
		plane.PlaySound ();
		Assert.True (plane.GetComponent<AudioSource> ().isPlaying);
	}

	[Fact]
	public void AnActivatedRocketGoesStraightUpAndIsRemovedAboveOneHundred ()
	{
		Rigidbody body = Add<Rigidbody> ("Rocket", Vector3.zero);
		body.isKinematic = true;
		RocketScript rocket = body.gameObject.AddComponent<RocketScript> ();
		rocket.particle = Child ("Flame", rocket);
		Host.Frame ();
		rocket.Activate ();
		// Activate switches on the flame child, which Child created inactive.
		Assert.True (rocket.particle.activeSelf);
		Host.Run (0.2f);
		// The rocket rises along y only, with x and z exactly zero. It is destroyed by 0.5
		// seconds.
		Assert.True (rocket.transform.position.y > 1 && rocket.transform.position.x == 0 && rocket.transform.position.z == 0);
		Host.Run (0.3f);
		Assert.False (rocket);
	}

	[Fact]
	public void PalletsTurnTheHelicopterOnAndLiftThePlayer ()
	{
		Animation rotor = Add<Animation> ("Huey", Vector3.zero);
		AudioSource sound = rotor.gameObject.AddComponent<AudioSource> ();
		PalletScript pad = Walker<PalletScript> ("Pad");
		pad.heli = rotor.gameObject.AddComponent<Huey> ();
		PalletScript lift = Walker<PalletScript> ("Lift");
		lift.movingPallet = true;
		GameObject goat = new GameObject ("Goat") { tag = "Player" };
		goat.AddComponent<Collider> ();
		Host.Frame ();
		Host.Contact (goat, pad.gameObject);
		// While the Player-tagged object touches the pad, the helicopter's animation and sound
		// play. Both stop when it separates.
		Assert.True (rotor.isPlaying && sound.isPlaying);
		Host.Separate (goat, pad.gameObject);
		Assert.False (rotor.isPlaying || sound.isPlaying);

		Host.Contact (goat, lift.gameObject);
		lift.Elevate ();
		Host.Run (0.2f);
		// Elevating for 0.2 seconds leaves the lift at y = 1, and StopElevate holds it there.
		Assert.Equal (1, lift.transform.position.y, 3);
		lift.StopElevate ();
		Host.Run (0.2f);
		Assert.Equal (1, lift.transform.position.y, 3);
		Host.Separate (goat, lift.gameObject);
		Host.Frame ();
		// After separation the lift drops to 0.4 on the first frame and to 0 on the next.
		Assert.Equal (0.4f, lift.transform.position.y, 3);
		Host.Frame ();
		Assert.Equal (0, lift.transform.position.y);
	}

	[Fact]
	public void OutOfViewObjectsTurnOffTheirRenderersAndColliderAfterHalfASecond ()
	{
		Renderer root = Add<Renderer> ("Tree", Vector3.zero);
		Collider collider = root.gameObject.AddComponent<Collider> ();
		Renderer leaves = Scenes.Child ("Leaves", root.gameObject).AddComponent<Renderer> ();
		root.gameObject.AddComponent<EnableDisable> ();
		Host.Frame ();
		Host.SetVisible (root, false);
		Host.Run (0.4f);
		// Once the root is invisible, the child renderer is still on at 0.4 seconds. By 0.6
		// seconds the child renderer and the collider are off, while the root renderer stays on.
		// Becoming visible again re-enables them at once.
		Assert.True (leaves.enabled);
		Host.Run (0.2f);
		Assert.False (leaves.enabled || collider.enabled);
		Assert.True (root.enabled);
		Host.SetVisible (root, true);
		Assert.True (leaves.enabled && collider.enabled);
	}

	[Fact]
	public void AnEffectIsRemovedSevenSecondsAfterItAppears ()
	{
		GameObject effect = UnityEngine.Object.Instantiate (Resources.Load ("explosion05")) as GameObject;
		Host.Run (7);
		// The spawned effect survives exactly seven seconds of running and is destroyed on the
		// frame after.
		Assert.True (effect);
		Host.Frame ();
		Assert.False (effect);
	}
}
