/*
 * Sets up and fires a weapon's projectiles. Initiate, or DPInitiate for display-port use, prepares
 * the graphics and muzzle and then calls Create. Create builds one inactive template projectile:
 * its shape and physics, a movement behaviour picked by mType, a hit behaviour picked by mHitType,
 * and optional trail, tint, muzzle flash and shoot effect. Initiate hands that template to a
 * WeaponProjectilePool sized from lifetime and cooldown, so Shoot needs Initiate to have run
 * first. After that, Update counts mTimer down and Shoot fires from the pool once the timer is at
 * or below zero, as a single shot, a fan or a timed burst.
 */
using UnityEngine;
using System.Collections;

public class Weapon : Item
{
	/// <summary>
	/// These bounds feed the normalised scores below; DamageRange is HighestDamage minus
	/// LowestDamage (30 - 4 = 26).
	/// </summary>
	const float LowestDamage = 4;
	const float HighestDamage = 30;
	const float DamageRange = 26;
	/// <summary>
	/// CooldownRange is HighestCooldown minus LowestCooldown (5 - 0.1 = 4.9).
	/// </summary>
	const float HighestCooldown = 5;
	const float LowestCooldown = 0.1f;
	const float CooldownRange = 4.9f;

	public WeaponGFX mWeaponGFX;
	public int mRevealLevel;
	public int mPowerLevel = 1;
	public int mManufacturer = 2;
	public int mPenetrationTier = 1;
    public WeaponDifficulty mDifficulty = WeaponDifficulty.All;

    /// <summary>
    /// Seconds left until the next shot is allowed; Update lowers it and Shoot refills it with
    /// mCooldown.
    /// </summary>
    public float mTimer { get; set; }
	/// <summary>
	/// Set in Create from the shop name or the object name, with "(Clone)" removed.
	/// </summary>
	public string AnalyticName { get; private set; }

	/// <summary>
	/// Maps mDamage linearly so 4 gives 0 and 30 gives 1, e.g. 17 gives (17 - 4) / 26 = 0.5;
	/// nothing clamps it, so damage outside 4..30 gives a score outside 0..1.
	/// </summary>
	public float DamageScore
	{
		get { return ( mDamage - LowestDamage ) / DamageRange; }
	}

	/// <summary>
	/// Inverted, so a shorter cooldown scores higher: 0.1 gives 1, 5 gives 0, and 2.55 gives 1 -
	/// 2.45 / 4.9 = 0.5; it is unclamped like DamageScore.
	/// </summary>
	public float SpeedScore
	{
		get { return 1 - ( mCooldown - LowestCooldown ) / CooldownRange; }
	}

	public float mCooldown = 1;
	public Vector3 mRecoil = Vector3.zero;
    public Vector3 mSize = Vector3.one;
	public int mSpreadShots = 3;
	public float mSpread = 30;
	public float mBurstDelay = 0.1f;
	public float mLifeTime = 1;
	public float mSpeed = 15;
	public int mSpinnShots = 3;
	public float mSpinnSpeed = 360;
	public float mSpinnDistance = 2;
	public float mStartForce = 250;
	public float mBounciness = 0.9f;
	public float mBeamLength = 10;
    public float mDamage = 1;
    public float mSolidLifetime = 3;
    public GameObject mFesk;
    public GameObject mMuzzle;
    public Transform mNuzzle;
    /// <summary>
    /// Point that shots spawn from, read by GetMuzzlePosition; Initiate sets it to a GFX flash
    /// piece or falls back to mNuzzle.
    /// </summary>
    Transform mMuzzlePos;
	public bool mPlayerOwned = false;
	public bool mFollow = false;
	public bool mZUnlock = false;
    public ProjectileShape mShape;
    public Material mMaterial;
    public ProjectileDispersal mDispersal;
	public float mAngle;
	public bool mEffectOnAllBursts = false;
	public ProjectileType mType;
	public float mAcceleration;
	public float mMaxSpeed;
	public float mBeamStartDelay = 0;
	public GameObject mBeamAimLinePrefab;
	public float mHomingRotationSpeed;
	public bool mDestroyWithoutTarget;
	public ProjectileHitType mHitType;
	public float mExplosionRadius;
	public GameObject[] mHitGFXs;
	public bool mTrailRenderer;
	public Color mTrailColor = Color.white;
	public float mTrailWidthStart = 0.5f;
	public float mTrailWidthEnd = 0.2f;
	public Material mTrailMaterial;
    public int mSoundIndex = -1;
	public int mBeamFireSound = -1;
	public int mBeamChargeSound = -1;
	public int mHitOpponentSFX = -1;
	public int mHitOtherSFX = -1;
	public GameObject mShootEffect;
	public GameObject mOtherShootEffect;
	/// <summary>
	/// Cached transform of the instantiated mOtherShootEffect, moved to the nozzle on every
	/// PreShoot.
	/// </summary>
	Transform mOtherSETrans;
	/// <summary>
	/// Compared with a squared distance in PreShoot, so enemy shot sounds play within about 15.8
	/// units (the square root of 250).
	/// </summary>
	static float mEnemySoundRange = 250;
    ParticleEmitter mMuzzleFlash;
    int mLayer;
    GameObject mProjectile;
	public Collider mShooter;
	/// <summary>
	/// Colliders handed to the pool on each fire; they start empty and Shoot(Collider[]) replaces
	/// them, and the new list stays for later shots, including delayed burst shots.
	/// </summary>
	Collider[] mIgnores = new Collider[0];
    /// <summary>
    /// The template projectile's behaviour component; the pool is built from it and its mHitEffect
    /// holds the hit behaviour.
    /// </summary>
    BProjectile proj;
    public bool mUseColor = false;
    public Color mColor = Color.green;
    WeaponProjectilePool mPool;
	public float mScreenShake;
	public float mFireScreenShake;
	public float mExplosionDelay = 0;

