/*
 * Keeps a static ring of 50 projectiles and one shared muzzle flash, both created once by the
 * first Awake or OnEnable. Shoot activates the next slot in turn, so the 51st shot reuses the
 * first projectile even if it is still flying. Shoot needs Initiate to have run, because mPool
 * starts out null.
 */
using UnityEngine;

public class TurretProjectilePool : MonoBehaviour {
	
	public GameObject mPrefab;
	public EnemyDeathEffect mHitEffect;
	public ParticleEmitter mMuzzleFlashPrefab;
	
	/// <summary>
	/// These fields are static, so every pool instance shares them, and a second instance's
	/// Initiate would replace them.
	/// </summary>
	static Projectile[] mPool;
	static int mSize = 50;
	static int mNext;
	
	public static EnemyDeathEffect HitEffect {get; private set;}
	
	static ParticleEmitter mMuzzleFlash;
	static Transform mMFTrans;
	
	bool mInitiated;
	
	void Awake()
	{
		if(!mInitiated)
			Initiate();
	}
	
	void OnEnable () 
	{
		if (!mInitiated)
			Initiate();
		// Every time the pool is enabled, all projectiles are switched off.
		DeactivateAll();
	}
	
	void Initiate()
	{
		HitEffect = mHitEffect;
		
		mMuzzleFlash = Instantiate(mMuzzleFlashPrefab) as ParticleEmitter;
		mMFTrans = mMuzzleFlash.transform;
		
		mPool = new Projectile[mSize];
		for (int i = 0; i < mPool.Length; i++)
		{
			mPool[i] = (Instantiate(mPrefab) as GameObject).GetComponent<Projectile>();
			mPool[i].transform.parent = transform;
		}
		
		DeactivateAll();
		
		mInitiated = true;
	}
	
	public static void DeactivateAll()
	{
		if (mPool == null) return;
		for (int i = 0; i < mPool.Length; i++)
		{
			mPool[i].Deactivate();
		}
	}
	
	public static void Shoot(Vector3 pos, Quaternion rot, Collider shooter)
	{
		mPool[mNext].Activate(shooter);
		mPool[mNext].transform.position = pos;
		mPool[mNext].transform.rotation = rot;
		
		var forward = mPool[mNext].transform.forward;
		mNext++;
		mNext %= mSize;
		
		// The flash sits one unit ahead of the shot along its forward direction.
		mMFTrans.position = pos + forward;
		mMFTrans.rotation = rot;
		mMuzzleFlash.Emit();
	}
}
