/*
 * Ping-pongs the local scale between the starting scale and the starting scale plus
 * mLocalScaleOffset, taking 1/mScaleSpeed seconds for each direction.
 */
using UnityEngine;

public class Scaler : MonoBehaviour {
	
	Transform mTrans;
	Vector3 mStartScale;
	
	public Vector3 mLocalScaleOffset = Vector3.right;
	public float mScaleSpeed = 1;
	
	float mTimer;
	
	void Awake () 
	{
		mTrans = transform;
		mStartScale = mTrans.localScale;
		// Turns the offset into an absolute target; for example, a start scale of (1,1,1) becomes
		// a target of (2,1,1).
		mLocalScaleOffset += mStartScale;
		mTimer = 0;
	}
	
	void Update () 
	{
		mTimer += Time.deltaTime * mScaleSpeed;
		// At either end, the value is clamped and the sign of the speed is flipped.
		if (mTimer > 1)
		{
			mTimer = 1;
			mScaleSpeed = -Mathf.Abs(mScaleSpeed);
		}
		else if (mTimer < 0)
		{
			mTimer = 0;
			mScaleSpeed = Mathf.Abs(mScaleSpeed);	
		}
		
		mTrans.localScale = Vector3.Lerp(mStartScale, mLocalScaleOffset, mTimer);
	}
}