	public int mRandomID = -1;
	Quaternion mStartRot;

	public bool hasAutoAim = true;
	float angle = 90;
	float minAngle = 35;
	float maxAngle = 65;
	float fireRateForMin = 0.1f;
	float fireRateForMax = 2;
	bool mInDisplayPort = false;
	bool autoAiming;
	float autoAimAngle;

    /// <summary>
    /// Builds the template projectile that the pool clones; it reads mInDisplayPort and mShooter,
    /// so Initiate and DPInitiate set those before calling it.
    /// </summary>
    void Create()
    {
        // A player-owned weapon with a non-empty shop name reports that name, otherwise the object
        // name is used.
        AnalyticName = (mPlayerOwned && mShopName != string.Empty ? mShopName : name).Replace("(Clone)", string.Empty).Trim();

        if (mShooter == null)
        {
            if (mPlayerOwned)
            {
                if (Player.Local != null)
                {
                    mShooter = Player.Local.collider;
                }
            }
            else
            {
                // For an enemy weapon, walks up the parents to the first object with an Enemy
                // component and uses its collider; the search stops there even when that object
                // has no collider.
                for (Transform trans = transform; trans != null; trans = trans.parent)
                {
                    if (trans.GetComponent<Enemy>() != null)
                    {
                        if (trans.collider != null)
                        {
                            mShooter = trans.collider;
                        }

                        break;
                    }
                }
            }
        }

		// Non-boss enemies on Moderate difficulty fire half as often; this runs before Initiate
		// sizes the pool, so the pool is sized from the doubled cooldown.
		if( !mPlayerOwned && GlobalAccess.LevelDifficulty == LevelDifficulties.Moderate && !StateManager.IsBoss ) mCooldown *= 2;


		mLayer = ( mPlayerOwned ) ? GlobalAccess.PlayerProjectileLayer : GlobalAccess.EnemyProjectileLayer;

        // FESK and Plane shapes clone the mFesk prefab; Cube gives a primitive cube and every
        // other shape gives a sphere.
        if (mShape == ProjectileShape.FESK || mShape == ProjectileShape.Plane)
        {
            mProjectile = Instantiate(mFesk) as GameObject;
        }
        else
        {
            mProjectile = GameObject.CreatePrimitive(mShape == ProjectileShape.Cube ? PrimitiveType.Cube : PrimitiveType.Sphere);
        }

		// Applies mSize while the transform has no parent; setting a parent afterwards keeps the
		// world scale, so mSize stays the world size.
		Transform proj_trans = mProjectile.transform;
		Transform parent = proj_trans.parent;
		proj_trans.parent = null;
		proj_trans.localScale = mSize;
		proj_trans.parent = parent;

		// A FESK prefab keeps its own renderer and physics; other shapes get a material (except
		// Plane and the hidden InvisiSphere) and a rigidbody.
		if (mShape != ProjectileShape.FESK)
        {
            if (mShape == ProjectileShape.InvisiSphere)
            {
                mProjectile.renderer.enabled = false;
            }
            else if (mShape != ProjectileShape.Plane)
            {
                mProjectile.renderer.material = mMaterial;
            }

            Rigidbody rb = mProjectile.rigidbody;

            if (rb == null)
            {
                rb = mProjectile.AddComponent<Rigidbody>();
            }

            // Only Limp projectiles fall under gravity and are simulated by physics; every other
            // type is kinematic and is moved by its behaviour script.
            rb.useGravity = mType == ProjectileType.Limp;
            rb.isKinematic = !rb.useGravity;
        }

		if ( mProjectile.collider != null )
		{
        	// Limp projectiles keep a solid collider so they can bounce; every other type only
        	// overlaps as a trigger.
        	mProjectile.collider.isTrigger = ( mType != ProjectileType.Limp );
		}

        proj = null;

        //If the weapon is of type spinner, we need to handle it separetly from the rest
        if (mType == ProjectileType.Spinner)
        {
            // A temporary BProjectile is added so each clone made below carries one to receive its
            // shooter and hit effect.
            proj = mProjectile.AddComponent<BProjectile>();
            GameObject[] projs = new GameObject[mSpinnShots];

            for (int i = 0; i < mSpinnShots; ++i)
            {
				// Spreads the clones evenly around the template's right axis, e.g. 3 shots sit at
				// 0, 120 and 240 degrees, then pushes each out by mSpinnDistance; each clone is
				// named after its angle.
				GameObject spinner_proj = Instantiate( proj.gameObject, proj.transform.position, proj.transform.rotation ) as GameObject;
                spinner_proj.transform.RotateAround(proj.transform.position, proj.transform.right, 360.0f / mSpinnShots * i);
				spinner_proj.name = ( 360.0f / mSpinnShots * i ).ToString();
                spinner_proj.transform.position += spinner_proj.transform.forward * mSpinnDistance;

                spinner_proj.transform.localRotation = Quaternion.Euler(Vector3.up * 90);
                projs[i] = spinner_proj;

                if (mShooter != null)
                {
                    spinner_proj.GetComponent<BProjectile>().mShooter = mShooter;
                }

                switch (mHitType)
                {
                case ProjectileHitType.Damage:
                    HitDamage damage = spinner_proj.AddComponent<HitDamage>();
                    damage.mDamage = mDamage;
                    damage.mHitEffects = mHitGFXs;
                    spinner_proj.GetComponent<BProjectile>().mHitEffect = damage;
                    break;

                case ProjectileHitType.Explosion:
                    HitExplosion explode = spinner_proj.AddComponent<HitExplosion>();
                    explode.mDamage = mDamage;
                    explode.mRadius = mExplosionRadius;
                    explode.mHitEffects = mHitGFXs;
                    spinner_proj.GetComponent<BProjectile>().mHitEffect = explode;
                    break;
                }
            }

            // The clones become inactive children of the template so they travel with it and are
            // copied along with it.
            for (int i = 0; i < projs.Length; ++i)
            {
                projs[i].transform.parent = mProjectile.transform;
                projs[i].active = false;
            }

            // The temporary behaviour and the template's own renderer, collider, rigidbody, trail
            // and Stabilizer are removed, leaving the template as an invisible hub whose children
            // do the hitting.
            Destroy(proj);

            if ( mProjectile.renderer != null )
            {
                Destroy( mProjectile.renderer );
            }

            if ( mProjectile.collider != null )
            {
                Destroy( mProjectile.collider );
            }

            if ( mProjectile.rigidbody != null )
            {
                Destroy( mProjectile.rigidbody );
            }

            if ( mProjectile.GetComponent<TrailRenderer>() != null )
            {
                Destroy( mProjectile.GetComponent<TrailRenderer>() );
            }

            if ( mProjectile.GetComponent<Stabilizer>() != null )
            {
                Destroy( mProjectile.GetComponent<Stabilizer>() );
            }
        }

        //Here are all the different bullet types defined
        switch (mType)
        {
        case ProjectileType.Forward:
            proj = mProjectile.AddComponent<ProjectileForward>();
            proj.mLifeTime = mLifeTime;
            proj.mDestroyOnWallHit = true;
            (proj as ProjectileForward).mSpeed = mSpeed;
            (proj as ProjectileForward).mAcceleration = mAcceleration;
            (proj as ProjectileForward).mMaxSpeed = mMaxSpeed;
            break;

        case ProjectileType.Spinner:
            proj = mProjectile.AddComponent<ProjectileSpinner>();
            proj.mLifeTime = mLifeTime;
            proj.mDestroyOnWallHit = false;
            (proj as ProjectileSpinner).mSpeed = mSpeed;
            (proj as ProjectileSpinner).mSpinnSpeed = mSpinnSpeed;
            break;

        case ProjectileType.Beam:
            proj = mProjectile.AddComponent<ProjectileBeam>();
            proj.mLifeTime = mLifeTime;
            (proj as ProjectileBeam).mMaxLength = mBeamLength;
			(proj as ProjectileBeam).mStartDelay = mBeamStartDelay;
			(proj as ProjectileBeam).mAimLinePrefab = mBeamAimLinePrefab;
			(proj as ProjectileBeam).mPlayerOwned = mPlayerOwned;

			// In display-port mode the beam gets no sound indices and keeps its defaults; a player
			// beam gets -1 for its fire sound index instead of mBeamFireSound.
			if(!mInDisplayPort)
				(proj as ProjectileBeam).mChargeSoundIndex = mBeamChargeSound;

			if(!mInDisplayPort)
				(proj as ProjectileBeam).mFireSoundIndex = (mPlayerOwned) ? -1 : mBeamFireSound;

            break;

        case ProjectileType.Limp:
            proj = mProjectile.AddComponent<ProjectileLimp>();
            proj.mLifeTime = mLifeTime;
            (proj as ProjectileLimp).mStartForce = mStartForce;
            (proj as ProjectileLimp).mBounciness = mBounciness;
            proj.mDestroyOnWallHit = false;
            break;

		case ProjectileType.Homing:
			proj = mProjectile.AddComponent<ProjectileHoming>();
			proj.mLifeTime = mLifeTime;
            (proj as ProjectileHoming).mSpeed = mSpeed;
			(proj as ProjectileHoming).mRotationSpeed = mHomingRotationSpeed;
            (proj as ProjectileHoming).mAcceleration = mAcceleration;
            (proj as ProjectileHoming).mMaxSpeed = mMaxSpeed;
			(proj as ProjectileHoming).mDestroyWithoutTarget = mDestroyWithoutTarget;
			(proj as ProjectileHoming).mZUnlock = mZUnlock;
            proj.mDestroyOnWallHit = true;
			break;

        case ProjectileType.Melee:
            proj = mProjectile.AddComponent<BProjectile>();
            proj.mLifeTime = mLifeTime;
            proj.mDestroyOnWallHit = false;
            mFollow = true;
            break;

        case ProjectileType.Returning:
            proj = mProjectile.AddComponent<ProjectileReturning>();
            proj.mLifeTime = mLifeTime;
            (proj as ProjectileReturning).mSpeed = mSpeed;
            proj.mDestroyOnWallHit = false;
            break;

		case ProjectileType.Continous:
			proj = mProjectile.AddComponent<ContinousField>();
			proj.mLifeTime = mLifeTime;
			break;
        }

        // An mType with no case above leaves proj null, so the template is switched off and the
        // rest of the setup is skipped.
        if (proj == null)
        {
            Debug.Log("The assigned ProjectileType is not currently handled.");
            mProjectile.gameObject.active = false;
            return;
        }

        proj.mEnemyProjectile = !mPlayerOwned;

        // Adds the hit behaviour for mHitType; every case copies the sound indices except in
        // display-port mode, plus the screen shake, and links the hit behaviour back to this
        // weapon.
        switch (mHitType)
        {
        case ProjectileHitType.Damage:
            HitDamage damage = mProjectile.AddComponent<HitDamage>();
            damage.mDamage = mDamage;
            damage.mHitEffects = mHitGFXs;

			if(!mInDisplayPort)
				damage.mHitOpponentSound = mHitOpponentSFX;

			if(!mInDisplayPort)
				damage.mHitOtherSound = mHitOtherSFX;

			damage.mExpireScreenShake = mScreenShake;
			damage.mWeapon = this;
            proj.mHitEffect = damage;
            break;

        case ProjectileHitType.Explosion:
            HitExplosion explode = mProjectile.AddComponent<HitExplosion>();
            explode.mDamage = mDamage;
            explode.mRadius = mExplosionRadius;
            explode.mHitEffects = mHitGFXs;

			if(!mInDisplayPort)
				explode.mHitOpponentSound = mHitOpponentSFX;

			if(!mInDisplayPort)
				explode.mHitOtherSound = mHitOtherSFX;

			explode.mExpireScreenShake = mScreenShake;
			explode.mDelay = mExplosionDelay;
			explode.mWeapon = this;
            proj.mHitEffect = explode;
            break;

        // Solidify takes no damage value; it hits walls and marks the projectile with mIsSolider.
        case ProjectileHitType.Solidify:
            HitSolid solidif = mProjectile.AddComponent<HitSolid>();
            solidif.mLifetime = mSolidLifetime;

			if(!mInDisplayPort)
				solidif.mHitOpponentSound = mHitOpponentSFX;

			if(!mInDisplayPort)
				solidif.mHitOtherSound = mHitOtherSFX;

			solidif.mExpireScreenShake = mScreenShake;
			solidif.mWeapon = this;
            proj.mHitEffect = solidif;
            proj.mDestroyOnWallHit = true;
            proj.mIsSolider = true;
            break;

		case ProjectileHitType.Constant:
			HitConstant constant = mProjectile.AddComponent<HitConstant>();
			constant.mDamage = mDamage;
			constant.mHitEffects = mHitGFXs;

			if(!mInDisplayPort)
				constant.mHitOpponentSound = mHitOpponentSFX;

			if(!mInDisplayPort)
				constant.mHitOtherSound = mHitOtherSFX;

			constant.mExpireScreenShake = mScreenShake;
			constant.mWeapon = this;
			proj.mHitEffect = constant;
			proj.mDestroyOnWallHit = false;

			break;
        }

        proj.mHitEffect.mPenetrationTier = mPenetrationTier;

        // The spinner behaviour was added after the clones were made, so it is given the
        // projectile layer here.
        if (mType == ProjectileType.Spinner)
        {
            mProjectile.GetComponent<ProjectileSpinner>().Initiate(mLayer);
        }

        mProjectile.gameObject.active = false;

        // GetComponentsInChildren includes the root, so every object in a FESK prefab's hierarchy
        // is switched off, not only the template.
        if (mShape == ProjectileShape.FESK)
        {
            Transform[] children = mProjectile.transform.GetComponentsInChildren<Transform>();
            for (int i = 0; i < children.Length; ++i)
            {
                children[i].gameObject.active = false;
            }
        }

        // Following projectiles attach to the shooter, or to the weapon itself when there is no
        // shooter, without copying rotation.
        if (mFollow)
        {
            Attatch attatch = mProjectile.AddComponent<Attatch>();

            if (mShooter == null)
            {
                attatch.mTarget = transform;
            }
            else
            {
                attatch.mTarget = mShooter.transform;
            }

            attatch.mRotate = false;
        }

        if (mTrailRenderer)
        {
			TrailRenderer tr = mProjectile.AddComponent<TrailRenderer>();
            tr.material = mTrailMaterial;
            tr.material.color = mTrailColor;
            tr.startWidth = mTrailWidthStart;
            tr.endWidth = mTrailWidthEnd;
            tr.castShadows = false;
            tr.receiveShadows = false;
			proj.mTrail = tr;
        }

        // Tints the projectile with mColor. Multiplying colours works per channel, so white
        // (1,1,1,1) times green (0,1,0,1) gives (0,1,0,1).
        if (mUseColor)
        {
            if (mType == ProjectileType.Forward)
            {
                // The template is switched on only around each component lookup and switched off
                // again, because GetComponentsInChildren skips inactive objects by default.
                mProjectile.active = true;
                MeshRenderer[] meshes = mProjectile.GetComponentsInChildren<MeshRenderer>();
                mProjectile.active = false;

                for (int i = 0; i < meshes.Length; ++i)
                {
                    meshes[i].material.SetColor("_Color", mColor);
                }
            }
            else if (mType == ProjectileType.Beam)
            {
                mProjectile.active = true;
                Flicker flick = mProjectile.GetComponent<Flicker>();
                mProjectile.active = false;

                // Beam flicker colours and, further down, particle colour keys start at index 1,
                // so the first entry keeps its original colour.
                for (int i = 1; flick != null && i < flick.mColors.Length; ++i)
                {
                    flick.mColors[i] *= mColor;
                }
            }

            // Only a HitDamage or HitExplosion is colour-corrected; Solidify and Constant hits are
            // left as they are.
            ProjectileHit hitType = mProjectile.GetComponent<HitDamage>();

            if (hitType == null)
            {
                hitType = mProjectile.GetComponent<HitExplosion>();
            }

            if (hitType != null)
            {
                hitType.mColorCorrect = true;
                hitType.mColorChange = mColor;
            }

            mProjectile.active = true;
            MyParticles particles = mProjectile.GetComponent<MyParticles>();
            mProjectile.active = false;

            if (particles != null)
            {
                ParticleAnimator[] animators = particles.mParticles;

                for (int i = 0; i < animators.Length; ++i)
                {
                    Color[] colors = animators[i].colorAnimation;

                    for (int j = 1; j < colors.Length; ++j)
                    {
                        colors[j] *= mColor;
                    }

                    // colorAnimation is read into an array and then written back, so the tinted
                    // array is assigned to the animator again.
                    animators[i].colorAnimation = colors;
                }
            }
        }

        // Tilts the nozzle once by mAngle about its right axis; every later shot direction builds
        // on this tilt.
        mNuzzle.RotateAround(mNuzzle.transform.position, mNuzzle.right, mAngle);

        if ( !mPlayerOwned )
        {
            // Enemy templates are parented under GenerationTable.Root.
            mProjectile.transform.parent = GenerationTable.Root ;
        }

        if (mShooter != null)
        {
            proj.mShooter = mShooter;
        }

        // Player weapons can fire at once, while enemy weapons wait a full cooldown first.
        mTimer = ( mPlayerOwned ) ? 0 : mCooldown;
        mProjectile.layer = mLayer;

        if (mShootEffect != null && mShootEffect.particleEmitter != null)
        {
			// The muzzle flash is instantiated and placed on the nozzle here; Initiate may move it
			// to the GFX flash piece afterwards.
			mMuzzleFlash = (Instantiate(mShootEffect) as GameObject).particleEmitter;
            mMuzzleFlash.transform.parent = mNuzzle;
            mMuzzleFlash.transform.localPosition = Vector3.zero;
            mMuzzleFlash.transform.localRotation = Quaternion.identity;

            if (mUseColor)
            {
                ParticleAnimator animator = mMuzzleFlash.GetComponent<ParticleAnimator>();

                if (animator != null)
                {
                    Color[] colors = animator.colorAnimation;

                    for (int i = 0; i < colors.Length; ++i)
                    {
                        colors[i] *= mColor;
                    }

                    animator.colorAnimation = colors;
                }
            }
        }

        if (mOtherShootEffect != null)
        {
			// The prefab reference is replaced by its own instance, which PreShoot switches on at
			// the nozzle.
			mOtherShootEffect = Instantiate(mOtherShootEffect) as GameObject;
			mOtherSETrans = mOtherShootEffect.transform;
            mOtherShootEffect.active = false;
        }
    }
	/// <summary>
	/// True only when Initiate made the GFX instance, so OnDestroy destroys that copy and never the
	/// original prefab.
	/// </summary>
	public bool mInstantiatedWepGFX = false;

