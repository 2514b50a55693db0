using UnityEngine;

// Simple GUI to switch between scenes
public class SceneDisplayAndSwitcher : MonoBehaviour
{
		
		/// <summary>
		/// Buildsettings index. Both buttons load by index, so reordering the build list changes
		/// where they go.
		/// </summary>
		public int PreviousScene = 0;	// Buildsettings scene to open if player press PreviousScene button
		public string SceneDisplayName = "Scene01";	// String to display current scene
		public int NextScene = 2;	// Buildsettings scene to open if player press NextScene button
	
		void OnGUI ()
		{
		
				// Fixed screen position
				GUI.Box (new Rect (10, 10, 200, 75), "Current Scene:\n" + SceneDisplayName);
		
				// PreviousScene button
				if (GUI.Button (new Rect (20, 55, 80, 20), "Previous")) {
						Application.LoadLevel (PreviousScene);
				}
		
				// NextScene button
				if (GUI.Button (new Rect (120, 55, 80, 20), "Next")) {
						Application.LoadLevel (NextScene);
				}
		
		}
}
