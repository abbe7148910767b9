/*
 * Drives a damageable enemy. Awake scales health by difficulty, squares the distance thresholds,
 * clones the death effects and registers the enemy. Update then moves it along the mPath waypoints
 * with an acceleration ramp, slows it near the player, bobs it vertically and tilts it. Damage
 * lowers mCurHP, refreshes the smoke emitters and calls Die on the hit that crosses zero; Die
 * deactivates the enemy, plays effects, drops loot and reports the kill. Restore and Deactivate
 * switch the object through the Deactivatable added in Awake. Setting mHasStateMachine or mIsBoss
 * skips the built-in movement.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public float mHP = 1;
	public float mSpeed = 5;
	public float mAcceleration = 2;
	public float mWobbleRange = .3f;
	public bool mIsGround;
	public float mDeathCamShake = 1;

	public Transform[] mPath;
	
	public Blinking mFlasher;
	public float mStartSmoke = .5f;
	public float mMinEmission = 3, mMaxEmission=15;
	public Transform mTrans {get;protected set;}
	
	public float mStopDistance = 2.25f;
	public float mSlowdownDistance = 3.15f;
	protected bool mRegisterDeath = true;
	
	protected bool mStopMoving;
	private int mCurPathTarget;
	private float mPrevDist;
	protected Vector3 mRealPos;
	protected Deactivatable mDeact;
    public bool mInvulnerable;
	
	public EnemyDeathEffect[] mDeathEffects;
	
	protected bool mInitiatedFlash;
	
	public EnemyRagdoller mRagdoll;
	
	[HideInInspector]
	public bool mHasStateMachine;
	
	public int mOverrideLevel = -1;
	
	public Loot mLoot
		{get;set;}
			
	private Standable mStandable;

	// Use this for initialization
	protected virtual void Awake () {
		// -1 means the level comes from Progression.StageLevel; any other inspector value is kept.
		if (mOverrideLevel == -1)
			mOverrideLevel = Progression.StageLevel;
		
		Register();
		
		// Both thresholds are squared once here because Update compares them with squared
		// magnitudes: the default 3.15 becomes 9.9225 and 2.25 becomes 5.0625.
		mSlowdownDistance *= mSlowdownDistance;
		mStopDistance *= mStopDistance;
		
		this.IsTurret = false;
		
		gameObject.layer = GlobalAccess.EnemyLayer;
		
		mTrans = transform;
		
		if (mTrans.parent != null)
			mParent = mTrans.parent.gameObject;
		
		// mRealPos is the path position without the vertical wobble; Update moves from it so the
		// bob offset never accumulates.
		mRealPos = mTrans.position;
		mDeact = gameObject.AddComponent<Deactivatable>();
        mDeact.mResetAtRestart = false;
		
		// On hard difficulty, max health rises by half before mCurHP copies it, so 4 becomes 6.
		mHP*= GlobalAccess.LevelDifficulty == LevelDifficulties.Hard ? 1.5f : 1;
		mCurHP = mHP;
		// The inspector value is the number of seconds needed to reach top speed, and this turns
		// it into speed gained per second. Speed 5 with value 2 gives 2.5 per second, so full
		// speed takes 2 seconds.
		mAcceleration = 1/mAcceleration*mSpeed;
		
		if (mPath.Length > 0)
			mMoveDir = mPath[mCurPathTarget].position - mTrans.position;
		else
			mMoveDir = Vector3.zero;
		
		for (int i = 0 ; i < mDeathEffects.Length ; i++)
		{
			if (mDeathEffects[i] != null)
			{
				// Each prefab slot is replaced by its own instance under GenerationTable.Root, so
				// the effect is not a child of this enemy.
				mDeathEffects[i] = Instantiate(mDeathEffects[i]) as EnemyDeathEffect;
				mDeathEffects[i].transform.parent = GenerationTable.Root;
			}
		}
		
		UpdateSmoke();
		
		if (mRegisterDeath)
		{
			LevelRestorer.RegisterEnemy(this);
		}

		mStandable = GetComponentInChildren<Standable>();
	}
    
    public bool IsTurret {get; protected set;}
	
	public virtual void Deactivate()
	{
		if (mStandable != null)
		{
			mStandable.Disengage();
		}
		
		// The first two deactivations also make the Deactivatable collect child objects; later
		// calls only switch its state.
		if (mFirstDeacts > 0)
		{
			mDeact.CollectKids();
			mFirstDeacts--;
		}
		mDeact.SetState(false);
	}
	
	public virtual void SetPath(Transform[] path)
	{
		mPath = path;
		if (path.Length == 0)
			return;
		
		// Starts at a random waypoint. mPrevDist is set to twice the squared distance so the first
		// frame cannot count as arriving.
		mCurPathTarget = Random.Range(0, mPath.Length);
		
		if (mPath.Length > 0)
			mMoveDir = mPath[mCurPathTarget].position - mTrans.position;
		else
			mMoveDir = Vector3.zero;
		
		mPrevDist = mMoveDir.sqrMagnitude*2;
		mStopMoving = false;
	}
	
	private void OnEnable()
	{
		// The current transform position becomes the unwobbled base each time the object is
		// enabled.
		mRealPos = mTrans.position;
	}
	
	public virtual void Damage(float damage)
	{
		if (mInvulnerable)
			return;
		
		if (mFlasher != null && mCurHP > 0)
		{
			mFlasher.Blink(Color.red);
		}
		
		// Die runs only on the hit that takes health from above zero to zero or below; the damage
		// is still subtracted afterwards.
		if (mCurHP-damage <= 0 && mCurHP > 0)
			Die();
		mCurHP-=damage;
		UpdateSmoke();
	}
	
	public float mCurHP
		{get;set;}
	
	public int mVoiceDeathIndex = -1;
	[HideInInspector]
	public bool mJustDied;
	public virtual void Die()
	{
		mJustDied = true;
		
		mCurHP = 0;
		Deactivate();
		if (mRagdoll != null)
			mRagdoll.Force();
		
		if (!mSkipDFX)
			DeathEffects();
		
		if (mLoot != null)
		{
			mLoot.Activate(mTrans.position);
		}
		
		SoundManager.Play(5);
		if (mDeathCamShake > 0)
			SmoothFollow2D.Shake(mDeathCamShake, false);
		
		// Nothing here clears mReportedDeath, so each instance reports at most one kill, even
		// after Restore.
		if (!mReportedDeath)
		{
			mReportedDeath = true;
			AchievementSystem.ReportEnemyKilled();
		}
	}
	
	private bool mReportedDeath;
	protected void DeathEffects()
	{
		for (int i = 0 ; i < mDeathEffects.Length ; i++)
		{
			if (mDeathEffects[i] != null)
			{
				mDeathEffects[i].Activate(mTrans.position+Vector3.back);
			}
		}
	}
	
	protected virtual void Update () 
	{
		if (mCurHP <= 0)
			Deactivate();
		
		// Loot stays hidden while the enemy is updating; Die shows it through Activate.
		if (mLoot != null)
			mLoot.SetState(false);
		
		// An airborne enemy follows its parent. If the parent goes inactive, the enemy deactivates
		// too. An enemy with no parent in Awake takes the first parent it later gets.
		if (!mIsGround)
		{
			if (mParent != null)
			{
				if (!mParent.active)
				{
					Deactivate();
					
					if (mLoot != null)
						mLoot.SetState(false);
				}
			}
			else
			{
				if (mTrans.parent != null)
					mParent = mTrans.parent.gameObject;
			}
		}
		
		if (mHasStateMachine || mIsBoss)
			return;
		// Flips every frame. The turning and tilt below run only on alternate frames, with a
		// doubled delta time so the rates hold.
		mUpdateHalf = !mUpdateHalf;
		
		mDTime = Time.deltaTime;
		
		if ( mCurSpeed < mSpeed)
		{
			mCurSpeed+=mAcceleration*mDTime;
			if (mCurSpeed > mSpeed)
				mCurSpeed = mSpeed;
			mSpeedRatio = mCurSpeed/mSpeed;
		}

		if (!mStopMoving)
		{
			if (mPath.Length == 0)
			{
				mTiltV.x = 0;
				mTiltV.z = 0;
				mTrans.rotation = Quaternion.Euler(mTiltV);
			}
			else
			{
				mTrans.position = mRealPos;
				
				float speed = mCurSpeed;
				
				if (mSlowCloseToPlayer)
				{
					// Squared distance to the player. Inside mStopDistance the enemy halts; inside
					// mSlowdownDistance speed scales linearly. With the defaults, a value of 7.44
					// gives about 75% speed.
					mTempMag = Vector3.SqrMagnitude(mRealPos-Player.Position);
					if (mTempMag < mStopDistance)
					{
						speed = 0 ;
					}
					else if (mTempMag < mSlowdownDistance)
					{
						speed*= mTempMag/mSlowdownDistance;
					}
					mSpeedRatio = speed/mSpeed;
				}
				
				if (mPath.Length != 0)
				{
					mPrevPos = mTrans.position;
					// Moves along mMoveDir, which is fixed when the waypoint is chosen, so arrival
					// is detected by the distance no longer shrinking.
					mRealPos = Vector3.MoveTowards(mTrans.position, mTrans.position+mMoveDir, speed*mDTime);
					mDir = mPath[mCurPathTarget].position-mRealPos;
				}
				
				float rem = mDir.sqrMagnitude;
				
				// When the squared distance stops falling, the next waypoint is chosen, wrapping
				// to 0. A path with a single waypoint stops the enemy for good.
				if (rem >= mPrevDist)
				{
					if (mPath.Length <= 1)
						mStopMoving = true;
					
					mXDir = mTrans.position.x-mPrevPos.x;
					
					mPrevPoint = mCurPathTarget;
					mCurPathTarget++;
					
					if (mCurPathTarget >= mPath.Length)
						mCurPathTarget = 0;
					
					mMoveDir = mPath[mCurPathTarget].position-mRealPos;
					
					mPrevDist = mMoveDir.sqrMagnitude;

					// If horizontal travel reverses at this waypoint, speed drops to zero and the
					// acceleration ramp runs again.
					if (mXDir < 0 && mPath[mCurPathTarget].position.x > mPath[mPrevPoint].position.x)
					{
						mCurSpeed = 0;
					}
					else if (mXDir > 0 && mPath[mCurPathTarget].position.x < mPath[mPrevPoint].position.x)
					{
						mCurSpeed = 0;
					}
				}
				else
				{
					mPrevDist = rem;
				}
			}
		}
		// Maps the ratio into 0.1..1 so wobble and tilt never freeze: 0 becomes 0.1 and 0.5
		// becomes 0.55.
		mSpeedRatio = Mathf.Lerp(.1f, 1, mSpeedRatio);
		
		mWobTimer+=mWobbleSpeed*mSpeedRatio*mDTime;
		
		// mWobTimer ping-pongs between -1 and 1, and mWobbleSpeed flips sign at each end; the
		// timer samples the mWobble curve.
		if (mWobTimer < -1)
		{
			mWobTimer = -1;
			mWobbleSpeed = Mathf.Abs(mWobbleSpeed);
		}
		else if (mWobTimer > 1)
		{
			mWobTimer = 1;
			mWobbleSpeed = -Mathf.Abs(mWobbleSpeed);
		}
		
		mTrans.position = mRealPos+Vector3.up*mWobble.Evaluate(mWobTimer);
		
		
		if (mUpdateHalf)
			return;
		
		mDTime*=2;
		
		// Y rotation stays within 180..360. It turns at mYTurnSpeed degrees per second toward 180
		// when the player is to the right and toward 360 when the player is to the left.
		if (mTiltV.y > 180 && Player.Position.x > mTrans.position.x)
		{
			if (mTiltV.y > 360 || mTiltV.y <= 0)
			{
				mTiltV.y = 360;
			}
			mTiltV.y-= mDTime*mYTurnSpeed;
			if (mTiltV.y <= 180)
			{
				mTiltV.y = 180;
			}
		}
		else if (mTiltV.y < 360 && Player.Position.x < mTrans.position.x)
		{
			if (mTiltV.y < 180)
			{
				mTiltV.y = 180;
			}
			mTiltV.y+= mDTime*mYTurnSpeed;
			if (mTiltV.y >= 360)
			{
				mTiltV.y = 360;
			}
		}
		
		if (mPath.Length > 0)
		{
			if (mDir.x < 0 && mTilt > -1)
			{
				mTilt -= mTiltSpeed*mSpeedRatio*mDTime;
			}
			else if (mDir.x > 0 && mTilt < 1)
			{
				mTilt += mTiltSpeed*mSpeedRatio*mDTime;
			}
			
			mSideTilt+=mSideTiltSpeed*mSpeedRatio*mDTime;
			if (mSideTilt < -1)
			{
				mSideTilt = -1;
				mSideTiltSpeed = Mathf.Abs(mSideTiltSpeed);
			}
			else if (mSideTilt > 1)
			{
				mSideTilt = 1;
				mSideTiltSpeed = -Mathf.Abs(mSideTiltSpeed);
			}
			
			// Roll comes from mTiltCurve at the current lean and is mirrored when Y is above 90;
			// pitch comes from mSideTiltCurve.
			mTiltV.z = (mTiltV.y > 90 ? -1 : 1)*mTiltCurve.Evaluate(mTilt);
			mTiltV.x = mSideTiltCurve.Evaluate(mSideTilt);
			mTrans.rotation = Quaternion.Euler(mTiltV);
		}
	}
	
	protected Vector3 mDir;
	
	protected float mTilt;
	
	public AnimationCurve mTiltCurve;
	public AnimationCurve mSideTiltCurve;
	public bool mSlowCloseToPlayer = true;
	protected float mCurSpeed;
	private int mPrevPoint;
	private Vector3 mPrevPos;
	private float mXDir;
	public float mTiltSpeed = 60;
	/// <summary>
	/// Starts outside -1..1, so the first tilt update clamps it to 1 and reverses mSideTiltSpeed.
	/// </summary>
	protected float mSideTilt = 10;
	public float mSideTiltSpeed = 23;
	private Vector3 mMoveDir;
	public AnimationCurve mWobble;
	public float mWobbleSpeed = 1;
	public float mYTurnSpeed = 360*2;
	protected float mWobTimer;
	protected bool mSkipDFX;
	protected Vector3 mTiltV = Vector3.zero;
	
	public virtual void Restore()
	{
		mJustDied = false;
		// A living enemy returns at full health. A dead one stays off, turrets excepted, and its
		// loot is switched off and then on.
		if (mCurHP > 0)
		{
			mDeact.SetState(true);
			mCurHP = mHP;
		}
		else
		{
			if (!IsTurret)
				Deactivate();
			
			if (mLoot != null)
			{
				mLoot.SetState(false);
				mLoot.SetState(true);
			}
		}
		UpdateSmoke();
	}
	public bool mIsBoss;
	
	private float hpRatio;
	
	private void UpdateSmoke()
	{
		if (mDamageSmokes == null)
			return;
		
		// Smoke starts at mStartSmoke of max health and thickens as health falls. With 0.5, 3 and
		// 15, a ratio of 0.25 gives 1-0.5 = 0.5, so 9 for both emission bounds.
		hpRatio = mCurHP/mHP;
		
		for (int i = 0 ; i < mDamageSmokes.Length; i++)
		{
			if (mDamageSmokes[i] == null)
				continue;
			mDamageSmokes[i].emit = hpRatio <= mStartSmoke;
			
			if (mDamageSmokes[i].emit)
			{
				mDamageSmokes[i].minEmission = Mathf.Lerp(mMinEmission, mMaxEmission, 
					1-(hpRatio/mStartSmoke));
				mDamageSmokes[i].maxEmission = mDamageSmokes[i].minEmission;
			}
			else
			{
				mDamageSmokes[i].ClearParticles();
			}
		}
	}
	
	public ParticleEmitter[] mDamageSmokes
		;
	
	protected GameObject mParent;

    private int mFirstDeacts = 2;
    private bool mUpdateHalf = true;
    private float mDTime;
    private float mSpeedRatio = 1;
    private float mTempSpeed;
    private float mTempMag;
    private bool mRegistered = false;
    public void Register()
    {
        // Register is public, so this flag keeps EnemyTracker from receiving the same enemy twice.
        if (mRegistered)
        {
            return;
        }
        EnemyTracker.Register(this);
        mRegistered = true;
    }
}