	/// <summary>
	/// Sets up graphics, muzzle, template and pool; the turret is passed to the GFX and to the
	/// projectile, and it decides how the projectile is initiated.
	/// </summary>
	public void Initiate( WeaponTurret turret, Collider shooter )
	{
		bool found_spawn = false;

		if( mWeaponGFX != null )
		{
			mInstantiatedWepGFX = true;
			mWeaponGFX = Instantiate( mWeaponGFX ) as WeaponGFX;
			mWeaponGFX.Initiate( mManufacturer, turret == null, turret == null ? null : turret.transform );
			
			WeaponPosition[] pieces = mWeaponGFX.GetComponentsInChildren< WeaponPosition >();
			
			// The first WeaponPosition flagged as a flash piece becomes the muzzle, and the search
			// stops there.
			for (int i = 0; i < pieces.Length; ++i)
			{
				if( pieces[i].mIsFlashGFX )
				{
					found_spawn = true;
					mMuzzle = pieces[i].gameObject;
					mMuzzlePos = pieces[i].gameObject.transform;
					break;
				}
			}
		}
		
		// Falls back from nozzle to muzzle object and from muzzle position to nozzle; Create and
		// shooting both need mNuzzle, so one of these must be assigned.
		if( mNuzzle == null && mMuzzle != null ) mNuzzle = mMuzzle.transform;
		if( mNuzzle != null && mMuzzlePos == null ) mMuzzlePos = mNuzzle;

        mShooter = shooter;
		Create();

		bool at_end = true;

		// Continous projectiles always use the muzzle transform, even when there is a turret; the
		// returned flag is passed on to the pool.
		if( turret != null && mType != ProjectileType.Continous )
		{
			at_end = proj.Initiate( turret );
		}
		else
		{
			at_end = proj.Initiate( mMuzzlePos );
		}

		mPool = gameObject.AddComponent<WeaponProjectilePool>();

        // Pool size covers three lifetimes of firing at full rate, multiplied by the shot count
        // for Spread or Burst; e.g. lifetime 1 and cooldown 0.25 give 12, and 3 spread shots make
        // 36.
        int shots = Mathf.CeilToInt((3 * mLifeTime) * (1.0f / mCooldown));
        shots *= ( mDispersal != ProjectileDispersal.Single ) ? mSpreadShots : 1;

		// The template has no parent while the pool copies it, and its parent is restored
		// afterwards.
		Transform trans = proj.transform;
		Transform parent = trans.parent;
		trans.parent = null;
		mPool.Create( proj, shots, at_end );
		trans.parent = parent;

		// With a GFX flash piece found, the muzzle flash moves from the nozzle onto that piece.
		if( found_spawn && mMuzzleFlash != null )
		{
			mMuzzleFlash.transform.parent = mMuzzle.transform;
			mMuzzleFlash.transform.localPosition = Vector3.zero;
			mMuzzleFlash.transform.localRotation = Quaternion.identity;

		}
	}

