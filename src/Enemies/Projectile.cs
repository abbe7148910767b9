/*
 * A bullet that flies along its forward axis each frame and switches itself off after three
 * seconds or on its first non-trigger hit. It damages the player when it hits them and plays its
 * hit effect where it stops. Activate re-arms it for reuse and makes it ignore the shooter's
 * collider. OnEnable hides it again unless it was activated.
 */
using UnityEngine;

public class Projectile : MonoBehaviour 
{
	public float mSpeed = 3;
	public bool mPlayerProjectile;
	public ChildStateSyncer mSub;
	
	Transform mTrans;
	GameObject mGO;
	Collider mCollider;
	EnemyDeathEffect mHitEffect;
	
	bool mActivated;
	float mLifeTime = 3;
	float mLifeTimer = 3;
	
	void Awake () 
	{
		mTrans = transform;
		mCollider = collider;
		mGO = gameObject;
		
		// Each projectile gets its own copy of the shared hit effect, parented to itself.
		if (TurretProjectilePool.HitEffect != null)
		{
			mHitEffect = Instantiate(TurretProjectilePool.HitEffect) as EnemyDeathEffect;
			mHitEffect.transform.parent = mTrans;
		}
	}
	
	void Update () 
	{
		mLifeTimer -= Time.deltaTime;
		if (mLifeTimer <= 0)
		{
			Deactivate();
			if (mHitEffect != null)
				mHitEffect.Activate(mTrans.position);
		}
		
		mTrans.position += mTrans.forward * mSpeed * Time.deltaTime;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (!mActivated) return;
		// Trigger colliders do not stop the projectile.
		if (other.isTrigger) return;
		
		if (other.gameObject.CompareTag("Player"))
		{
			Player.Damage(EnemyManager.TurretDamage, mTrans.position, "Turret");
		}
		
		Deactivate();
		if (mHitEffect != null)
			mHitEffect.Activate(mTrans.position);
	}
	
	public void Activate(Collider shooter)
	{
		mActivated = true;
		mLifeTimer = mLifeTime;

		mGO.active = true;
		if (mSub != null)
			mSub.SetState(true);
		
		
		// Prevents the projectile from colliding with the collider that fired it.
		Physics.IgnoreCollision(mCollider, shooter);
	}
	
	public void Deactivate()
	{
		mActivated = false;
		if (mGO.active)
			mGO.active = false;
		
		if (mSub != null)
			mSub.SetState(false);
	}
	
	public void OnEnable()
	{
		// Enabling the object without calling Activate switches it straight back off.
		if (!mActivated)
		{
			mGO.active = false;
			if (mSub != null)
				mSub.SetState(false);
		}
	}
}
