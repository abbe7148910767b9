/*
 * Spins the object about mRotationAxis each frame while activated, at a speed chosen once in
 * Awake.
 */
using UnityEngine;

public class ActivatedConstantRotater : ActivatedPiece
{
	public Vector3 mRotationAxis = Vector3.back;

	private Transform mTrans;

	public float mRotationSpeed;
	public float mMaxRandomRotation = 45.0f;
	public float mMinRandomRotation = 45.0f;

	void Awake()
	{
		mTrans = transform;

		if(mRotationSpeed == 0.0f && mMaxRandomRotation != 0.0f)
		{
			int tries = 0;

			while(mRotationSpeed == 0.0f)
			{
				// Repeat wraps the seed into [0, max); a zero is redrawn, and after eleven draws
				// the speed falls back to 45.
				mRotationSpeed = Mathf.Repeat(GlobalAccess.GetSeedInt(), mMaxRandomRotation);
				
				tries++;

				if(tries > 10)
				{
					mRotationSpeed = 45.0f;
					break;
				}
			}

			// This raises any low draw to the minimum.
			if(mRotationSpeed < mMinRandomRotation)
			{
				mRotationSpeed = mMinRandomRotation;
			}
		}
	}

	void Update()
	{
		if(mActivated)
		{
			mTrans.Rotate(mRotationAxis * Time.deltaTime * mRotationSpeed);
		}
	}
}