	/// <summary>
	/// Display-port setup. The flag must be set before Initiate because Create reads it to leave
	/// out sounds, and PreShoot reads it to skip sounds and screen shake.
	/// </summary>
	public void DPInitiate( Transform muzzle, Collider shooter )
	{
		mInDisplayPort = true;
		mNuzzle = muzzle;
		mShooter = shooter;
		Initiate( null, shooter );
		// The pool is parented under this weapon.
		mPool.transform.parent = transform;
	}
	
	/// <summary>
	/// Re-enabled enemy weapons wait a full cooldown before firing again.
	/// </summary>
	void OnEnable()
	{
		if ( !mPlayerOwned )
		{
			mTimer = mCooldown;
		}
	}

	/// <summary>
	/// The pool is cleared, and the muzzle flash destroyed, only when Initiate created a pool.
	/// </summary>
	void OnDestroy()
	{
		if( mInstantiatedWepGFX && mWeaponGFX != null ) Destroy( mWeaponGFX.gameObject );

        if (mPool != null)
        {
            mPool.Clear();

            if (mMuzzleFlash != null)
            {
                Destroy(mMuzzleFlash.gameObject);
            }
        }
    }

	void Update()
	{
		// The timer may drop below zero; Shoot treats any value at or below zero as ready.
		if( mTimer > 0 )
		{
			mTimer -= Time.deltaTime;
		}
	}

