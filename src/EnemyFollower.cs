/*
 * Chases a target with physics forces instead of walking a path. Awake takes either a spawned
 * orbit point or the player's transform as the target, runs the base setup, reparents under
 * GenerationTable.Root and schedules AddDirectionForce every quarter second. Update adds elapsed
 * time to mStoredForce, which the next push spends, and handles facing and tilt itself.
 */
using UnityEngine;

public class EnemyFollower : Enemy {

	public float mFollowForce = 50;
	private Rigidbody mBody;
	private Transform mTarget;
	private float mStoredForce;
	
	public bool mCollideWithPlayer;
	
	public bool mDistanceDisable = true;
	public float mMaxXRange {get;set;}
	

	public OrbitPoint mOrbitPrefab;
	public bool mUseOrbit = true;
	
	public bool mFWobble;
	
	public bool mTurnTowardTarget;

	public DroneFinController mFinController;
	
	protected override void Awake ()
	{
		// Set before base.Awake so LevelRestorer does not register followers.
		mRegisterDeath = false;
		
		if (mUseOrbit)
		{
			OrbitPoint op = Instantiate(mOrbitPrefab, Vector3.zero, Quaternion.identity) as OrbitPoint;
			op.transform.parent = transform;
			mTarget = op.Point;
		}
		else
		{
			mTarget = Player.mLocalTransform;
		}
		
		// base.Awake assigns mTrans, which the lines below use.
		base.Awake();
		
		mTrans.parent = GenerationTable.Root;
		
		mBody = rigidbody;
	
		mFPrevPos = mTrans.position;
		
		if (!mCollideWithPlayer)
		{
			gameObject.layer = GlobalAccess.EnemyFollowLayer;
		}
		
		// The first push comes after a random delay of 0.25 to 1.25 seconds, which spreads out the
		// force calls of different followers.
		InvokeRepeating("AddDirectionForce", Random.value+0.25f, 0.25f);
	}
	
	private void AddDirectionForce()
	{
		if (mTarget == null)
			return;
		
		// The force scales with the time stored since the last push: 0.25 s with the default 50
		// gives 12.5.
		mBody.AddForce((mTarget.position-mTrans.position).normalized*mFollowForce*mStoredForce);
		mStoredForce = 0;
	}
    
    public bool mCopyEnemy;
	
	private Vector3 mFPrevPos;
	
	protected override void Update () 
	{
		if (mTarget == null)
		{
			Debug.Log(Time.frameCount+": Deactivated due to target lack.");
			Deactivate();
			return;
		}
			
		// Paused frames change nothing and add no stored force.
		if (Time.deltaTime == 0)
			return;
		
		if (mDistanceDisable)
		{
			// Compares horizontal distance only; height is ignored.
			if (Mathf.Abs(mTrans.position.x - mTarget.position.x) > mMaxXRange)
			{
				Debug.Log(Time.frameCount+": Deactivated due to distance.");
				Deactivate();
			}
		}
		
		// Here mDir is the frame's displacement, which drives the lean below.
		mDir = mTrans.position-mFPrevPos;
		mFPrevPos = mTrans.position;
		
		mStoredForce+=Time.deltaTime;
		
		if (mTurnTowardTarget)
		{
			mTrans.rotation = Quaternion.RotateTowards(mTrans.rotation, 
				Quaternion.LookRotation(Player.Position-mTrans.position,
				Vector3.up), Time.deltaTime*360);
		}
		else
		{
			// Facing uses a Y range of 0..180, turning toward 180 when the player is to the right
			// and toward 0 when to the left.
			if (mTiltV.y < 180 && Player.Position.x > mTrans.position.x)
			{
				mTiltV.y += Time.deltaTime*mYTurnSpeed;
				if (mTiltV.y > 180)
				{
					mTiltV.y = 180;
				}
				mTrans.rotation = Quaternion.Euler(mTiltV);
			}
			else if (mTiltV.y > 0 && Player.Position.x < mTrans.position.x)
			{
				mTiltV.y -= Time.deltaTime*mYTurnSpeed;
				if (mTiltV.y < 0)
				{
					mTiltV.y = 0;
				}
				
				// With mFWobble, the rotation is applied once below, after the tilt is added.
				if (!mFWobble)
					mTrans.rotation = Quaternion.Euler(mTiltV);
			}
		
			if (mFWobble)
			{
				if (mDir.x < 0 && mTilt > -1)
				{
					mTilt -= mTiltSpeed*Time.deltaTime;
				}
				else if (mDir.x > 0 && mTilt < 1)
				{
					mTilt += mTiltSpeed*Time.deltaTime;
				}
				
				mSideTilt+=mSideTiltSpeed*Time.deltaTime;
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
				
				
				
				mTiltV.z = (mTiltV.y > 90 ? -1 : 1)*mTiltCurve.Evaluate(mTilt);
				mTiltV.x = mSideTiltCurve.Evaluate(mSideTilt);
				mTrans.rotation = Quaternion.Euler(mTiltV);
			}
		}
		
		if (mFinController != null)
			mFinController.Adjust(mBody.velocity.sqrMagnitude, false);
	}
	
	public void Activate(Vector3 pos)
	{
		Restore();
		mBody.velocity = Vector3.zero;
		mTrans.position = pos;
	}
	
	public override void Deactivate()
	{
		base.Deactivate();
		// Any switch-off marks the follower dead, so Restore treats it as dead.
		mCurHP = 0;
	}
	
	private void OnDrawGizmos()
	{
		// Editor helper: ticking mCopyEnemy copies tuning once from an Enemy on the same object
		// and then clears the flag.
		if (!mCopyEnemy)
			return;
		
		mCopyEnemy = false;
		
		Enemy enemy = GetComponent<Enemy>();
		if (enemy == null)
			return;
		
		mHP = enemy.mHP;
		mSpeed = enemy.mSpeed;
		mAcceleration = enemy.mAcceleration;
		mWobbleRange = enemy.mWobbleRange;
		mFlasher = enemy.mFlasher;
		mDeathEffects = enemy.mDeathEffects;
		mDeathCamShake = enemy.mDeathCamShake;
		mRagdoll = enemy.mRagdoll;
		mTiltCurve = enemy.mTiltCurve;
		mTiltSpeed = enemy.mTiltSpeed;
		mSideTiltCurve = enemy.mSideTiltCurve;
		mSideTiltSpeed = enemy.mSideTiltSpeed;
		mWobbleSpeed = enemy.mWobbleSpeed;
		mWobble = enemy.mWobble;
		mYTurnSpeed = enemy.mYTurnSpeed;
	}
}
