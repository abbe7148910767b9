/*
 * Captures the world rotation at Start and reapplies it every frame, so parent rotation never
 * turns this object.
 */
using UnityEngine;

public class Stabilizer : MonoBehaviour {
	
	Transform mTransform;
	Quaternion mRot;
	
	// Use this for initialization
	void Start () 
	{
		mTransform = transform;	
		mRot = new Quaternion(mTransform.rotation.x, 
							mTransform.rotation.y,
							mTransform.rotation.z,
							mTransform.rotation.w);
	}
	
	void LateUpdate()
	{
		// LateUpdate runs after Update, so this overrides any rotation applied during Update.
		mTransform.rotation = mRot;
	}
}
