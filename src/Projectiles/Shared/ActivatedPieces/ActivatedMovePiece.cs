/*
 * Moves an activated object from its start to start plus mGoalOffset, holds it there, then returns
 * it and switches itself off; mTime, advanced by mSpeed per second, picks the phase each frame.
 */
using UnityEngine;

public class ActivatedMovePiece : ActivatedPiece {
	public Vector3 mGoalOffset = Vector3.zero;
	public float mSpeed = 1;
	public float mResetSpeed = 3;
	
	private Vector3 mStart;
	private Vector3 mGoal;
	private float mTime;
	private float mResetTime;
	private Transform mTransform;
	
	private void Start() {
		mTransform = transform;
		mStart = mTransform.position;
		mGoal = mStart + mGoalOffset;
	}
	
	private void Update () {
		if(!mActivated)
			return;

		if(LevelRestorer.ClearProjectiles) {
			mActivated = false;
			mTime = 0;
			mTransform.position = mStart;
			return;
		}
		
		// Taken before the increment so the shake fires only on the frame mTime crosses 1.
		bool startMoving = mTime < 1;
		mTime += Time.deltaTime * mSpeed;
		if(mTime >= 1 && startMoving)
			SmoothFollow2D.Shake(1.5f, true);
		
		// With mSpeed 1 the hold lasts four seconds, and the return lerp takes 1/mResetSpeed
		// seconds, a third of a second at the default 3.
		if(mTime >= 5) {
			if(mResetTime < 1) {
				mResetTime += Time.deltaTime * mResetSpeed;
				mTransform.position = Vector3.Lerp(mGoal, mStart, mResetTime);
			}
			else {
				mActivated = false;
				mTime = 0;
				mTransform.position = mStart;
			}
		}
		else if(mTime >= 1) {
			mTransform.position = mGoal;
			mResetTime = 0;
		}
		else
			mTransform.position = Vector3.Lerp(mStart, mGoal, mTime);
	}

}
