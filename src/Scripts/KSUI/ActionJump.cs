/*
 * Finds a rigidbody on this object or its closest ancestor that has one. On start, the action sets
 * that body's velocity from mJump, read in this transform's local axes, and then times the jump.
 */
using UnityEngine;

public class ActionJump : NeoAction {
	public Vector3 mJump = Vector3.up * 7 + Vector3.forward * 3;
	public float mJumpTime = 0.7F;
	private Rigidbody mBody;
	private Transform mTrans;
	private float mTimer;
	
	private void Awake() {
		mTrans = transform;
		mBody = rigidbody;
		if(mBody == null) {
			for(Transform parent = mTrans.parent; parent != null && mBody == null; parent = parent.parent) {
				mBody = parent.rigidbody;
			}
			if(mBody == null) {
				Debug.LogError("Couldn't find a rigidbody for an ActionJump! GameObject Name: " + name);
			}
		}
	}
	
	public override void BeginAction() {
		base.BeginAction();
		mBody.velocity = mTrans.forward * mJump.z + mTrans.up * mJump.y + mTrans.right * mJump.x;
	mTimer = 0.0F;
	}
	
	public override bool UpdateAction() {
		mTimer+= Time.deltaTime;
		// Returns true until mJumpTime seconds have passed since BeginAction reset the timer.
		return mTimer < mJumpTime;
	}
}
