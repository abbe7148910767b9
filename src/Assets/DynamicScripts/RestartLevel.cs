/*
 * Draws a Restart button in the top-left corner that reloads the current scene.
 */
using UnityEngine;

public class RestartLevel : MonoBehaviour {
	
	void OnGUI () {
		if(GUI.Button(new Rect(0,0,150,50),"Restart"))
			Application.LoadLevel(Application.loadedLevel);
	}
}
