/*
 * Draws debug buttons in two rows of three across the bottom third of the screen, each a third of
 * the width and a sixth of the height. They edit the saved level, experience, portal flag and both
 * currencies.
 */
using UnityEngine;

public class AndroidLion : MonoBehaviour {
	void OnGUI() {
		if(GUI.Button(new Rect(0f, Screen.height - Screen.height / 6f, Screen.width / 3, Screen.height / 6f), "Level++")) {
			// The level stays between 1 and 100, and experience returns to 0 whenever the level
			// changes in either direction.
			PlayerPrefs.SetInt("PLevel", Mathf.Clamp(PlayerPrefs.GetInt("PLevel", 1) + 1, 1, 100));
			PlayerPrefs.SetFloat("PExp", 0f);
		}
		if(GUI.Button(new Rect(Screen.width / 3, Screen.height - Screen.height / 6f, Screen.width / 3, Screen.height / 6f), "Level--")) {
			PlayerPrefs.SetInt("PLevel", Mathf.Clamp(PlayerPrefs.GetInt("PLevel") - 1, 1, 100));
			PlayerPrefs.SetFloat("PExp", 0f);
		}
		if(GUI.Button(new Rect(2f * (Screen.width / 3), Screen.height - Screen.height / 6f, Screen.width / 3, Screen.height / 6f), "Cash+=1000")) {
			GUIAccess.SpaceDollars += 1000;
		}
		
		// This starts the upper row, one sixth of the height above the bottom row.
		if(GUI.Button(new Rect(0f, Screen.height - Screen.height / 3f, Screen.width / 3, Screen.height / 6f), "Exp++")) {
			PlayerPrefs.SetFloat("PExp", PlayerPrefs.GetFloat("PExp", 0f) + 1f);
		}
		if(GUI.Button(new Rect(Screen.width / 3, Screen.height - Screen.height / 3f, Screen.width / 3, Screen.height / 6f), "GivePortal")) {
			// The flag is saved first so the forced update that follows sees the new value.
			PlayerPrefs.SetInt("textfieldOFF", 1);
			PrefStateManager.ForceUpdate();
		}
		if(GUI.Button(new Rect(2f * (Screen.width / 3), Screen.height - Screen.height / 3f, Screen.width / 3, Screen.height / 6f), "PremiumCash+=1000")) {
			GUIAccess.PremiumCash += 1000;
		}
	}
}
