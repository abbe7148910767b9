/*
 * Drives a menu drone that drifts after an orbit point and, on a timer, flies to a point of
 * interest, faces it, then drifts again. UpdateMovement counts mInterestTimer down, alternating
 * between picking an interest and dropping it, and steers by changing the rigidbody velocity. The
 * fin controller follows the resulting speed. A click either forces a fresh first pick with a
 * greeting sound on arrival or, at that pick, starts a timed spin with a happy or occasional derp
 * face. SpakkFaceGroup holds one mood's face materials.
 */
using UnityEngine;

[System.Serializable]
public class SpakkFaceGroup
{
	public Material[] mFaces = null;

	public Material GetRandom()
	{
		// Integer Random.Range excludes the upper bound, giving an index 0..Length-1; ChangeMood
		// checks Length first because an empty array would have no valid index.
		return mFaces[Random.Range(0, mFaces.Length)];
	}

	public int Length { get { return mFaces.Length; } }
}

public class MenuSpakk : MonoBehaviour 
{
	public OrbitPoint mOrbit = null;
	public float mMoveSpeed = 10.0f;
	public float mHappyTime = 2.0f;
	public float mDerpChance = 0.1f;
	public DroneFinController mFinController = null;
	public AnimationCurve mRotationSpeed = null;

	private Transform mFollowTarget = null;
	public MeshRenderer mFace = null;
	public SpakkFaceGroup[] mFaces = null;
	public SpakkInterest[] mInterestMain = null;
	public SpakkInterest[] mInterestPlay = null;
	private SpakkInterest mCurrentInterest = null;

	private Transform mTransform = null;
	private Rigidbody mBody = null;
	private float mInterestTimer = 0.0f;
	private bool mDoFirstPick = false;
	private bool mIsFirstPick = false;
	private bool mPlayedGreet = false;
	private float mSpakkTimer = 0.0f;

	void Awake()
	{
		mTransform = transform;
		mBody = rigidbody;
		mDoFirstPick = true;
		// The first pick comes two seconds after the timer starts running, and the timer only runs
		// once the orbit point is low enough.
		mInterestTimer = 2.0f;
	}

	// Update is called once per frame
	void Update () 
	{
		UpdateMovement();
	}

	void OnEnable()
	{
		mDoFirstPick = true;
		mCurrentInterest = null;
		mInterestTimer = 2.0f;
	}

	void UpdateMovement()
	{
		// Don't bother updating physics if we're not there yet.
		if(mOrbit.Point.position.y > -7.5f)
		{
			// While the orbit point is above -7.5 on y the drone is held still and no timers
			// advance.
			mBody.velocity = Vector3.zero;
			return;
		}

		mInterestTimer -= Time.deltaTime;
		if(mInterestTimer <= 0.0f)
		{
			// Expiry alternates: with no interest one is picked (5 s for a first pick, otherwise
			// 3..5 s); with one, it is dropped and the drone wanders for 6..10 s.
			if(mCurrentInterest == null)
			{
				PickInterest();
				if(mDoFirstPick)
				{
					mInterestTimer = 5.0f;
					mDoFirstPick = false;
				}
				else
				{
					mIsFirstPick = false;
					mInterestTimer = Random.Range(3.0f, 5.0f);
				}
			}
			else
			{
				mCurrentInterest = null;
				mIsFirstPick = false;
				mInterestTimer = Random.Range(6.0f, 10.0f);
			}
		}

		if(mCurrentInterest == null)
			RandomMovement();
		else InterestMovement();

		// Fins respond to the squared speed.
		mFinController.Adjust(mBody.velocity.sqrMagnitude);
	}
	
	Vector3 mDist = Vector3.zero;
	void RandomMovement()
	{
		if(mFollowTarget == null)
			mFollowTarget = mOrbit.Point;
		mDist = mFollowTarget.position - mTransform.position;
		// Beyond one unit from the target the pull adds mMoveSpeed units per second of velocity
		// toward it; within one unit no force is added.
		if(mDist.sqrMagnitude > 1.0f)
			mBody.velocity += mDist.normalized * mMoveSpeed * Time.deltaTime;		// Slow until the orbit point catches up.

		if(Time.deltaTime == 0.0f)	// We're paused. Funny?
			return;

		// Spin ora actual direction we're pointed. Interpolate.
		if(mBody.velocity.sqrMagnitude < 0.01f)
			return;

		// Turns at most 360 degrees per second toward the travel direction; the check above skips
		// this below 0.1 units per second.
		mTransform.rotation = Quaternion.RotateTowards(mTransform.rotation, Quaternion.LookRotation(mBody.velocity.normalized, Vector3.up), Time.deltaTime * 360.0f);
	}

