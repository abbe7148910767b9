/*
 * Flies a projectile from its spawn point toward a target along a straight line, raised by a
 * height curve, then triggers an explosion and destroys itself. Initiate must run before the first
 * Update, because it caches the transform and start position and turns the flight time into a
 * rate. All mortars share one static explosion object.
 */
using UnityEngine;

public class ZMortar : MonoBehaviour {

	public float mFlightTime = 2.0f;
	public float mMaxHeight = 5.0f;
	public AnimationCurve mCurve;

	public float mExplosionRadius = 1f;
	public GameObject mExplosionEffect;

	float mMoveTimer;

	Vector3 mStartPos;
	Vector3 mTarget;
	Transform mTrans;

	Vector3 mPrev;

	static HitExplosion mExplosion;
	
	public void Initiate( Vector3 target ) {

		// The shared explosion is built once, so the radius, effect and damage of the first mortar
		// to initiate apply to every later mortar.
		if (mExplosion == null) {
			mExplosion = new GameObject().AddComponent<HitExplosion>();
			mExplosion.mRadius = mExplosionRadius;
			mExplosion.mHitEffects = new GameObject[]{mExplosionEffect};
			mExplosion.mRealDamage = EnemyManager.TurretDamage;
		}
		mExplosion.mDone = false;

		// The flight time is turned into progress per second: 2 seconds gives 0.5, so mMoveTimer
		// reaches 1 after 2 seconds.
		mFlightTime = 1.0f / mFlightTime;
		mTrans = transform;
		mStartPos = mTrans.position;
		mTarget = target;

	}

	void Update() {

		if (LevelRestorer.ClearProjectiles) {			
			Destroy(gameObject);
			return;
		}

		mMoveTimer += Time.deltaTime * mFlightTime;

		if (mMoveTimer >= 1.0f) {
			// Explosion!
			mExplosion.Hit( mTrans.position, null, null );
			Destroy(gameObject);
		} else {
			mPrev = mTrans.position;
			// The curve value at the same progress, times mMaxHeight, lifts the point above the
			// straight path.
			mTrans.position = Vector3.Lerp( mStartPos, mTarget, mMoveTimer )  
				+ Vector3.up  * mCurve.Evaluate(mMoveTimer) * mMaxHeight;

			mTrans.rotation = Quaternion.LookRotation(mTrans.position-mPrev);
		}
	}

}
