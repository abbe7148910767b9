/*
 * Stores one transform's x position, sampled once at construction, and every object in its
 * hierarchy, so the whole tree toggles together.
 */
using UnityEngine;

public struct ZInterestPiece {
	
	private GameObject[] mGOs;
	private float mPosX;
	
	public ZInterestPiece(Transform transform) {
		mPosX = transform.position.x;
		
		// GetComponentsInChildren includes the root transform, so the root object is toggled as
		// well.
		Transform[] allTrans = transform.GetComponentsInChildren<Transform>();
		mGOs = new GameObject[allTrans.Length];
		
		for (int i = 0; i < mGOs.Length; i++) {
			mGOs[i] = allTrans[i].gameObject;
		}
	}
	
	public void SetState(bool state) {
		for (int i = 0; i < mGOs.Length; i++) {
			// Destroyed objects compare equal to null in Unity and are skipped.
			if (mGOs[i] == null) {
				continue;
			}
			if (mGOs[i].active != state) {
				mGOs[i].active = state;
			}
		}
	}
	
	public bool IsIn(float xS, float xE) {
		return (xS <= mPosX && mPosX <= xE);
	}
}
