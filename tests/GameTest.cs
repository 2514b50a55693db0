using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world with the example's resources registered.</summary>
public abstract class GameTest
{
	protected GameTest ()
	{
		Host.Reset ();
		Scenes.RegisterResources ();
	}

	/// <summary>The lasting Controller and the game scene, as after the menus.</summary>
	protected static Controller Game ()
	{
		new GameObject ("Controller").AddComponent<Controller> ();
		Scenes.BuildGameScene ();
		Host.Frame ();
		return Controller.SharedController ();
	}

	protected static GameObject Goat { get { return GoatController.SharedController ().gameObject; } }

	protected static T Add<T> (string name, Vector3 position) where T : Component, new ()
	{
		GameObject g = new GameObject (name);
		g.transform.position = position;
		return g.AddComponent<T> ();
	}
}
