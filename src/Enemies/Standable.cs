/*
 * Makes the player a child of this transform while the player is colliding with it, so the player
 * moves with it. Collision callbacks on the player layer set mPlayerOn, and FixedUpdate uses that
 * flag, unparenting after the first step with no new contact. Disabling the object releases the
 * player.
 */
using UnityEngine;

public class Standable : MonoBehaviour {
	
	Transform mTrans;
	bool mPlayerOn;
	bool mPlayerOnPrev;
	
	void Awake()
	{
		mTrans = transform;	
	}
	
	public void Disengage()
	{
		if (Player.mLocalTransform == null) return;
		// Clears the flags, and removes the parent only if this transform is the player's parent.
		if (mPlayerOn || mPlayerOnPrev || Player.mLocalTransform.parent == mTrans)
		{
			mPlayerOn = false;
			mPlayerOnPrev = false;
			if (Player.mLocalTransform != null && Player.mLocalTransform.parent == mTrans)
				Player.mLocalTransform.parent = null;
		}
	}
	
	void FixedUpdate () 
	{
		if (Player.mLocalTransform == null) return;
		// The flag is cleared on each step, so it stays set only while collision callbacks keep
		// refreshing it; mPlayerOnPrev lets the following step detect that contact ended.
		if (mPlayerOn)
		{
			mPlayerOn = false;
			mPlayerOnPrev = true;
			if (Player.mLocalTransform.parent != mTrans)
			{	
				Player.mLocalTransform.parent = mTrans;
			}
		}
		else if (mPlayerOnPrev)
		{
			mPlayerOnPrev = false;
			Player.mLocalTransform.parent = null;	
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.layer == GlobalAccess.PlayerLayer)
		{
			mPlayerOn = true;
		}
	}
	
	void OnCollisionStay(Collision col)
	{
		if (col.gameObject.layer == GlobalAccess.PlayerLayer)
		{
			mPlayerOn = true;
		}
	}
	
	void OnDisable()
	{
		Disengage();
	}
}
