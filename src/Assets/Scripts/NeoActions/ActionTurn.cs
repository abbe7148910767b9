/*
 * Rotates this object by mTurn over mTurnTime seconds and keeps an optional turret from shooting
 * until the action ends.
 */
using UnityEngine;

public class ActionTurn : NeoAction
{
	public WeaponTurret mTurretToDisable;
	
	public Vector3 mTurn = Vector3.up * 180.0f;
	public float mTurnTime = 0.5f;
	private float mTurnTimer = 1.0f;
	private Transform mTrans = null;
	private Quaternion mStartRot;
	private Quaternion mTargetRot;
	
	void Awake ()
	{
		mTrans = transform;
		// Stores the reciprocal as a speed, so 0.5 seconds becomes 2 and the timer reaches 1 in
		// half a second.
		mTurnTime = 1.0f / mTurnTime;
	}
	
	public override void BeginAction ()
	{
		base.BeginAction ();
		
		mTurnTimer = 0.0f;
		mStartRot = mTrans.rotation;
		mTargetRot = Quaternion.Euler(mTrans.rotation.eulerAngles + mTurn);
		
		if (mTurretToDisable != null)
		{
			mTurretToDisable.SetShootState(false);
		}
	}
	
	public override void EndAction ()
	{
		if (mTurretToDisable != null)
		{
			mTurretToDisable.SetShootState(true);
		}
	}
	
	public override bool UpdateAction ()
	{
		mTurnTimer += Time.deltaTime * mTurnTime;
		mTrans.rotation = Quaternion.Lerp(mStartRot, mTargetRot, mTurnTimer);
		// Returns true until the turn completes, which keeps the state running; Lerp clamps timer
		// values past 1.
		return mTurnTimer < 1.0f;
	}
}
