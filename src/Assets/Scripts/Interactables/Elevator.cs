/*
 * Moves a platform along a path of points while the player stands on it. Awake turns the points
 * into fractions of total path length. Each FixedUpdate first reads whether the player touched it
 * during the last physics step, then advances a travel clock that SetTravelTime maps to a position
 * on the path.
 */
using UnityEngine;

public class Elevator : MonoBehaviour {

	public Transform[] mPathPoints;
	public float mTravelUpTime = 3;
	public float mTravelDownTime = 1;
	public float mStartDelay;
	public float mEndDelay;
	
	Transform mTrans;
	
	private Vector3[] mPoints;
	private float[] mLengths;
	private float[] mBreakPoints;
	private float mTotalPathLength;
	private float mTravelTime;
	private bool mForward = false;
	private bool mPlayerOn = false;
	
	private float mEndDelayTimer;
	private float mStartDelayTimer;
	
	void Awake()
	{
		// Both delays are at least 0.05 seconds.
		mStartDelay = Mathf.Max(mStartDelay,0.05f);
		mEndDelay = Mathf.Max(mEndDelay,0.05f);
		
		gameObject.AddComponent<Standable>();
		mTrans = transform;
		mPoints = new Vector3[mPathPoints.Length];
		mLengths = new float[mPoints.Length];
		mBreakPoints = new float[mPoints.Length];
		for(int i = 0; i < mPoints.Length; i++)
		{
			mPoints[i] = mPathPoints[i].position;
		}
		
		for(int i = 1; i < mPoints.Length; i++)
		{
			// Never true, since the loop starts at 1; mLengths[0] keeps its default of 0.
			if(i == 0)
				mLengths[i] = 0;
			else
				mLengths[i] = (mPoints[i] - mPoints[i-1]).magnitude;
		}
		mTotalPathLength = 0;
		for(int i = 0; i < mPoints.Length; i++)
			mTotalPathLength += mLengths[i];
		
		// Each breakpoint is the share of the path length up to that point, e.g. segments of 3 and
		// 1 give breakpoints 0, 0.75 and 1.
		for(int i = 0; i < mBreakPoints.Length; i++)
		{
			mBreakPoints[i] = 0;
			for(int k = 1; k <= i;k++)
				mBreakPoints[i] += (mPoints[k] - mPoints[k-1]).magnitude;
			mBreakPoints[i] /= mTotalPathLength;
		}
		
		mTravelTime = 0;
	}
	
	private bool mMove;
	private Collision mCol;
	
	void FixedUpdate()
	{
		HandleCollision();
		NeoUpdatePosition();
	}
	
	void NeoUpdatePosition()
	{
		if(LevelRestorer.ClearProjectiles)
		{
			SetTravelTime(0);
			mMove = false;
			mEndDelayTimer = 0;
			mStartDelayTimer = 0;
			mForward = false;
			Stop();
			return;
		}
		
		if(mMove)
		{
			if(mForward)
			{
				// On the way up the clock runs from 0 to mTravelUpTime.
				SetTravelTime(mTravelTime + Time.fixedDeltaTime);
			}
			else
			{
				SetTravelTime(mTravelTime - Time.fixedDeltaTime);
			}
		}
		else
		{
			if(mPlayerOn)
			{
				if(mStartDelayTimer < mStartDelay)
				{
					// Inside FixedUpdate, Time.deltaTime returns the fixed step.
					mStartDelayTimer += Time.deltaTime; 
					if(mStartDelayTimer >= mStartDelay && mTravelTime < mTravelUpTime)
					{
						Move(true);
					}
				}
			}
			else
			{
				mStartDelayTimer = 0;
				// After reaching the top the platform has stopped but mForward is still true, so
				// the end delay counts down even when Move set it to zero.
				if(mEndDelayTimer > 0 || (mEndDelayTimer <= 0 && !mMove && mForward))
				{
					mEndDelayTimer -= Time.fixedDeltaTime;
					if(mEndDelayTimer <= 0 && mTravelTime > 0)
					{
						Move(false);
					}					
				}
			}			
		}
	}
	
	protected virtual void Move(bool forward)
	{
		if(!mMove)
		{
			SoundManager.PlayElevatorStart();
		}
		mMove = true;
		mForward = forward;
		// Arming the end delay on the way up means the return trip waits mEndDelay after the
		// player leaves.
		mEndDelayTimer = (forward)?mEndDelay:0;
		if(!forward)
			mTravelTime = mTravelDownTime;
	}
	
	protected virtual void Stop()
	{
		if(mMove)
		{
			SoundManager.PlayElevatorStop();
		}
		mMove = false;
	}
	
	void SetTravelTime(float time)
	{
		// Leaving the range for the current direction clamps the clock and stops the platform.
		if(((time > ((mForward)?mTravelUpTime:mTravelDownTime)) || time < 0))
		{
			time = Mathf.Clamp(time, 0, ((mForward)?mTravelUpTime:mTravelDownTime));
			Stop();
		}
			
		mTravelTime = time;
		
		time = Mathf.Clamp(mTravelTime,0,((mForward)?mTravelUpTime:mTravelDownTime)) / ((mForward)?mTravelUpTime:mTravelDownTime);
		
		int breakPoint = 0;
			
		// Finds the first breakpoint at or past the fraction, e.g. 0.5 with breakpoints 0, 0.75, 1
		// stops at 1.
		for(;time > mBreakPoints[breakPoint] && breakPoint < mBreakPoints.Length; breakPoint++)
		{
		}
		
		
		
		// A fraction of 0 stops at 0, so at least 1 keeps a valid previous point.
		breakPoint = Mathf.Max(breakPoint,1); 
		time -= mBreakPoints[breakPoint-1];
		// Rescales to the segment, e.g. (0.5 - 0) / (0.75 - 0) ≈ 0.67 of the way from point 0 to
		// point 1.
		time /= (mBreakPoints[breakPoint] - mBreakPoints[breakPoint-1]);
		
		mTrans.position = Vector3.Lerp(mPoints[breakPoint-1],mPoints[breakPoint],time);
	}
	
	void HandleCollision()
	{
		if(LevelRestorer.ClearProjectiles)
		{
			mCol = null;
			mPlayerOn = false;
			return;
		}
		
		if(mCol == null)
			mPlayerOn = false;
		else
			mPlayerOn = true;
		// Clearing the contact here means a player contact counts only if a collision callback
		// reports it again in the next physics step.
		mCol = null;
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.CompareTag("Player"))
		{
			mCol = col;
		}
	}
	void OnCollisionStay(Collision col)
	{
		if(col.gameObject.CompareTag("Player"))
		{
			mCol = col;
		}
	}
}
