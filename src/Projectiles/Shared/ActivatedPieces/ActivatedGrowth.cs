/*
 * Runs a one-shot grow, hold and shrink cycle on this object's world position and local scale.
 * Activate starts the grow phase (state 1), which lerps toward the target over 1/mGrowthSpeed
 * seconds. The hold phase (state 0) waits mResetTime seconds. The shrink phase (-1) lerps back and
 * clears mActivated. Deactivate skips straight to shrinking.
 */
using UnityEngine;

public class ActivatedGrowth : ActivatedPiece {
	public Vector3 mTargetOffset = Vector3.zero;
	public Vector3 mTargetScale;
	public float mGrowthSpeed = 1;
	public float mResetTime = 1;
	private Vector3 mStartPos;
	private Vector3 mStartScale;
	private Transform mTransform;
	private float mTimer;
	private int mGrowthState;
	
	private void Start() {
		mTransform = transform;
		mStartPos = mTransform.position;
		// Turns the offset into an absolute world target. For example, a start of (0,2,0) and an
		// offset of (0,1,0) give (0,3,0).
		mTargetOffset += mStartPos;
		mStartScale = mTransform.localScale;
	}
	
	private void Update () {
		if(!mActivated)
			return;
		if(mGrowthState == 1) {
			mTimer += Time.deltaTime * mGrowthSpeed;
			mTransform.position = Vector3.Lerp(mStartPos, mTargetOffset, mTimer);
			mTransform.localScale = Vector3.Lerp(mStartScale, mTargetScale, mTimer);
			if(mTimer >= 1) {
				mGrowthState = 0;
				mTimer = 0;
			}
		}
		else if(mGrowthState == 0) {
			mTimer += Time.deltaTime;
			if(mTimer >= mResetTime) {
				mGrowthState = -1;
				mTimer = 0;
			}
		}
		else {
			mTimer += Time.deltaTime * mGrowthSpeed;
			mTransform.position = Vector3.Lerp(mTargetOffset, mStartPos, mTimer);
			mTransform.localScale = Vector3.Lerp(mTargetScale, mStartScale, mTimer);
			if(mTimer >= 1) {
				mGrowthState = 0;
				mTimer = 0;
				mActivated = false;
			}
		}
	}
	
	public override void Activate () {
		if(mActivated)
			return;
		base.Activate ();
		mActivated = true;
		mGrowthState = 1;
		mTimer = 0;
	}
	
	public override void Deactivate () {
		bool active = mActivated;
		base.Deactivate ();
		mActivated = active; // the shrink back runs while active and ends it
		// The shrink always lerps from the full target with the timer at 0. Deactivating
		// mid-growth therefore first puts the object at full target size and position.
		mGrowthState = -1;
		mTimer = 0;
		
	}
}
