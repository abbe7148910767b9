/*
 * An enemy turret that stays idle unless the player is alive, within range, and the turret has HP
 * left. When active, it counts down a shot timer, fires through TurretProjectilePool and
 * optionally turns its gun toward the player. It also slides the gun graphic back and forth in
 * step with the timer. Awake sets up HP and the death effects before Start squares the range and
 * staggers the first shot. Die and Restore swap the renderer between its death material and its
 * base material.
 */
using UnityEngine;

public class Turret : Enemy
{	
	public Transform mGunGFX;
	public float mZBack = -0.3f;
	public bool mFollowPlayer;
	public float mRange = 15;
	public float mShootSpeed = 3;
	public float mAimSpeed = 90;
	public float mShootTimer;
	private bool mMoveBack;
	private float mMTimer;
	private bool mHalfUpdate = true;
	private Vector3 mGPos;
	
	public Renderer mDeathMaterialChange;
	public Material mDeathMaterial;
	private Material mBaseMaterial;
	
	Collider mCollider;
	GameObject mGunGFXGO;
	
	static float mTurretSoundRange = 100;
	
	void Start()
	{
		mCollider = collider;
		mTrans = transform;
		// The range is squared so Update can compare it with SqrMagnitude without a square root;
		// for example, 15 becomes 225.
		mRange *= mRange;
		
		// Staggers the first shot. The seed int modulo mShootSpeed can be negative, so the next
		// line takes the magnitude and caps it at mShootSpeed; for example, -7 % 3 gives -1, which
		// becomes 1.
		mShootTimer = GlobalAccess.GetSeedInt() % mShootSpeed;
		mShootTimer = Mathf.Min(Mathf.Abs(Mathf.Abs(mShootTimer)), mShootSpeed);
		
		for (int i = 0; i < mDamageSmokes.Length; i++)
		{
			if (mDamageSmokes[i] != null)
			{
				// Each smoke prefab reference is replaced by this turret's own instance, parented
				// to it and with emission turned off.
				mDamageSmokes[i] = Instantiate(mDamageSmokes[i], mTrans.position, Quaternion.identity) 
					as ParticleEmitter;
				mDamageSmokes[i].transform.parent = mTrans;
				mDamageSmokes[i].emit = false;
			}
		}
		
		mBaseMaterial = mDeathMaterialChange.material;
	}
	
	protected override void Awake()
	{
		base.Awake();
		IsTurret = true;
		mHP = EnemyManager.TurretHP;
		mCurHP = mHP;
		
		// The shared death-effect prefabs are swapped for per-turret instances parented to this
		// transform.
		EnemyDeathEffect[] deathEffects = new EnemyDeathEffect[mDeathEffects.Length];
		
		for (int i = 0; i < mDeathEffects.Length; i++)
		{
			deathEffects[i] = (Instantiate(mDeathEffects[i].gameObject, 
			                    mTrans.position, Quaternion.identity) as GameObject)
								.GetComponent<EnemyDeathEffect>();
			deathEffects[i].transform.parent = mTrans;
			
		}
		mDeathEffects = deathEffects;
		mRagdoll.Deactivate();
		
		mGunGFXGO = mGunGFX.gameObject;
	}
	
	protected override void Update()
	{
		// The flashing component is added on the first Update rather than in Awake.
		if (!mInitiatedFlash)
		{
			mFlasher = gameObject.AddComponent<Blinking>();
			mFlasher.Initiate(transform.GetComponentsInChildren<MeshRenderer>(), Color.red);
			mInitiatedFlash = true;
		}
		
		// When the parent object goes inactive, the turret deactivates and hides its loot. The
		// parent is picked up from the transform the first time one exists.
		if (mParent != null)
		{
			if (!mParent.active)
			{
				Deactivate();
				if (mLoot != null)
					mLoot.SetState(false);
			}
		}
		else if (mTrans.parent != null)
		{
			mParent = mTrans.parent.gameObject;
		}
		
		if (Player.Dead || mCurHP <= 0)
			return;
		if (Vector3.SqrMagnitude(Player.Position - mTrans.position) > mRange)
			return;
		
		if (mFollowPlayer)
		{
			FollowPlayer();
		}
		ShootUpdate();
		if (mGunGFX != null)
			GFXUpdate();
	}
	
