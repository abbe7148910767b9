/*
 * Spins the object about mRotationAxis at mRotationSpeed degrees per second.
 */
using UnityEngine;

public class Rotater : MonoBehaviour {
	
	public Vector3 mRotationAxis = Vector3.back;
	public float mRotationSpeed;
	
	public float mMaxRandomRotation;
	public float mMinRandomRotation = 45f;
	
	Transform mTrans;
	
	// Use this for initialization
	void Awake () 
	{
		mTrans = transform;
		if (mRotationSpeed == 0 && mMaxRandomRotation != 0)
		{
			int i = 0;
			// When no speed is set, it picks a seed-based speed in [0, max), retrying while the
			// result is zero, falls back to 45 after eleven tries, and then raises the speed to
			// the minimum; for example, max 90 and seed 200 give 20, which is raised to 45.
			while (mRotationSpeed == 0)
			{
				mRotationSpeed = Mathf.Repeat(GlobalAccess.GetSeedInt(), mMaxRandomRotation);
				i++;
				if (i > 10)
				{
					mRotationSpeed = 45;
					break;
				}
			}
			if (mRotationSpeed < mMinRandomRotation)
				mRotationSpeed = mMinRandomRotation;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		mTrans.Rotate(mRotationAxis * Time.deltaTime * mRotationSpeed);
	}
}
