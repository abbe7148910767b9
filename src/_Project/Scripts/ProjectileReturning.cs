/*
 * Boomerang-style projectile that flies out, stops at a turn point, then heads back to its shooter
 * plus the offset it had at launch. It ends early when it gets back.
 */
using UnityEngine;

public class ProjectileReturning : BProjectile {

	public float mSpeed = 15f;
	
	private float mTurnPoint = 0.4f;
	private Vector3 mReturnOffset;
	
	private Transform mOwner;
	
	private float mNormalTime;
	
	protected override void Update() {
		base.Update();
		
		// Goes from 0 to 1 as the base lifetime timer counts down.
		mNormalTime = 1f - mLifeTimer / mLifeTime;
		
		if( mNormalTime >= mTurnPoint && mOwner != null ) {
			mTransform.rotation = Quaternion.LookRotation( mOwner.position + mReturnOffset - mTransform.position, Vector3.up );
			// 0.25 is the squared distance, so the shot ends within 0.5 units of the return point.
			if( Vector3.SqrMagnitude( mOwner.position + mReturnOffset - mTransform.position ) < 0.25f ) {
				mLifeTimer = 0f;
			}
		}
		
		// The speed factor is 0.8 at launch, 0 at the turn point of 0.4 and back to 1 from 0.9 on.
		mTransform.position += mTransform.forward * mSpeed * Time.deltaTime * Mathf.Min( 1f, Mathf.Abs( mNormalTime - mTurnPoint ) * 2 );
	}
	
	public override void Activate( Vector3 pos, Quaternion rot ) {
		base.Activate( pos, rot );
		
		// The owner and offset are captured only once, on the first activation that has a shooter.
		if( mOwner == null && mShooter != null ) {
			mOwner = mShooter.transform;
			mReturnOffset = mTransform.position - mOwner.position;
		}
	}
}
