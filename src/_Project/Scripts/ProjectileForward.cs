/*
 * Flies straight along its facing, starting at mSpeed on each Activate and changing speed by
 * mAcceleration within ±mMaxSpeed. It stops moving once solidified.
 */
using UnityEngine;

public class ProjectileForward : BProjectile {

	public float mSpeed = 15f;
	public float mAcceleration;
	public float mMaxSpeed;

	private float mCurSpeed; 

	protected override void Update () {
		base.Update();
		
		if( mSolidified ) {
			return;
		}
		
		if( !Mathf.Approximately( mAcceleration, 0f ) && mAcceleration != 0 ) {
			// When outside the limit, the speed snaps to it that frame instead of accelerating.
			// Because mMaxSpeed defaults to 0, any nonzero acceleration needs mMaxSpeed set.
			if( mCurSpeed > mMaxSpeed ) {
				mCurSpeed = mMaxSpeed;
			}
			else if( mCurSpeed < -mMaxSpeed ) {
				mCurSpeed = -mMaxSpeed;
			}
			else {
				mCurSpeed += mAcceleration * Time.deltaTime;
			}
		}
		
		mTransform.position += mTransform.forward * mCurSpeed * Time.deltaTime;
	}
	
	public override void Activate( Vector3 pos, Quaternion rot ) {
		base.Activate( pos, rot );
		
		mCurSpeed = mSpeed;
	}
}