	public bool Shoot( Collider[] ignores )
	{
		mIgnores = ignores;
		return Shoot();
	}

    /// <summary>
    /// Returns true when the cooldown allowed a shot and false otherwise; for Burst the true comes
    /// before any projectile exists, since the shots run in coroutines.
    /// </summary>
    public bool Shoot()
    {
        if (mTimer <= 0)
        {
            mTimer = mCooldown;
			// autoAiming is cleared on every shot, and the branches below read it.
			autoAiming = false;

            switch (mDispersal)
            {
            case ProjectileDispersal.Single:
                PreShoot();

                if (autoAiming)
                {
                    // With auto-aim, the pooled projectile is fired along the nozzle and then
                    // turned by autoAimAngle about the nozzle's right axis.
                    BProjectile bp = mPool.Fire(GetMuzzlePosition(), mNuzzle.rotation, mIgnores);
                    bp.mTransform.RotateAround (mNuzzle.transform.position, mNuzzle.right, autoAimAngle);
                }
                else
                {
                    mPool.Fire(GetMuzzlePosition(), mNuzzle.rotation, mIgnores);
                }

				if( mPlayerOwned && mRecoil != Vector3.zero )
				{
					Vector3 rec = mRecoil;
					// Recoil x is scaled by the player's forward z, so when forward z is 1 or -1
					// the push flips with facing; e.g. (-5,0,0) becomes (5,0,0) at -1.
					rec.x *= Player.mLocalTransform.forward.z;
					Player.Local.Boost( rec, false, true );
				}

                break;

            case ProjectileDispersal.Spread:
                PreShoot();

                // Fans the shots from -mSpread/2 in steps of mSpread/mSpreadShots; e.g. 30 degrees
                // over 3 shots gives -15, -5 and 5.
                float start = -mSpread / 2.0f;

                if (autoAiming)
                {
                    start += autoAimAngle;
                }

                mStartRot = mNuzzle.rotation;

                BProjectile[] siblings = new BProjectile[mSpreadShots];
                for (int i = 0; i < mSpreadShots; ++i)
                {
					// Each shot starts again from the saved rotation so the turns don't add up,
					// and the nozzle is put back to that rotation afterwards.
					mNuzzle.rotation = mStartRot;
                    mNuzzle.RotateAround(mNuzzle.position, mNuzzle.right, start);
					siblings[i] = mPool.Fire( GetMuzzlePosition(), mNuzzle.rotation, mIgnores);
                    start += mSpread / mSpreadShots;
                }

				mNuzzle.rotation = mStartRot;

                // Every shot in the fan holds the same siblings array through its hit effect.
                for (int i = 0; i < siblings.Length; ++i)
                {
                    siblings[i].mHitEffect.mSiblings = siblings;
                }

				if( mPlayerOwned && mRecoil != Vector3.zero )
				{
					Vector3 rec = mRecoil;
					rec.x *= Player.mLocalTransform.forward.z;
					Player.Local.Boost( rec, false, true );
				}

                break;

            case ProjectileDispersal.Burst:
                // Without mEffectOnAllBursts the sound, flash and shake play once here, and
                // DelayShot plays them for each shot otherwise.
                if (!mEffectOnAllBursts)
                {
                    PreShoot();
                }

                for (int i = 0; i < mSpreadShots; ++i)
                {
                    // Schedules shot i after mBurstDelay * i seconds, e.g. 0, 0.1 and 0.2 for
                    // three shots at 0.1; the coroutine is started by name.
                    StartCoroutine("DelayShot", mBurstDelay * i);
                }

                break;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Plays the firing feedback: sound, muzzle flash, the extra shoot effect at the nozzle and
    /// screen shake; sound and shake are skipped in display-port mode.
    /// </summary>
    void PreShoot()
    {
		if( mSoundIndex != -1 && !mInDisplayPort )
		{
			if( mPlayerOwned )
			{
				SoundManager.PlayPW( mSoundIndex );
			}
			else
			{
				// Enemy shot sounds only play when the nozzle is within the squared range of the
				// player.
				if( ( mNuzzle.position - Player.Position ).sqrMagnitude < mEnemySoundRange )
				{
					SoundManager.PlayEW( mSoundIndex );
				}
			}
		}

        if (mMuzzleFlash != null)
        {
            mMuzzleFlash.Emit();
        }

        if (mOtherShootEffect != null)
        {
            mOtherShootEffect.active = true;
			mOtherSETrans.position = mNuzzle.position;
        }

		if( mFireScreenShake > 0 && !mInDisplayPort )
		{
			SmoothFollow2D.Shake( mFireScreenShake, true );
		}
    }
	/// <summary>
	/// Cached parent object of the weapon, filled the first time a shooterless burst shot needs it.
	/// </summary>
	GameObject mPar;

    /// <summary>
    /// Fires one burst shot after the delay, skipped when the shooter, or the weapon's parent when
    /// there is no shooter, has since been switched off.
    /// </summary>
    IEnumerator DelayShot(float delay)
    {
        yield return new WaitForSeconds( delay );

        if (mShooter != null)
        {
            if ( mShooter.gameObject.active )
            {
                if (mEffectOnAllBursts)
                {
                    PreShoot();
                }

				// Limp shots turn the nozzle itself by a random offset within half the spread each
				// way before firing and then restore it; with auto-aim only a negative
				// autoAimAngle is added.
				if( mType == ProjectileType.Limp )
				{
					if( autoAiming )
					{
						Quaternion startRot = mNuzzle.rotation;
						mNuzzle.RotateAround (mNuzzle.transform.position, mNuzzle.right, UnityEngine.Random.Range(-mSpread / 2.0f, mSpread / 2.0f) + ( ( autoAimAngle < 0 ) ? autoAimAngle : 0 ) );
						mPool.Fire (GetMuzzlePosition(), mNuzzle.rotation, mIgnores);
						mNuzzle.rotation = startRot;
					}
					else
					{
						Quaternion startRot = mNuzzle.rotation;
						mNuzzle.RotateAround (mNuzzle.transform.position, mNuzzle.right, UnityEngine.Random.Range(-mSpread / 2.0f, mSpread / 2.0f) );
						mPool.Fire (GetMuzzlePosition(), mNuzzle.rotation, mIgnores);
						mNuzzle.rotation = startRot;
					}
				}
				else
				{
					// Other types fire along the nozzle and then turn the projectile about the
					// nozzle by the random offset, plus autoAimAngle when auto-aiming.
					if( autoAiming )
					{
						BProjectile bp = mPool.Fire( GetMuzzlePosition(), mNuzzle.rotation, mIgnores );
						bp.mTransform.RotateAround (mNuzzle.transform.position, mNuzzle.right, autoAimAngle + UnityEngine.Random.Range(-mSpread / 2.0f, mSpread / 2.0f) );
					}
					else
					{
						BProjectile bp = mPool.Fire( GetMuzzlePosition(), mNuzzle.rotation, mIgnores );
						bp.mTransform.RotateAround (mNuzzle.transform.position, mNuzzle.right, UnityEngine.Random.Range(-mSpread / 2.0f, mSpread / 2.0f) );
					}
				}

				if( mPlayerOwned && mRecoil != Vector3.zero )
				{
					Vector3 rec = mRecoil;
					rec.x *= Player.mLocalTransform.forward.z;
					Player.Local.Boost( rec, false, true );
				}
            }
        }
        else
        {
			// Without a shooter the weapon's parent stands in as the owner; a weapon with no
			// parent fires every burst shot without an active check, and recoil only applies in
			// the shooter branch.
			if( mPar == null && transform.parent != null ) mPar = transform.parent.gameObject;

			if( mPar != null )
			{
				if( mPar.active )
				{
					if( autoAiming )
					{
						BProjectile bp = mPool.Fire( GetMuzzlePosition(), mNuzzle.rotation, mIgnores );
						bp.mTransform.RotateAround (mNuzzle.transform.position, mNuzzle.right, autoAimAngle + UnityEngine.Random.Range(-mSpread / 2.0f, mSpread / 2.0f) );
					}
					else
					{
						BProjectile bp = mPool.Fire( GetMuzzlePosition(), mNuzzle.rotation, mIgnores );
						bp.mTransform.RotateAround (mNuzzle.transform.position, mNuzzle.right, UnityEngine.Random.Range(-mSpread / 2.0f, mSpread / 2.0f) );
					}
				}
			}
			else if( autoAiming )
			{
				BProjectile bp = mPool.Fire( GetMuzzlePosition(), mNuzzle.rotation, mIgnores );
				bp.mTransform.RotateAround (mNuzzle.transform.position, mNuzzle.right, autoAimAngle + UnityEngine.Random.Range(-mSpread / 2.0f, mSpread / 2.0f) );
			}
			else
			{
				BProjectile bp = mPool.Fire( GetMuzzlePosition(), mNuzzle.rotation, mIgnores );
				bp.mTransform.RotateAround (mNuzzle.transform.position, mNuzzle.right, UnityEngine.Random.Range(-mSpread / 2.0f, mSpread / 2.0f) );
			}
        }
    }

    /// <summary>
    /// Shots spawn at mMuzzlePos, which Initiate must have assigned.
    /// </summary>
    Vector3 GetMuzzlePosition()
    {
        return mMuzzlePos.position;
    }
}
