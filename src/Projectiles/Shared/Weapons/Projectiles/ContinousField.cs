/*
 * A projectile that stays on the firing muzzle as a field. Initiate aligns and parents it to the
 * muzzle, Activate resets its effects and lifetime, and HandleCollision reports hits on the
 * opposing side.
 */
using UnityEngine;

public class ContinousField : BProjectile
{
	public Transform mParent;

	protected override void Awake ()
	{
		base.Awake ();
		if(mParent != null)
			Initiate();
	}

	public override bool Initiate (Transform muzzle)
	{
		mParent = muzzle;
		Initiate();
		return false;
	}

	private void Initiate() {
		// Detached first so rotation and position are set in world space, then reparented so it
		// follows the muzzle.
		mTransform.parent = null;
		mTransform.rotation = Quaternion.LookRotation(mParent.forward, -Vector3.forward);
		// Half the z scale ahead centres the field in front of the muzzle: a z scale of 4 puts its
		// centre 2 units out.
		mTransform.position = mParent.position + mParent.forward * mTransform.localScale.z / 2;
		mTransform.parent = mParent;
	}
	
	public override void Activate (Vector3 pos, Quaternion rot)
	{
		mDeact.SetState(true);
		if(!mInitiated) {
			mHitEffect.Initiate();
			mInitiated = true;
		}	
		mHitEffect.Reset();
		mLifeTimer = mLifeTime;
		
		if(mCollider != null && mShooter != null && mShooter.gameObject.active)
			Physics.IgnoreCollision(mCollider, mShooter);
		if(mTrail != null) {
			mTrailTime = mTrail.time;
			mTrail.time = 0f;
		}
		
		//fetch the children emmitters and activate them
		if(mEmitters == null)
			mEmitters = transform.GetComponentsInChildren<ParticleEmitter>();
		// Emitters are looked up once and cached; each activation restarts emission and clears old
		// particles.
		for(int i = 0; i < mEmitters.Length; ++i) {
			mEmitters[i].emit = true;
			mEmitters[i].ClearParticles();
		}
	}

	protected override bool HandleCollision (Collider other)
	{
		if(other.isTrigger)
			return false;
		
		otherGO = other.gameObject;
		if(other.gameObject.layer == GlobalAccess.IgnoreProjectileLayer) {
			return false;
		}
		
		if(!mEnemyProjectile && (otherGO.layer == GlobalAccess.EnemyLayer || otherGO.layer == GlobalAccess.EnemyFollowLayer)) {
			mHitEffect.Hit(mTransform.position, otherGO, this);
			return true;
		}
		if(otherGO.layer == GlobalAccess.PlayerLayer && mEnemyProjectile) {
			mHitEffect.Hit(mTransform.position, otherGO, this);
			return true;
		}
		return false;
	}
}
