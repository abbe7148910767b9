/*
 * Builds one radio group from the inspector rectangles, then each frame polls its buttons through
 * KSGUI and logs whichever index newly reads as pressed.
 */
using UnityEngine;

public class KSTest : MonoBehaviour {
	public int mZ;
	public string mPressMessage = "PREZ";
	
	public Rect[] mPos;
	public Rect[] mTex;
	public Rect[] mTex2;
	int[] mButtons;
	/// <summary>
	/// Starts at -1 so the first pressed button is always logged.
	/// </summary>
	int mPrevDown = -1;
	
	// Use this for initialization
	void Start() {
		mButtons = KSGUI.CreateRadioGroup(mPos, mTex, mTex2, mZ);
		
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < mButtons.Length; i++) {
			KSGUI.Check(mButtons[i]);
		}
		for(int i = 0; i < mButtons.Length; i++) {
			if(KSGUI.Params(mButtons[i]).Bool && i != mPrevDown) {
				Debug.Log(Time.frameCount + ": Button down: " + i);
				mPrevDown = i;
			}
		}
	}
}
