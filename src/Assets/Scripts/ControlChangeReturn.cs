/*
 * Lets the player rearrange the on-screen control buttons. Start creates four KSGUI buttons and
 * keeps their integer handles. Each frame, Update reads the mouse or touch to change the shared
 * layout values in GlobalAccess: a drag in the left half moves the left or right key position, and
 * a tap in the lower right area changes how jump and shoot are arranged. Update then rebuilds
 * every button rect from those values, so they are stored for the rest of the game. Activate and
 * Deactivate show or hide the object together with its four buttons.
 */
using UnityEngine;

public class ControlChangeReturn : MonoBehaviour {

	/// <summary>
	/// Handles returned by KSGUI.CreateButton, later passed to SetActiveState and GetButton.
	/// </summary>
	private int mLeft;
	private int mRight;
	private int mJump;
	private int mShoot;
	/// <summary>
	/// Chosen on each press and kept while the drag lasts, so one drag moves only one key.
	/// </summary>
	private bool mChangingLeft = true;
	
	/// <summary>
	/// One scratch rect, reused for each button's position in turn.
	/// </summary>
	private Rect mPosUpdateRect;
	
	private float mW;
	
	/// <summary>
	/// Screen.width is an int, so these use integer division: a 1024-pixel screen gives 102, 512
	/// and 682 (2048/3).
	/// </summary>
	private float mSW2;
	private float mSW23;
	
	void Start () {
		
		mPosUpdateRect = new Rect();
		
		mW = Screen.width/10;
		mSW2 = Screen.width/2;
		mSW23 = Screen.width*2/3;
		
		mPosUpdateRect.width = mW;
		mPosUpdateRect.height = mPosUpdateRect.width;
		
		mPosUpdateRect.x = GlobalAccess.LeftKey - mPosUpdateRect.width;
		mPosUpdateRect.y = Screen.height - mPosUpdateRect.height;
		
		mLeft = KSGUI.CreateButton(mPosUpdateRect, new Rect (384, 1920, 128, 128), new Rect (384, 1920, 128, 128), 80);
		
		
		mPosUpdateRect.x = GlobalAccess.LeftKey;
		mPosUpdateRect.y = Screen.height - mPosUpdateRect.height;
		
		mRight = KSGUI.CreateButton(mPosUpdateRect, new Rect (640, 1920, 128, 128), new Rect (640, 1920, 128, 128), 80);
		mPosUpdateRect.width = mW;
		mPosUpdateRect.width*=1.5f;
		mPosUpdateRect.height = mPosUpdateRect.width;
		
		// The first layout places jump two widths from the right edge and shoot one width from it
		// and raised by one height, which matches JSLeft and JSHorizontal both being true in
		// Update.
		mPosUpdateRect.x = Screen.width - mPosUpdateRect.width*2;
		mPosUpdateRect.y = Screen.height - mPosUpdateRect.height;
		
		mJump = KSGUI.CreateButton(mPosUpdateRect, new Rect (128, 1920, 128, 128), new Rect (128, 1920, 128, 128), 80);
		
		mPosUpdateRect.height = mPosUpdateRect.width;
		
		mPosUpdateRect.x = Screen.width - mPosUpdateRect.width;
		mPosUpdateRect.y = Screen.height - mPosUpdateRect.height*2;
		
		mShoot = KSGUI.CreateButton(mPosUpdateRect, new Rect (256, 1920, 128, 128), new Rect (256, 1920, 128, 128), 80);
	}
	
	public void Activate()
	{
		gameObject.active = true;
		KSGUI.SetActiveState(mLeft, true);
		KSGUI.SetActiveState(mRight, true);
		KSGUI.SetActiveState(mJump, true);
		KSGUI.SetActiveState(mShoot, true);
	}
	
	public void Deactivate()
	{
		KSGUI.SetActiveState(mLeft, false);
		KSGUI.SetActiveState(mRight, false);
		KSGUI.SetActiveState(mJump, false);
		KSGUI.SetActiveState(mShoot, false);
		gameObject.active = false;
	}
	
	void Update () {
		
		//Move left/right buttons
		if(Input.GetMouseButtonDown(0))
		{
			// The press picks the key nearer to it, using the midpoint of the two stored
			// positions: with LeftKey 100 and RightKey 300 the midpoint is 200, so a press at 150
			// edits the left key.
			mChangingLeft = Input.mousePosition.x <= (GlobalAccess.RightKey+GlobalAccess.LeftKey)/2f;
		}
		else if(Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
		{
			// Drags in the right half are ignored, so neither key can move past the middle of the
			// screen.
			if( Input.mousePosition.x < mSW2 )
			{
				if(mChangingLeft)
				{
					GlobalAccess.LeftKey = Input.mousePosition.x;
				}
				else
				{
					GlobalAccess.RightKey = Input.mousePosition.x;
				}
			}
		}
		
		//Switch places of jump and shoot button
		if(Input.GetMouseButtonDown(0))
		{
			// Mouse y starts at the bottom of the screen, so this catches taps in the lower right
			// third.
			if( Input.mousePosition.x > mSW23 )
			{
				if ( Input.mousePosition.y < Screen.height/2 )
				{
					// Each tap moves through four states: from JSLeft true, JSLeft turns false;
					// from false, it turns true and JSHorizontal flips. Four taps restore the
					// starting layout.
					if(GlobalAccess.JSLeft)
					{
						GlobalAccess.JSLeft = false;
					}
					else
					{
						GlobalAccess.JSLeft = true;
						GlobalAccess.JSHorizontal = !GlobalAccess.JSHorizontal;
					}
				}
			}
		}
		
		// Sizes are worked out again every frame, so a change in screen size takes effect at once.
		mW = Screen.width/10;
		mPosUpdateRect.width = mW;
		mPosUpdateRect.height = mPosUpdateRect.width;
		mPosUpdateRect.x = GlobalAccess.LeftKey - mPosUpdateRect.width;
		mPosUpdateRect.y = Screen.height - mPosUpdateRect.height;
		
		KSGUI.GetButton(mLeft).SetRect(mPosUpdateRect, null);
		
		mPosUpdateRect.x = GlobalAccess.RightKey;
		mPosUpdateRect.y = Screen.height - mPosUpdateRect.height;
		
		KSGUI.GetButton(mRight).SetRect(mPosUpdateRect, null);
		
		// Jump and shoot are 1.5 times larger: 102 becomes 153 on a 1024-pixel screen.
		mPosUpdateRect.width*=1.5f;
		mPosUpdateRect.height = mPosUpdateRect.width;
		// Jump and shoot take opposite columns. With JSLeft true on a 1024 screen, jump sits at
		// 1024-306=718 and shoot at 1024-153=871.
		mPosUpdateRect.x = Screen.width - mPosUpdateRect.width*((GlobalAccess.JSLeft)?2:1);
		mPosUpdateRect.y = Screen.height - mPosUpdateRect.height;
		
		KSGUI.GetButton(mJump).SetRect(mPosUpdateRect, null);
		
		mPosUpdateRect.x = Screen.width - mPosUpdateRect.width*((GlobalAccess.JSLeft)?1:2);
		// JSHorizontal lifts shoot by one button height, leaving jump on the bottom row.
		mPosUpdateRect.y = Screen.height - mPosUpdateRect.height*((GlobalAccess.JSHorizontal)?2:1);
		
		KSGUI.GetButton(mShoot).SetRect(mPosUpdateRect, null);
	}
}
