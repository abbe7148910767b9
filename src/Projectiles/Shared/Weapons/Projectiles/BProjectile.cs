/*
 * Pooled projectile whose visibility is driven by an added Deactivatable. Awake parks it inactive,
 * and Activate reuses it at a new pose with a fresh lifetime, trail and emitters. Update counts
 * the lifetime down to an Expired effect. Trigger enter and stay feed HandleCollision, which picks
 * by layer and side whether mHitEffect.Hit runs and whether the projectile ends. Solidify
 * temporarily makes it a kinematic, non-trigger body on the default layer, and the next Activate
 * undoes that.
 */
using UnityEngine;

//---------------------------------------------------------
// This is the base weapon module for weapons that create
// their own bodies.
//---------------------------------------------------------
public class BProjectile : MonoBehaviour {
	public float mLifeTime = 3f;
	public ProjectileHit mHitEffect;
	public bool mDestroyOnWallHit;
	public Collider mShooter;
	protected Collider mCollider;
	protected float mLifeTimer;
	public bool mEnemyProjectile;
	public Transform mTransform;
	public TrailRenderer mTrail;
	protected ParticleEmitter[] mEmitters;
	protected float mTrailTime;
	public GameObject mGO;
	protected Deactivatable mDeact;

	protected bool mInitiated;

	public bool mIsSolider;
	//private z-layer for physically moved colliders, to not cause weird buggs
	private int mStartLayer = -1;
	private bool mStartIsTrigger;
	private bool mDone;

	/// <summary>
	/// The layer is chosen from mEnemyProjectile here only, so that flag must be set before Awake.
	/// </summary>
	protected virtual void Awake() {
		mGO = gameObject;
		mTransform = transform;
		tag = ("Projectile");

		if(mEnemyProjectile)
			gameObject.layer = GlobalAccess.EnemyProjectileLayer;
		else
			gameObject.layer = GlobalAccess.PlayerProjectileLayer;
		mCollider = collider;
		mDeact = mGO.AddComponent<Deactivatable>();
		mDeact.mResetAtRestart = false;
		mDeact.SetState(false);
	}

	public virtual bool Initiate(WeaponTurret turret) {
		return true;
	}
	public virtual bool Initiate(Transform trans) {
		return true;
	}
	protected virtual void Update () {
		if(LevelRestorer.ClearProjectiles) {
			mDeact.SetState(false);
			return;
		}
		
		mLifeTimer -= Time.deltaTime;
		if(mLifeTimer <= 0) {
			mHitEffect.Expired(mTransform.position, mEnemyProjectile);
			mDeact.SetState(false);
		}

		// Activate zeroes the trail time so no trail spans the jump to the new position; this
		// restores the saved length afterwards.
		if(mTrail != null)
			mTrail.time = mTrailTime;
	}

	protected virtual void OnTriggerEnter(Collider other) {
		HandleCollision(other);
	}
	
	protected virtual void OnTriggerStay(Collider other) {
		HandleCollision(other);
	}

	protected GameObject otherGO;

	/// <summary>
	/// Returns true when the collider counted as a target or an obstacle. Solider projectiles call
	/// Hit on every enter and stay without ending themselves.
	/// </summary>
	protected virtual bool HandleCollision (Collider other) {
		if(mDone || other == null)
			return false;
		if(mIsSolider) {
			mHitEffect.Hit(mTransform.position, other.gameObject, this);
			return true;
		}
		if(other.isTrigger)
			return false;
		
		otherGO = other.gameObject;
		if(otherGO.layer == GlobalAccess.IgnoreProjectileLayer) {
			return false;
		}
		
		// Projectiles not ended by walls only react to the opposing side. They end only when Hit
		// reports true.
		if(!mDestroyOnWallHit) {
			if((!mEnemyProjectile && (otherGO.layer == GlobalAccess.EnemyLayer || otherGO.layer == GlobalAccess.EnemyFollowLayer))) {
				if(mHitEffect.Hit(mTransform.position, otherGO, this)) {
					mDone = true;
					mDeact.SetState(false);
				}
				return true;
			}
			else if(otherGO.layer == GlobalAccess.PlayerLayer && mEnemyProjectile) {
				if(mHitEffect.Hit(mTransform.position, otherGO, this)) {
					mDone = true;
					mDeact.SetState(false);
				}
				return true;
			}
			return false;
		}
		// For wall-ending projectiles, a player projectile passes the player. An enemy projectile
		// touching an enemy ends without a hit effect, and anything else gets Hit.
		if(otherGO.layer == GlobalAccess.PlayerLayer && !mEnemyProjectile)
		{
			return true;
		}
		else if(otherGO.layer == GlobalAccess.EnemyLayer && mEnemyProjectile) {
			mDone = true;
			mDeact.SetState(false);
		}
		else {
			if(mHitEffect.Hit(mTransform.position, otherGO, this))
			{
				mDone = true;
				mDeact.SetState(false);
			}
		}
		return true;
	}

