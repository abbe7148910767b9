/*
 * Moves local scale toward mTargetScale at mChangeSpeed units per second while activated, and back
 * toward the starting scale while not. Each direction stops with SetDone once the scale is
 * reached, and Activate or Deactivate clears done to start it again. An optional local position
 * offset is dragged along in proportion to how far the scale has travelled. Restore snaps both
 * values back.
 */
using UnityEngine;

public class ActivatedSize : ActivatedPiece {
	public Vector3 mTargetScale = Vector3.one;
	public Vector3 mPositionOffset = Vector3.zero;
	public float mChangeSpeed = 5f;
	private Transform mTransform;
	private Vector3 mStart;
	private Vector3 mTarget;
	private Vector3 mStartPos;
	private Vector3 mTargetPos;
	private float mTotChange;
	private bool mPosChange;

	private void Start() {
		mTransform = transform;
		mStart = transform.localScale;
		mTarget = mTargetScale;
		// mTotChange is the full scale distance, used to turn the current scale into a 0–1
		// fraction for the position lerp. For example, a start of (1,1,1) and a target of (3,1,1)
		// give 2. A scale of (2,1,1) then gives 0.5, placing the object halfway to mTargetPos.
		mTotChange = (mTarget - mStart).magnitude;
		mPosChange = mPositionOffset != Vector3.zero;
		if(mPosChange) {
			mStartPos = mTransform.localPosition;
			mTargetPos = mTransform.localPosition + mPositionOffset;
		}
	}

	private void Update() {
		//don't bother, it's done
		if(mDone)
			return;
		//move active scale toward the target;
		if(mActivated) {
			mTransform.localScale = Vector3.MoveTowards(mTransform.localScale, mTarget, mChangeSpeed * Time.deltaTime);
			if(mPosChange)
				mTransform.localPosition = Vector3.Lerp(mStartPos, mTargetPos, (mTransform.localScale - mStart).magnitude / mTotChange);
			
			//we are done if we are there;
			if(mTransform.localScale == mTarget) {
				SetDone(true);
			}
		}
		else {
			mTransform.localScale = Vector3.MoveTowards(mTransform.localScale, mStart, mChangeSpeed * Time.deltaTime);
			if(mPosChange)
				mTransform.localPosition = Vector3.Lerp(mStartPos, mTargetPos, (mTransform.localScale - mStart).magnitude / mTotChange);
			//we are done if we are there;
			if(mTransform.localScale == mStart)
				SetDone(true);
		}
	}


	public override void Activate () {
		base.Activate();
		SetDone(false);
	}
	
	public override void Deactivate () {
		base.Deactivate();
		SetDone(false);

	}
	
	public override void Restore () {
		base.Restore();
		mTransform.localScale = mStart;
		if(mPosChange)
			mTransform.localPosition = mStartPos;
		
	}
}
