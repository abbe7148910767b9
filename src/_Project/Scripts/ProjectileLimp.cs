/*
 * Sends out a limp body made of child rigidbodies. Activate caches the bodies and their starting
 * local poses once, then on every activation restores those poses, clears velocities and kicks the
 * bodies with torque and force. Update records each body's velocity so collisions can bounce it.
 */
using UnityEngine;

public class ProjectileLimp : BProjectile {

	private Rigidbody[] mBodies;
	private Vector3[] mPrevVel;
	private Vector3[] mLocalStartPos;
	private Quaternion[] mLocalStartRot;
	
	public float mStartForce = 250f;
	public float mBounciness = 0.9f;
	
	protected override void Update() {
		base.Update();

		for( int i = 0; i < mPrevVel.Length; i++ ) {
			// These stored velocities are the pre-impact ones; by OnCollisionEnter physics has
			// already changed the current velocity.
			mPrevVel[ i ] = mBodies[ i ].velocity;
		}
	}
	
	private void OnCollisionEnter( Collision collision ) {
		// When HandleCollision returns true, the bounce is skipped.
		if( HandleCollision( collision.collider ) ) {
			return;
		}
		
		for( int i = 0; i < mBodies.Length; i++ ) {
			if( mBodies[ i ] != null ) {
				// All bodies reflect off the first contact's normal; mBounciness 0.9 keeps 90% of
				// the speed.
				mBodies[ i ].velocity =
						Vector3.Reflect( mPrevVel[ i ] * mBounciness, collision.contacts[ 0 ].normal );
			}
		}
	}

	public override void Activate( Vector3 pos, Quaternion rot ) {
		base.Activate( pos, rot );

		// The caches fill only on the first activation, so bodies added later are not included.
		if( mBodies == null ) {
			mBodies = mTransform.GetComponentsInChildren<Rigidbody>();
		}
		if( mPrevVel == null ) {
			mPrevVel = new Vector3[ mBodies.Length ];
		}
		if( mLocalStartPos == null ) {
			mLocalStartPos = new Vector3[ mBodies.Length ];
			for( int i = 0; i < mLocalStartPos.Length; i++ ) {
				mLocalStartPos[ i ] = mBodies[ i ].transform.localPosition;
			}
		}
		if( mLocalStartRot == null ) {
			mLocalStartRot = new Quaternion[ mBodies.Length ];
			for( int i = 0; i < mLocalStartRot.Length; i++ ) {
				mLocalStartRot[ i ] = mBodies[ i ].transform.localRotation;
			}
		}

		for( int i = 0; i < mBodies.Length; i++ ) {
			if( i == 0 ) {
				mBodies[ i ].constraints = RigidbodyConstraints.FreezePositionZ;
			}
			mBodies[ i ].velocity = Vector3.zero;
			// The root body's transform is skipped, so only child poses are restored.
			if( mBodies[ i ].transform != mTransform ) {
				mBodies[ i ].transform.localPosition = mLocalStartPos[ i ];
				mBodies[ i ].transform.localRotation = mLocalStartRot[ i ];
			}
			mBodies[ i ].angularVelocity = Vector3.zero;

			// The integer overload of Range gives torque between 250 and 499.
			mBodies[ i ].AddTorque( mTransform.right * (float)Random.Range( 250, 500 ) );
			mBodies[ i ].AddForce( mTransform.forward * mStartForce );
		}
		
		for( int i = 0; i < mPrevVel.Length; i++ ) {
			mPrevVel[ i ] = mBodies[ i ].velocity;
		}
	}
}
