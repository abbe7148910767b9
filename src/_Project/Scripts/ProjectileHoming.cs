/*
 * Homing projectile. Activate resets the speed and picks a target, then Update turns toward the
 * target at a capped rate and moves forward with the same clamped acceleration as
 * ProjectileForward.
 */
using UnityEngine;

public class ProjectileHoming : BProjectile {

	public Transform mTarget;
	
	public bool mDestroyWithoutTarget;
	
	public float mSpeed = 15f;
	public float mRotationSpeed = 90f;
	public float mAcceleration = 5f;
	public float mMaxSpeed = 25f;
	public float mMinRight = -0.5f;
	public float mMaxRight = 0.5f;
	public float mMinUp = -0.5f;
	public float mMaxUp = 1f;
	public bool mZUnlock = false;

	private float mCurSpeed;
	
	private void FindTarget() {
		if( !StateManager.GameOn ) {
			return;
		}
		// Enemy shots always aim at the local player. Player shots ask EnemyTracker for an enemy
		// near their position, with 12 as the range argument.
		if( mEnemyProjectile ) {
			mTarget = Player.mLocalTransform;
		} else {
			Transform newTarget = EnemyTracker.GetEnemy( mTransform.position, 12f, true );
			if( newTarget == null ) {
				// With no enemy found, the projectile is either deactivated through mDeact or
				// flies on without a target.
				if( mDestroyWithoutTarget ) {
					mDeact.SetState( false );
				} else {
					mTarget = null;
				}
			} else {
				mTarget = newTarget;
			}
		}
	}
	
	protected override void Update () {
		base.Update();
		
		if( mTarget != null ) {
			if( Time.deltaTime != 0f && mRotationSpeed != 0 ) {
				// The turn is limited to mRotationSpeed degrees per second, with Vector3.back as
				// the up vector.
				mTransform.rotation = Quaternion.RotateTowards( mTransform.rotation, Quaternion.LookRotation( mTarget.position - mTransform.position, Vector3.back ), mRotationSpeed * Time.deltaTime );
			}
		}
		if( mAcceleration != 0 ) {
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
		if( !mZUnlock ) {
			// Subtracting the z component sets z to 0, keeping the shot on the play plane; for
			// example z 2 becomes 0.
			mTransform.position -= Vector3.forward * mTransform.position.z;
		}
	}
	
	public override void Activate( Vector3 pos, Quaternion rot ) {
		base.Activate( pos, rot );
		
		mCurSpeed = mSpeed;
		FindTarget();
	}
}
