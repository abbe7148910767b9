/*
 * Drives an enemy turret that wakes when its target comes within range. It waits an activation
 * delay chosen by difficulty, then calls its Weapon's Shoot each frame, turning to track the
 * target if told to follow. Shoot(bool) is public so outside code can fire grouped turrets. A
 * TurretShootEffect is triggered near each shot and re-armed after a successful one.
 */
using UnityEngine;

public class WeaponTurret : MonoBehaviour {
	public Weapon		mWeapon;
	public Transform	mMuzzle;
    public Collider     mOwner;
	public Collider[]	mMoreIgnores;
	public bool			mFollowPlayer;
	public float		mFollowSpeed;
	public float		mActiveDistance = 15f;
	public float		mEasyActivationTime;
	public float		mHardActivationTime;
	public int			mShootEffectSoundIndexEW = -1;
	public int			mAlarmSoundIndex = -1;
	public float		mAlarmChance = 0.3f;
	float				mActTimer;
	bool				mActiveAttack;
	bool				mShooting = true;
	
	Transform			mTrans; // Transform reference
	bool				mLockFollow;
	Quaternion			mLockRot;
	Quaternion			mStartRot;
	bool				mMoveToStartRot;
	
	public TurretShootEffect mShootEffect;
	
	bool				mPartOfGroup;
	
	public bool			IMINTHESTORE;
	
	void Start () {
		mTrans = transform;
		mStartRot = mTrans.localRotation;
		// Squared once so range checks compare against SqrMagnitude; e.g. 15 becomes 225, and a
		// target 14 units away (196) is in range. Zero or less turns the check off.
		mActiveDistance *= mActiveDistance;
		
		// Store turrets stop here, so no target is set and the weapon is neither copied nor
		// initiated.
		if (IMINTHESTORE)
			return;
		
		if (!mTarget) // If null, set player as target
			mTarget = Player.mLocalTransform;
		
		if (mWeapon) {
			mWeapon = Instantiate(mWeapon) as Weapon;
			mWeapon.mNuzzle = mMuzzle ? mMuzzle : transform;
			mWeapon.Initiate(this, mOwner);
			
            if (GenerationTable.Root)
				mWeapon.transform.parent = GenerationTable.Root;
        }
	}
	
	void OnEnable() {
		if (mWeapon)
			mWeapon.mTimer = mWeapon.mCooldown;
	}
	
	/// <summary>
	/// When no weapon was assigned, this takes one from the children and initiates it like Start
	/// does, without copying it.
	/// </summary>
	private void FindWeapon() {
		
		if (mWeapon == null) {
			mWeapon = mTrans.GetComponentInChildren<Weapon>();
			
			if (mWeapon != null) 
			{
				mWeapon.mNuzzle = mMuzzle == null ? transform : mMuzzle;
				mWeapon.Initiate(this, mOwner);
				
				if (GenerationTable.Root)
				    mWeapon.transform.parent = GenerationTable.Root;
			}
			
		}
	}
	
	public Transform	mTarget {
		get; set;
	}
	
	public bool PartOfGroup {
        set {
			mPartOfGroup = value;
		}
	}

	public bool IsShooting {
		get { return mShooting; }
	}
	
