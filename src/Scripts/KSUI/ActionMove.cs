/*
 * Each update moves the object by mMovement per second, taken in its own local axes.
 */
using UnityEngine;

public class ActionMove : NeoAction {
	public Vector3 mMovement = Vector3.left * 5;
	private Transform mTrans;
	
	private void Awake() {
		mTrans = transform;
	}
	
	public override bool UpdateAction() {
		mTrans.position += mTrans.TransformDirection(mMovement) * Time.deltaTime;
		return true;
	}
}
