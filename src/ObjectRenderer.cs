using UnityEngine;

/// <summary>
/// Added by ObjectScript to its prop's renderer: a prop on screen is dynamic, and off screen it settles
/// back to kinematic, or is removed once its death animation has started.
/// </summary>
public class ObjectRenderer : MonoBehaviour {

	private ObjectScript objectScript;

	public void Init(ObjectScript script){
		objectScript = script;
	}

	void OnBecameVisible(){
		objectScript.ToggleKinematic(true);
	}

	void OnBecameInvisible(){
		objectScript.ToggleKinematic(false);
	}
}
