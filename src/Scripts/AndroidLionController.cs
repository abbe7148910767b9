/*
 * Pressing Menu toggles the assigned object on or off.
 */
using UnityEngine;

public class AndroidLionController : MonoBehaviour {
	public GameObject mLion;
	void Update() {
		if(Input.GetKeyDown(KeyCode.Menu)) {
			mLion.active = !mLion.active;
		}
	}
}