	void Update () {
		if(Player.Dead)
			return;
		
		if (mWeapon == null) {
			FindWeapon();
		}
		
		// After StopFollow the turret turns back to its start rotation at mFollowSpeed degrees per
		// second, or 90 if that is zero.
		if (mMoveToStartRot && !mFollowPlayer) {
			if (Time.deltaTime != 0)
				mTrans.localRotation = Quaternion.RotateTowards(mTrans.localRotation, mStartRot, Time.deltaTime * (mFollowSpeed != 0 ? mFollowSpeed : 90));
		}
		
		if (mActiveDistance > 0 && mTarget != null) {
			// Leaving range resets mActiveAttack, so coming back starts a fresh delay and alarm
			// roll.
			if (Vector3.SqrMagnitude(mTarget.position - mTrans.position) > mActiveDistance) {
				mActiveAttack = false;
				return;
			}
		}
		
		if (StateManager.GameOn || Player.IsTest) {
			if (mLockFollow) {
				mTrans.rotation = mLockRot;
			} else if(mFollowPlayer) {
				FollowTarget();
			}
		}
		
		if (!mActiveAttack) {
			mActiveAttack = true;
			mActTimer = GlobalAccess.LevelDifficulty == LevelDifficulties.Easy ? mEasyActivationTime : mHardActivationTime;
			
			if (mAlarmSoundIndex != -1 && Random.Range(0f, 1f) < mAlarmChance)
				SoundManager.Play(mAlarmSoundIndex);
		} else {
			if (mActTimer > 0) {
				mActTimer -= Time.deltaTime;
			} else if(mWeapon && !mPartOfGroup && mShooting){
				Shoot(true);
			}
		}
		
		if (mShootEffect != null && mWeapon != null && !mShootEffect.EffectDone) {
		    // Fires once mWeapon.mTimer falls to mShootEffect.mTiming or below, and only once
		    // until Shoot clears EffectDone.
		    if ((mWeapon.mTimer - mShootEffect.mTiming) <= 0.0f) {
                if (mShootEffectSoundIndexEW > -1) {
					SoundManager.PlayEW(mShootEffectSoundIndexEW);
				}

                mShootEffect.Shoot();
                mShootEffect.EffectDone = true;
            }
		}
	}
	
	public void FollowTarget() {
		
		if (mTarget == null) {
			return;
		}

        // Boss turrets use Vector3.back as up, then turn -90 degrees about their up axis. A zero
        // mFollowSpeed snaps straight to the target.
        if (StateManager.IsBoss)
        {
            mTrans.rotation = mFollowSpeed == 0 ? 
                Quaternion.LookRotation(mTarget.position - mTrans.position, Vector3.back) : 
                Quaternion.RotateTowards(mTrans.rotation, Quaternion.LookRotation(mTarget.position - mTrans.position, Vector3.back), mFollowSpeed * Time.deltaTime);
            mTrans.Rotate(mTrans.up, -90f);
        }
        else
        {
            // LookRotation of a zero vector has no direction, so this is skipped when the target
            // sits on the turret.
            if (mTarget.position == mTrans.position || Time.deltaTime == 0)
                return;
            mTrans.rotation = mFollowSpeed == 0 ?
                Quaternion.LookRotation(mTarget.position - mTrans.position) :
                Quaternion.RotateTowards(mTrans.rotation, Quaternion.LookRotation(mTarget.position - mTrans.position), mFollowSpeed * Time.deltaTime);
        }
	}
	
	public void LockFollow(bool Lock) {
		mLockFollow = Lock;
		mLockRot = mTrans.rotation;
	}
	
	public void Shoot(bool useActiveDistance) {
		if (mWeapon == null) {
			FindWeapon();
		}
		
		if (mWeapon == null) {
			return;
		}
		
		if (IMINTHESTORE) {
			mWeapon.Shoot(mMoreIgnores);
			return;
		}
		
		// mShooting is not checked here; with the range check on, a missing target means no shot.
		if (!useActiveDistance){
			Shoot();
		} else if (mTarget != null) {
			if (Vector3.SqrMagnitude(mTarget.position - mTrans.position) <= mActiveDistance || mActiveDistance <= 0) {
				Shoot();
			}
		}
	}
	
	void Shoot() {
        // Plays the effect unless Update already did, then re-arms it for the next shot.
        if (mWeapon.Shoot(mMoreIgnores)) {
			if (mShootEffect != null) {
				if (!mShootEffect.EffectDone)
					mShootEffect.Shoot();
				
				mShootEffect.EffectDone = false;
			}
		}
	}
	
	public void StartFollow() {
		mFollowPlayer = true;
		mMoveToStartRot = false;
	}

	public void StopFollow() {
		mFollowPlayer = false;
		mMoveToStartRot = true;
	}

	public void SetShootState(bool state) {
		mShooting = state;
	}
}