	private void FollowPlayer()
	{
		if (Player.Dead) 
			return;
		
		// Aiming runs only every other frame, so the rotation step below is doubled to keep an
		// average of mAimSpeed degrees per second.
		mHalfUpdate = !mHalfUpdate;
		
		if (!mHalfUpdate)
			return;
		
		
		if (mGunGFX != null)
		{
			if (Time.deltaTime > 0 && mAimSpeed > 0)
			{
				mGunGFX.rotation = Quaternion.RotateTowards(mGunGFX.rotation, 
				                                   Quaternion.LookRotation(Player.Position - mGunGFX.position, Vector3.back), 
				                                   mAimSpeed * Time.deltaTime * 2);
			}
			
		}
		else
		{
			// Without a gun graphic, the whole turret snaps to face the player.
			mTrans.rotation = Quaternion.LookRotation(Player.Position - mTrans.position, Vector3.back);	
		}
	}
	
	
	private void ShootUpdate()
	{
		mShootTimer -= Time.deltaTime;
		if (mShootTimer <= 0)
		{
			if (mFollowPlayer && mGunGFX != null)
				TurretProjectilePool.Shoot(mTrans.position, Quaternion.LookRotation(mGunGFX.forward, Vector3.back), mCollider);
			else 
				TurretProjectilePool.Shoot(mTrans.position, Quaternion.LookRotation(mTrans.forward, Vector3.back), mCollider);
			mShootTimer = mShootSpeed;
			
			// The range is compared with a squared distance, so a value of 100 means within 10
			// units.
			if ((mTrans.position - Player.Position).sqrMagnitude <= mTurretSoundRange)
				SoundManager.Play(1);
			
			// Tells GFXUpdate to run the recoil ramp.
			mMoveBack = true;
		}
	}
	
	private void GFXUpdate()
	{
		if (!mGunGFXGO.active)
			mGunGFXGO.active = true;
		// mMTimer climbs at 8 per second until it reaches 1, which ends the recoil. After that it
		// tracks 1 minus timer/speed: 0 just after a reset and 0.5 halfway to the next shot. For a
		// turret that does not follow the player, local z goes from mZBack toward 0 as the next
		// shot nears.
		if (mMoveBack)
		{
			mMTimer += Time.deltaTime * 8;
			if (mMTimer >= 1)
			{
				mMTimer = 1;
				mMoveBack = false;
			}
		}
		else 
		{
			mMTimer = 1 - (mShootTimer / mShootSpeed);
		}
		if (mFollowPlayer)
		{
			mGunGFX.position = mTrans.position - mGunGFX.forward * mMTimer * mZBack;
		}
		else
		{
			mGPos = mGunGFX.localPosition;
			mGPos.z = Mathf.Lerp(mZBack, 0, mMTimer);
			mGunGFX.localPosition = mGPos;
		}
	}
	
	public override void Die()
	{
		DeathEffects();
		if (mDeathCamShake > 0)
			SmoothFollow2D.Shake(mDeathCamShake, true);
		// The material is swapped before the ragdoll force is applied.
		mDeathMaterialChange.material = mDeathMaterial;
		mRagdoll.Force();
	}
	
	void OnEnable()
	{
		if (mDeathMaterialChange != null && mBaseMaterial != null)
		{
			// The null check matters because OnEnable runs before Start has stored mBaseMaterial.
			mDeathMaterialChange.material = mCurHP <= 0 ? mDeathMaterial : mBaseMaterial;	
		}
	}
	
	void OnDisable()
	{
	}
	public override void Restore ()
	{
		base.Restore();
		if (mDeathMaterialChange != null)
		{
			mDeathMaterialChange.material = mCurHP <= 0 ? mDeathMaterial : mBaseMaterial;	
		}
	}
}
