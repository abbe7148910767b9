/*
 * Moves the object along the mPath waypoints at mSpeed units per second on each physics step,
 * going back to the first point after the last one.
 */
using UnityEngine;

public class MoverImproved : MonoBehaviour {

	public float mSpeed = 5;
	public Transform[] mPath;
	
	int mCurPathTarget;
	float mPrevDist = float.MaxValue;
	Transform mTrans;
	
	private void Awake()
	{
		mTrans = transform;
	}
	
	private void FixedUpdate()
	{
		if (mPath.Length == 0) return;
		
		mTrans.position = Vector3.MoveTowards(mTrans.position,
		mPath[mCurPathTarget].position,
		mSpeed * Time.fixedDeltaTime);
		
		var distance = (mTrans.position - mPath[mCurPathTarget].position).magnitude;
		
		// The waypoint counts as reached once the distance stops shrinking. MoveTowards stops
		// exactly on the target, so this happens on the step after arrival, when the distance
		// stays at 0.
		if (distance >= mPrevDist)
		{
			mTrans.position = mPath[mCurPathTarget].position;
			mCurPathTarget++;
			mCurPathTarget %= mPath.Length;
			mPrevDist = (mTrans.position - mPath[mCurPathTarget].position).magnitude;	
		}
		else
		{
			mPrevDist = distance;
		}
	}
}
