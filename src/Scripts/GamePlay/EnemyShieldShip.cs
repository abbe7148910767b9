/*
 * Alternates an enemy between a shielded phase and an exposed phase on timers. The first Update
 * flips the shield up, because the timer starts at zero and the state starts false. While shielded
 * the ship is invulnerable and keeps moving, and its turret follows and fires for a window. While
 * exposed it stops moving. Each frame also blends a looping shield sound and animates back and
 * front parts between the two phases.
 */
using UnityEngine;

public class EnemyShieldShip : Enemy
{

	public float mShieldUpTime = 5;
	public float mShieldDownTime = 3;
	public float mStartShooting = 0.5f;
	public float mShootingTime = 2;

	public float mTransitionSpeed = 1;



	public GameObject[] mShieldObjects;
	public AudioSource mShieldAudioEmitter;
	private float mAudioVolume;
	public float mSoundMaxDistance = 13;
	public float mSoundMinDistance = 5;

	private float mShieldTimer;
	private bool mShieldState = false;
	public WeaponTurret mTurret;

	private float mShootTimer;

	private float mCurrentVolume = 0;

	public float mChangeSpeed = 3;
	public Transform mFront;
	public Transform mBack;
	public ParticleEmitter mCooldownSmoke;
	public float mBackZChange = -0.012f;
	private float mBackStartZ = -0.035f;
	private float mFrontStartAngle = 0;
	public float mFrontAngleChange = 30;

	private float mAnimTimer;

	private Vector3 mWorkVector;
	protected override void Awake()
	{
		base.Awake();
		mTurret.PartOfGroup = true;
		mAudioVolume = mShieldAudioEmitter.volume;
		// The distances are squared once here because Update compares them against a squared
		// distance, which avoids a square root.
		mSoundMaxDistance *= mSoundMaxDistance;
		mSoundMinDistance *= mSoundMinDistance;
	}

	protected override void Update()
	{
		base.Update();
		mShieldTimer -= Time.deltaTime;
		if(mShieldTimer <= 0)
		{
			// Timers are reset on each flip: 5 seconds up, then 3 seconds down, and so on.
			mShieldState = !mShieldState;

			mStopMoving = !mShieldState;
			mInvulnerable = mShieldState;
			for(int i = 0; i < mShieldObjects.Length; i++)
			{
				if(mShieldObjects[i] != null)
				{
					mShieldObjects[i].active = mShieldState;
				}
			}

			mShieldTimer = (mShieldState ? mShieldUpTime : mShieldDownTime);
			// A negative start delays fire. With 0.5 and 2, the turret shoots from 0.5 to 2.5
			// seconds after the shield rises.
			mShootTimer = -mStartShooting;

			if(mShieldState)
			{
				mTurret.StartFollow();
			}
			else
			{
				mTurret.StopFollow();
			}
		}

		if(mShieldState)
		{
			mShootTimer += Time.deltaTime;
		}
		if(mShootTimer >= 0 && mShootTimer <= mShootingTime && mShieldState)
		{
			mTurret.Shoot(true);
		}


		if(mShieldAudioEmitter != null)
		{
			if(!mShieldAudioEmitter.isPlaying && mShieldAudioEmitter.enabled && mShieldAudioEmitter.gameObject.active)
				mShieldAudioEmitter.Play(); 

			if(!mShieldState && mCurrentVolume > 0)
			{
				mCurrentVolume -= Time.deltaTime * mTransitionSpeed;
			}
			if(mShieldState && mCurrentVolume < mAudioVolume)
			{
				mCurrentVolume += Time.deltaTime * mTransitionSpeed;
			}

			// Both distances are squared here. With min 5 and max 13 (25 and 169), anything within
			// 5 units scales volume by 1-25/169≈0.85, and anything at 13 units or more is silent.
			mShieldAudioEmitter.volume = mCurrentVolume * (1 - Mathf.Clamp01(Mathf.Max(Vector3.SqrMagnitude(Player.Position - mTrans.position), mSoundMinDistance) / mSoundMaxDistance));
		}

		if((mAnimTimer < 1 && !mShieldState) || (mAnimTimer > 0 && mShieldState))
		{
			// Opening runs at twice the speed of closing. The timer may overshoot 0 or 1, but the
			// clamps below absorb it.
			mAnimTimer += Time.deltaTime * mChangeSpeed * (mShieldState ? -2 : 1);
			mWorkVector = mBack.localPosition;
			// The back slides during the first half of the timer, and the front tilts during the
			// second half.
			mWorkVector.z = Mathf.Lerp(mBackStartZ, mBackStartZ + mBackZChange, Mathf.Clamp01(mAnimTimer * 2f));
			mBack.localPosition = mWorkVector;

			mWorkVector = mFront.localRotation.eulerAngles;
			mWorkVector.x = Mathf.Lerp(mFrontStartAngle, mFrontStartAngle + mFrontAngleChange, Mathf.Clamp01(mAnimTimer * 2f - 1f));

			mFront.localRotation = Quaternion.Euler(mWorkVector);

			mCooldownSmoke.emit = (!mShieldState && mAnimTimer >= 0.6f);
		}

	}
}
