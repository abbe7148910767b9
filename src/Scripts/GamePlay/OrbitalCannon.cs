/*
 * Moves a hazard along the x axis behind the player, following a height curve. It waits before
 * starting and reports proximity as camera shake and louder sound. The last instance to wake is
 * the static one that Reset acts on.
 */
using UnityEngine;

public class OrbitalCannon : MonoBehaviour
{


	public float mSpeed = 4;

	public float mStartOffset = -10;

	public float mEffectWait = 1.5f;
	private float mEffectWaitTimer;

	public float mEffectIncreaseDistance = 5;

	public float mMinShake = 1;
	public float mMaxShake = 3;

	public float mMinVolume = 0.3f;
	public float mMaxVolume = 1;
	public AudioSource mSound;

	private Transform mTrans;
	private float mX;

	private static OrbitalCannon Local;

	private float mDist;

	void Awake()
	{
		Local = this;
		mTrans = transform;
		mX = mStartOffset;
		mTrans.position = new Vector3(mX, 0, 0);
		mEffectWaitTimer = mEffectWait;
		mSound.loop = true;
		mSound.Stop();

		// Starts just slower than the player. Update later replaces this value every frame.
		mSpeed = Player.Local.mSpeed - 1.2f;
	}

	void Update()
	{
		if(mEffectWaitTimer > 0)
		{
			mEffectWaitTimer -= Time.deltaTime;
			if(mEffectWaitTimer <= 0)
			{
				mSound.Play();
			}
			return;
		}

		mX += Time.deltaTime * mSpeed;

		mTrans.position = new Vector3(mX, ZBitHandler.mHCurve.Evaluate(mX), 0);

		mDist = Mathf.Abs(mX - Player.Position.x);
		if(mDist < mEffectIncreaseDistance)
		{
			// Closeness is converted to 0 at the edge of the range and 1 at the player.
			mDist = 1 - (mDist / mEffectIncreaseDistance);
			SmoothFollow2D.Shake(Mathf.Lerp(mMinShake, mMaxShake, mDist), false);
			mSound.volume = Mathf.Lerp(mMinVolume, mMaxVolume, mDist);
		}
		else
		{
			SmoothFollow2D.Shake(mMinShake, false);
			mSound.volume = mMinVolume;
		}


		mDist = Mathf.Abs(Player.Position.x - mX);
		// Lerp clamps t, so within 4.5 units the speed is 4. At 10 or more units t=0.55: with
		// player speed 5 that gives 4+0.55×6=7.3.
		mSpeed = Mathf.Lerp(4, Player.Local.mSpeed*2f, (Mathf.Min(mDist, 10) / 10f)-0.45f);
	}

	public static void Reset()
	{
		if(Local != null)
		{
			// Puts the cannon back at its start and restarts the wait, so the sound resumes only
			// after mEffectWait.
			Local.mX = Local.mStartOffset;
			Local.mTrans.position = new Vector3(Local.mX, ZBitHandler.mHCurve.Evaluate(Local.mX), 0);
			Local.mEffectWaitTimer = Local.mEffectWait;
			Local.mSound.Stop();
		}
	}


}
