/*
 * Moves a platform along a polyline of waypoints captured in Awake, in FixedUpdate. It goes
 * forward over mTravelUpTime and back over mTravelDownTime. HandleCollision runs first each step:
 * a stored collision counts as a rider and accumulates the start delay. UpdatePosition then picks
 * the direction from mActivated, the delays and progress, and places the platform on the right
 * segment. A rider is moved by the same world delta.
 */
using UnityEngine;

public class ActivatedWaypointMover : ActivatedPiece {
	public Transform[] mPathPoints;
	public float mTravelUpTime = 3;
	public float mTravelDownTime = 1f;
	public float mStartDelay = 0;
	public float mEndDelay = 0;
	public bool mImmediateReturn = false;

	private Transform mTrans;
	private Vector3[] mPoints;
	private float[] mLengths;
	private float[] mBreakPoints;
	private float mTotalPathLength;
	private float mTravelTime;
	private bool mForward;
	private bool mPlayerOn;
	private float mEndDelayTimer;
	private float mStartDelayTimer;
	private Vector3 mPrevPos;
	private Collision mCol;

	private void Awake() {
		mTrans = transform;
		mPrevPos = mTrans.position;
		mPoints = new Vector3[mPathPoints.Length];
		mLengths = new float[mPoints.Length];
		mBreakPoints = new float[mPoints.Length];
		for(int i = 0; i < mPoints.Length; ++i) {
			mPoints[i] = mPathPoints[i].position;
		}
		for(int i =1; i < mPoints.Length; ++i) {
			if(i == 0)
				mLengths[i] = 0;
			else
				mLengths[i] = (mPoints[i] - mPoints[i-1]).magnitude;
		}
		mTotalPathLength = 0;

		for(int i = 0; i < mPoints.Length; ++i) {
			mTotalPathLength += mLengths[i];
		}
		
		// Each breakpoint is the cumulative path fraction reached at that waypoint. For example,
		// segment lengths 3 and 1 give breakpoints 0, 0.75 and 1.
		for(int i = 0; i < mBreakPoints.Length; ++i) {
			mBreakPoints[i] = 0;
			for(int j = 1; j <= i; ++j) {
				mBreakPoints[i] += (mPoints[j] - mPoints[j-1]).magnitude;
			}
			mBreakPoints[i] /= mTotalPathLength;
		}
		mTravelTime = 0;
	}
	
	private void FixedUpdate() {
		HandleCollision();
		UpdatePosition();
		
		if(mPlayerOn)
			Player.mLocalTransform.position += mTrans.position - mPrevPos;
		
		mPrevPos = mTrans.position;

	}
	
	private void UpdatePosition() {
		// Clearing projectiles sends the platform back to its start state.
		if(LevelRestorer.ClearProjectiles) {
			mForward = false;
			mTravelTime = 0;
		}
		mTravelTime += mForward ? Time.fixedDeltaTime : - Time.fixedDeltaTime;
		// part is progress along the whole path. Forward travel counts up from 0 to mTravelUpTime,
		// and return travel counts down from mTravelDownTime. For example, 1.5 s into a 3 s climb
		// gives 0.5.
		float part = Mathf.Clamp( mTravelTime, 0, mForward ? mTravelUpTime : mTravelDownTime) / (mForward ? mTravelUpTime : mTravelDownTime);
		
		// Departure from the start needs activation plus a rider standing for mStartDelay seconds.
		// A delay of 0 still needs one rider step.
		if(part <= 0 && mActivated && mStartDelayTimer >= mStartDelay) {
			mForward = true;
			mTravelTime = 0;
		}
		else if(part >= 1 && !mActivated) {
			if(mEndDelayTimer > 0) {
				mEndDelayTimer -= Time.fixedDeltaTime;
			}
			else {
				mForward = false;
				mTravelTime = mTravelDownTime;
			}
		}
		else
			mEndDelayTimer = mEndDelay;
		
		
		// Finds the segment containing part. For example, 0.8 with breakpoints 0, 0.75 and 1 gives
		// segment 2 and a local 0.2. The Max keeps part 0 on the first segment.
		int breakpoint = 0;

		while(part > mBreakPoints[breakpoint]) {
			++breakpoint;
		}
		breakpoint = Mathf.Max(breakpoint, 1);

		part -= mBreakPoints[breakpoint-1];
		part /= (mBreakPoints[breakpoint] - mBreakPoints[breakpoint-1]);
		mTrans.position = Vector3.Lerp(mPoints[breakpoint - 1], mPoints[breakpoint], part);
		
		if(part >= 1 && !mDone)
			SetDone(true);
	}
	
	private void HandleCollision() {
		if(LevelRestorer.ClearProjectiles) {
			mCol = null;
			mPlayerOn = false;
			return;
		}

		mPlayerOn = false;
		if(mCol != null) {
			mPlayerOn = true;
			mEndDelayTimer = mEndDelay;
			mStartDelayTimer += Time.fixedDeltaTime;
		}
		else
			mStartDelayTimer = 0;
		mCol = null;
	}
	
	public override void Activate () {
		base.Activate();
		mBDone = false;
	}

	public override void Deactivate () {
		base.Deactivate();
		if(mImmediateReturn)
			mForward = false;
	}

	public override void Restore () {
		base.Restore();
		mTrans.position = mPoints[0];
		mTravelTime = 0;
		mEndDelayTimer = 0;
		mCol = null;
		mPlayerOn = false;
		mStartDelayTimer = 0;
		mForward = false;
	}
}