	void InterestMovement()
	{
		// I want to be in the middle of the interest!
		mDist = mCurrentInterest.mTrans.position - mTransform.position;
		// Within one unit and not spinning, velocity is damped 3% per frame with a weak pull to
		// the centre; otherwise the drone accelerates toward it, at half rate while spinning.
		if(mDist.sqrMagnitude < 1.0f &&
		   mSpakkTimer <= 0.0f)
		{
			mBody.velocity = mBody.velocity * 0.97f;
			mBody.velocity += mDist.normalized * Time.deltaTime;
			
			// Play the hello sound
			if(mIsFirstPick && !mPlayedGreet)
			{
				// The greeting plays once per first pick, on the first frame within one unit;
				// Click re-arms it.
				mPlayedGreet = true;
				SoundManager.Play(14);
			}
		}
		else mBody.velocity += mDist.normalized * mMoveSpeed * Time.deltaTime * (mSpakkTimer>0.0f?0.5f:1.0f);

		if(Time.deltaTime == 0.0f)	// We're paused. Funny?
			return;

		// Spin towards the thing at an interpolated rate.
		if(mBody.velocity.sqrMagnitude == 0.0f)
			return;

		if(mCurrentInterest.mLookAt == null)
		{
			// mRealRot is the facing without the happy-spin roll: restoring it before turning
			// keeps the roll below from accumulating, since that roll is reapplied fresh each
			// frame.
			mTransform.rotation = mRealRot;
			mRealRot = Quaternion.RotateTowards(mTransform.rotation, Quaternion.LookRotation(mCurrentInterest.mTrans.forward, Vector3.up), Time.deltaTime * 360.0f);
			mTransform.rotation = mRealRot;
		}
		else
		{
			mTransform.rotation = mRealRot;
			mRealRot = Quaternion.RotateTowards(mTransform.rotation, Quaternion.LookRotation(mCurrentInterest.mLookAt.position - mTransform.position, Vector3.up), Time.deltaTime * 360.0f);
			mTransform.rotation = mRealRot;
		}
		
		// Spin around if we're happy
		if(mSpakkTimer > 0.0f)
		{
			mSpakkTimer -= Time.deltaTime;
			// The roll maps the curve at the remaining spin time onto 0..-720 degrees, e.g. a
			// curve value of 0.5 gives -360.
			mTransform.Rotate(Vector3.forward * Mathf.Lerp(0.0f, -720.0f, mRotationSpeed.Evaluate(mSpakkTimer)));
			// Holding the timer at 4 keeps the drone at this interest until the spin ends and four
			// more seconds pass.
			mInterestTimer = 4.0f;
			if(mSpakkTimer <= 0.0f)
				ChangeMood(DroneMood.Normal);
		}
	}

	Quaternion mRealRot;
	void PickInterest()
	{
		mBody.velocity = Vector3.zero;
		// Seeds mRealRot from the current facing so InterestMovement turns from here.
		mRealRot = mTransform.rotation;
		// Uses mInterestMain while the drone is above -7.5 on y, otherwise mInterestPlay; a first
		// pick takes index 0. If the chosen list is empty, mCurrentInterest keeps its old value.
		if(mTransform.position.y > -7.5f &&
		  mInterestMain.Length > 0)
			mCurrentInterest = mInterestMain[mDoFirstPick?0:Random.Range(0, mInterestMain.Length)];
		else if(mInterestPlay.Length > 0)
			mCurrentInterest = mInterestPlay[mDoFirstPick?0:Random.Range(0, mInterestPlay.Length)];
		mIsFirstPick = mDoFirstPick;
	}

	void ChangeMood(DroneMood mood)
	{
		// Face groups are indexed by mood: 0 Normal, 1 Happy, 2 Angry, 3 Sad, 4 Derp, so mFaces
		// needs an entry at each index used.
		switch(mood)
		{
			case DroneMood.Normal:
				if(mFaces[0].Length > 0)
					mFace.material = mFaces[0].GetRandom();
				break;
			case DroneMood.Happy:
				if(mFaces[1].Length > 0)
					mFace.material = mFaces[1].GetRandom();
				SoundManager.Play(15);
				break;
			case DroneMood.Angry:
				if(mFaces[2].Length > 0)
					mFace.material = mFaces[2].GetRandom();
				break;
			case DroneMood.Sad:
				if(mFaces[3].Length > 0)
					mFace.material = mFaces[3].GetRandom();
				break;
			case DroneMood.Derp:
				if(mFaces[4].Length > 0)
					mFace.material = mFaces[4].GetRandom();
				break;
		}
	}

	public void Click()
	{
		// Outside a first pick, a click restarts the greeting: interest 0, greeting re-armed, 6 s
		// before the timer next acts. At a first pick it starts a spin of mHappyTime seconds
		// unless one is already running.
		if(!mIsFirstPick)
		{
			mDoFirstPick = true;
			mPlayedGreet = false;
			mInterestTimer = 6.0f;
			PickInterest();
		}
		else if(mSpakkTimer <= 0.0f)
		{
			mInterestTimer = 4.0f;
			mSpakkTimer = mHappyTime;
			// Float Random.Range includes both bounds, so a chance of 0.1 gives roughly one derp
			// face in ten spins.
			if(Random.Range(0.0f, 1.0f) <= mDerpChance)
				ChangeMood(DroneMood.Derp);
			else ChangeMood(DroneMood.Happy);
		}
	}
}
