/*
 * Sensor that tests a sphere offset from this object against the chosen layers, and stores the hit
 * for the editor gizmo.
 */
using UnityEngine;

public class SensorSphere : Sensor
{
	public LayerMask mLayers;
	private Transform mTrans = null;
	private int mLayerMask = 0;
	private bool mPreviousCheck = false;
	public float mForwardOffset = 1.0f;
	public float mUpOffset = -1.0f;
	public float mRadius = 0.5f;
	public bool mReturnOnCheck = true;
	
	void Awake ()
	{
		mTrans = transform;
		mLayerMask = mLayers.value;
	}
	
	public override bool Check ()
	{
		// The centre moves mForwardOffset along negative local right and mUpOffset along up; with
		// the defaults 1 and -1, it sits one unit left and one unit down.
		mPreviousCheck = Physics.CheckSphere(mTrans.position - mTrans.right * mForwardOffset + mTrans.up * mUpOffset, mRadius, mLayerMask);
		
		if (mPreviousCheck)
		{
			// With mReturnOnCheck false the result is inverted, so the sensor fires when nothing
			// is found.
			return mReturnOnCheck;
		}
		return !mReturnOnCheck;
	}
	
	void OnDrawGizmosSelected ()
	{
		if (mPreviousCheck)
		{
			Gizmos.color = Color.blue;
		}
		else
		{
			Gizmos.color = Color.green;
		}
		
		Gizmos.DrawWireSphere(transform.position - transform.right * mForwardOffset + transform.up * mUpOffset, mRadius);
	}
}
