/*
 * Cycles through mTargets: it waits mTimeBetween seconds, then moves and rotates from its current
 * pose to the next target over mTransitionTime seconds, wrapping back to the first target.
 */
using UnityEngine;

public class TransformLerp : MonoBehaviour 
{
	public Transform[] mTargets;
	public float mTransitionTime = 0.5f;
	public float mTimeBetween = 2f;
	
	Transform mTrans;
	Vector3 mStartPos;
	Vector3 mTargetPos;
	Quaternion mStartRot;
	Quaternion mTargetRot;
	
	int mCurrentIndex;
	float mTimer;
	bool mTransition;
	
	// Use this for initialization
	void Awake () 
	{
		mTrans = transform;
		mTimer = 0;
		mTransition = false;
		
		
		// Converts the duration into a rate; 0.5 seconds becomes 2 per second, and a zero duration
		// gives an infinite rate, so each move snaps in one frame.
		mTransitionTime = 1 / mTransitionTime;
		// Starts at -1 so the first NextTarget selects index 0.
		mCurrentIndex = -1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (mTransition)
		{
			mTimer += Time.deltaTime * mTransitionTime;	
			mTrans.position = Vector3.Lerp(mStartPos, mTargetPos, mTimer);
			mTrans.rotation = Quaternion.Slerp(mStartRot, mTargetRot, mTimer);
			
			// Lerp and Slerp clamp the value at 1, so the last frame lands exactly on the target.
			if (mTimer >= 1)
			{
				mTimer = 0;
				mTransition = false;
			}
		}
		else 
		{
			mTimer += Time.deltaTime;
			if (mTimer >= mTimeBetween)
			{
				mTimer = 0;
				mTransition = true;
				NextTarget();
			}
		}
	}
	
	void NextTarget()
	{
		mCurrentIndex++;
		mCurrentIndex %= mTargets.Length;
		
		// Each move starts from the object's current pose, not from the previous target.
		mStartPos = mTrans.position;
		mStartRot = mTrans.rotation;
		mTargetPos = mTargets[mCurrentIndex].position;
		mTargetRot = mTargets[mCurrentIndex].rotation;
	}
}
