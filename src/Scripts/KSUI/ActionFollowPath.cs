/*
 * Moves the object along a looping list of waypoint transforms, speeding up toward a capped
 * velocity. Each update steps toward the current target and checks the squared distance to it.
 * Once that distance stops shrinking or reaches zero, the next waypoint becomes the target,
 * wrapping back to the first, and the direction is recomputed.
 */
using UnityEngine;

public class ActionFollowPath : NeoAction {
	public UnityEngine.Transform[] mPath;
	private Transform mTrans;
	private int mCurrentTarget;
	private Vector3 mMoveDir;
	private float mCurrentVelocity;
	public float mMaxVelocity = 5.0F;
	public float mAcceleration = 10.0F;
	private float mPrevDistance;
	
	private void Awake() {
		mTrans = transform;
		mCurrentTarget = 0;
		CalculateNewMovement();
	}
	
	public override bool UpdateAction() {
		if(mPath.Length == 0) {
			return true;
		}
		if(mCurrentVelocity < mMaxVelocity) {
			mCurrentVelocity = Mathf.Min(mMaxVelocity, mCurrentVelocity + mAcceleration * Time.deltaTime);
		}
		mTrans.position += mMoveDir * mCurrentVelocity * Time.deltaTime;
		
		float distance = (mTrans.position - mPath[mCurrentTarget].position).sqrMagnitude;
		// A growing distance means the last step overshot the waypoint.
		if(distance > mPrevDistance || distance == 0) {
			++mCurrentTarget;
			mCurrentTarget %= mPath.Length;
			CalculateNewMovement();
		} else {
			mPrevDistance = distance;
		}
		return true;
	}
	
	private int mXDir;
	private void CalculateNewMovement() {
		mMoveDir = (mPath[mCurrentTarget].position - mTrans.position);
		mPrevDistance = Mathf.Max(0.2F, mMoveDir.sqrMagnitude);
		// Speed resets only when the horizontal direction flips, so a turn keeping the same x sign
		// keeps momentum.
		if(((mMoveDir.x > 0) ? 1 : -1) != mXDir) {
			mCurrentVelocity = 0;
		}
		mXDir = mMoveDir.x > 0 ? 1 : -1;
		mMoveDir.Normalize();
	}
}
