/*
 * Aims a turret and fires ZMortar projectiles at the player's last ground position on a fixed
 * interval. It only acts while the player is alive and within mXRange on the x axis. Outside that
 * range the countdown pauses. While the player is on the ground, it turns at a capped speed toward
 * a point 20 units above the player.
 */
using UnityEngine;

public class ZTurret : MonoBehaviour {

	public Transform mNuzzle;

	public GameObject mProjectilePrefab;
	public GameObject mMuzzleFlashPrefab;

	public bool mFollowPlayer = true;
	public float mXRange = 4.5f;
	public float mMaxRotationSpeed = 90.0f;
	
	public float mShootTimer = 0.0f;
	public float mShootSpeed = 3.0f;
	Transform mTrans;

	void Start() {
		mTrans = transform;
		// The seed, taken modulo the interval, staggers the first shot between turrets. For
		// example, seed 7 with a 3-second interval waits 1 second.
		mShootTimer = GlobalAccess.GetSeedInt() % mShootSpeed;
		// A negative seed gives a negative remainder; Abs turns -1 into 1, and Min keeps the wait
		// no longer than one interval.
		mShootTimer = Mathf.Min(Mathf.Abs(Mathf.Abs(mShootTimer)), mShootSpeed);
	}
	
	void Update () {
		
		if (Player.Dead) {
			return;
		}
		if ( Mathf.Abs( Player.Position.x - mTrans.position.x ) > mXRange ) {
			return;
		}
		
		if (mFollowPlayer) {
			FollowPlayer();
		}

		ShootUpdate();
	}

	void FollowPlayer() {
	
		if (Player.Dead) {
			return;
		}
		if (Player.IsOnGround) {
			mTrans.rotation = Quaternion.RotateTowards(
				mTrans.rotation, 
				Quaternion.LookRotation( Player.Position + Vector3.up * 20.0f - mTrans.position ),
				mMaxRotationSpeed * Time.deltaTime);
		}
	}

	void ShootUpdate() {
		mShootTimer -= Time.deltaTime;
		// When the timer runs out, the projectile spawns at the nozzle facing its forward and is
		// aimed at Player.LastGround. The timer then resets to the full interval.
		if (mShootTimer <= 0.0f) {
			// Shoot!

			((GameObject)Instantiate( mProjectilePrefab, 
				mNuzzle.position, Quaternion.LookRotation( mNuzzle.forward ) ) ).GetComponent<ZMortar>().Initiate( Player.LastGround );
			
			if ( mMuzzleFlashPrefab != null ) {
				Instantiate( mMuzzleFlashPrefab, mNuzzle.position, mNuzzle.rotation );
			}
			
			mShootTimer = mShootSpeed;
		}
	}

}
