/*
 * Moves the object back and forth between two waypoints by lerping along a path value from 0 to 1
 * in FixedUpdate, pausing mDelay seconds at each end. In one-way mode, DesinationAdjustment makes
 * it travel out while the player is touching it and return when the player leaves. The jumper
 * option adds a sine arc to the height. Collision callbacks record the player, and each step
 * shifts the player by the mover's own displacement so the player rides along.
 */
using UnityEngine;

public class Mover : MonoBehaviour 
{
	public Transform[] mWayPoints;
	public bool mOnTouch;
	public bool mOneWay;
	public bool mJumper;
	public float mSpeed = 3;
	public float mDelay;
	public float mPreDelay;
	public bool mRandomStart = true;
	
	private float mDelayTimer;
	private bool mTouch;
	private float mPathFollowTime;
	private Transform mPlayer;
	private bool mTurn;
	private Vector3 mPrevPos;
	private bool mStatic;
	private Transform mTransform;
	private bool mDidTrig;
	
	void Start () 
	{
		mTransform = transform;
		// A zero speed marks the mover static, so it skips movement, but the player-carry step in
		// FixedUpdate still runs.
		if (mSpeed == 0)
		{
			mStatic = true;
			return;
		}
		// The component removes itself unless it has exactly two non-null waypoints.
		if (mWayPoints.Length != 2 || !mWayPoints[0] || !mWayPoints[1])
		{
			GameObject.Destroy(this);
			Debug.Log(Time.frameCount + ": Removed a Mover script.");
			return;
		}
		if (mRandomStart)
		{
			// The start point is a seed-based tenth from 0.0 to 0.9; for example, seed 27 gives
			// Repeat 7, so the object starts 70% of the way along.
			mPathFollowTime = Mathf.Repeat(GlobalAccess.GetSeedInt(), 10) / 10;
			mTransform.position = Vector3.Lerp(mWayPoints[0].position, mWayPoints[1].position, mPathFollowTime);
		
		}
		else
		{
			mPathFollowTime = 0;
		}
	}
	
	void FixedUpdate () 
	{
		if (!mStatic)
		{
			DesinationAdjustment();
			Movement();
			if (mJumper)
				JumpAdjustment();
		}
		// Adds the mover's displacement since the previous step to the player, so a player
		// standing on it is carried.
		if (mPlayer)
			mPlayer.position += (mTransform.position - mPrevPos);
		
		mPrevPos = mTransform.position;
	}
	
	void JumpAdjustment()
	{
		// Maps the x progress between the waypoints onto half a sine wave, which is 0 at both ends
		// and 1 at the midpoint; halfway gives sin(π/2), raising the object one unit above
		// waypoint 0.
		float xPos = mTransform.position.x - mWayPoints[0].position.x;
		float div = Mathf.Abs(mWayPoints[0].position.x - mWayPoints[1].position.x);
		// When both waypoints share the same x, the code logs the top-level object's name instead
		// of dividing.
		if (div == 0)
		{
			Transform top = mWayPoints[0];
			while (top.parent != null) top = top.parent;
			Debug.Log(Time.frameCount +": Oohhhh shit! DIVISION BY ZERO! The object is called" + top.gameObject.name);
		}
		else
		{
			float xVal = xPos / div * Mathf.PI;
			xVal = Mathf.Sin(xVal);
			
			Vector3 pos = mTransform.localPosition;
			pos.y = mWayPoints[0].localPosition.y  + xVal;
			mTransform.localPosition = pos;
		}
		
	}
	
	void DesinationAdjustment()
	{
		// With a rider, the mover heads out and keeps resetting its delay at the far end so it
		// waits there; without one, it returns and waits at the start.
		if (!mOneWay)
			return;
		
		if (mTouch)
		{
			if (mPathFollowTime <= 0)
				mTurn = false;
			else if (mPathFollowTime >= 1)
				mDelayTimer = mDelay;
		}
		else // Not touching
		{
			if (mPathFollowTime <= 0)
				mDelayTimer = mDelay;
			else if (mPathFollowTime >= 1)
				mTurn = true;
		}
	}
	
	void Movement()
	{
		if (mDelayTimer > 0)
		{
			mDelayTimer -= Time.deltaTime;
			return;
		}
		else
		{
			// Speed is in path fractions per second, so a speed of 3 crosses the whole path in
			// about a third of a second; mTurn reverses the direction.
			mPathFollowTime += Time.fixedDeltaTime * mSpeed * ((mTurn) ? -1 : 1);
			// Clamps at either end, flips the direction and starts the end-point pause.
			if (mPathFollowTime >= 1)
			{
				mPathFollowTime = 1;
				mTurn = true;
				mDelayTimer = mDelay;
			}
			else if (mPathFollowTime <= 0)
			{
				mPathFollowTime = 0;
				mTurn = false;
				mDelayTimer = mDelay;
			}
			mTransform.position = Vector3.Lerp(mWayPoints[0].position, mWayPoints[1].position, mPathFollowTime);
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.CompareTag("Player") && tag != "Lethal" )
		{
			// Only a contact whose first normal has y below -0.9 counts as touching.
			if (collision.contacts[0].normal.y < -0.9f)
			{
				mTouch = true;
				mPlayer = collision.gameObject.transform;
				mDidTrig = true;
				// If the mover is parked at an end, the pre-delay replaces the current pause
				// before it sets off.
				if (mPathFollowTime >= 1 || mPathFollowTime <= 0)
				{
					mDelayTimer = mPreDelay;
				}
			}
		}
	}
	
	void OnCollisionStay(Collision collision)
	{
		// Retries the enter logic while contact persists until it succeeds once, for example when
		// the player slides from a side contact onto the top.
		if (collision.gameObject.CompareTag("Player") && !mDidTrig)
		{
			OnCollisionEnter(collision);
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.CompareTag("Player"))
		{
			mTouch = false;
			mPlayer = null;
			mDidTrig = false;
		}
	}
}
