/*
 * Gives static access to a native share view, which ShowView opens on iPhone with this object's
 * name and a message. On other platforms it does nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ShareController : MonoBehaviour {
	
	private static ShareController sharedInstance;
	
	/// <summary>
	/// "__Internal" links the function from the iOS player binary, which is why ShowView calls it
	/// only on iPhone.
	/// </summary>
	[DllImport ("__Internal")]
	private static extern void showShareView( string gameobjectName, string message );
	
	void Awake () {
		// A later instance never replaces the first one, and SharedController returns null until
		// an Awake has run.
		if (sharedInstance == null) {
			sharedInstance = this;
		}

	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public static ShareController SharedController(){
		return sharedInstance;
	}
	
	public void ShowView(string message ){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			showShareView(gameObject.name, message);
		}
	}
}
