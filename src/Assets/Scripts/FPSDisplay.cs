/*
 * Shows the average frame rate in a KSGUI text box at the screen's top right, and refreshes it
 * every half second.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {

	private int mTextID;
	
	private int mFrames;
	private float mTime;
	private float mUpdateDelayTimer = 0.5f;
	
	// Use this for initialization
	void Start () {
		
		mTextID = KSGUI.CreateText(new Rect(Screen.width - Screen.width/5, 0, Screen.width/5, Screen.width/10), 500);
		KSGUI.Params(mTextID).String = "Waiting";
	}
	
	// Update is called once per frame
	void Update () {
		KSGUI.SetActiveState(mTextID, true);
		
		mUpdateDelayTimer-=Time.deltaTime;
		mTime+=Time.deltaTime;
		mFrames++;
		
		if(mUpdateDelayTimer <= 0)
		{
			mUpdateDelayTimer = 0.5f;
			// This is frames divided by elapsed time, so 30 frames in 0.5 s shows 60.
			KSGUI.Params(mTextID).String = ""+(mFrames/mTime);
			mFrames = 0;
			mTime = 0;
		}
	}
}