	private void OnDisable() {
		if(mEmitters != null) {
			for(int i = 0; i < mEmitters.Length; ++i) {
				if(mEmitters[i] == null)
					continue;
				mEmitters[i].emit = false;
				mEmitters[i].ClearParticles();
			}
		}
	}
	
	public virtual void Activate(Vector3 pos, Quaternion rot, Collider[] ignores) {
		Activate(pos, rot);

		if(mCollider != null) {
			for(int i = 0; i < ignores.Length; ++i)
				if(ignores[i] != null && ignores[i].gameObject.active)
					Physics.IgnoreCollision(mCollider, ignores[i]);
		}
	}
	
	public virtual void Activate(Vector3 pos, Quaternion rot) {
		mDeact.SetState(true);
		// Reuse of a solidified projectile restores its layer and trigger state first.
		if (mSolidified)
		{
			DeSolidify();
		}

		// The hit effect is initiated once for the pooled object, but reset on every activation.
		if(!mInitiated) {
			mHitEffect.Initiate();
			mInitiated = true;
		}	
		mHitEffect.Reset();
		mTransform.position = pos;
		mTransform.rotation = rot;
		mLifeTimer = mLifeTime;

		// Keeps the projectile from colliding with whoever fired it.
		if(mCollider != null && mShooter != null && mShooter.gameObject.active)
			Physics.IgnoreCollision(mCollider, mShooter);
		if(mTrail != null) {
			mTrailTime = mTrail.time;
			mTrail.time = 0f;
		}

		//fetch the children emmitters and activate them
		if(mEmitters == null)
			mEmitters = transform.GetComponentsInChildren<ParticleEmitter>();
		for(int i = 0; i < mEmitters.Length; ++i) {
			mEmitters[i].emit = true;
			mEmitters[i].ClearParticles();
		}
		mDone = false;
	}

	public void Deactivate() {
		mDeact.SetState(false);

	}
	
	#region solidify
	
	protected bool mSolidified;
	private Rigidbody mSolBody;
	
	/// <summary>
	/// The -1 sentinel makes the first call save the original layer and trigger flag, so repeated
	/// Solidify calls never overwrite them with solid values. The lifetime is replaced, not
	/// extended.
	/// </summary>
	public void Solidify(float lifetime) {
		mSolidified = true;
		if(mSolBody == null)
			mSolBody = rigidbody;
		if(mSolBody != null)
			mSolBody.isKinematic = true;
		
		if(mStartLayer == -1) {
			mStartIsTrigger = mCollider.isTrigger;
			mStartLayer = mGO.layer;
		}

		mTransform.rotation = Quaternion.identity;
		mGO.layer = GlobalAccess.DefaultLayer;
		mCollider.isTrigger = false;
		mLifeTimer = lifetime;
		mCollider.enabled = false;
		mCollider.enabled = true;
	}
	
	/// <summary>
	/// Rotation is not restored here; Activate sets it anew.
	/// </summary>
	public void DeSolidify() {
		mSolidified = false;
		if(mSolBody != null)
			mSolBody.isKinematic = false;

		mGO.layer = mStartLayer;
		mCollider.isTrigger = mStartIsTrigger;
	}
	#endregion
}
