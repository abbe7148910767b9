/*
 * Every frame after other updates, keeps this object at the target's position plus mOffset,
 * falling back to the local player's transform when no target is set.
 */
using UnityEngine;

public class Attatch : MonoBehaviour 
{
	public Transform mTarget;
	public Vector3 mOffset;
	public bool mRotate = true;
	public Vector3 mRotationOffset = Vector3.zero;
	
	private Transform mTransform;
	
	void Start()
	{
		if(mTarget == null)
		{
			mTarget = Player.mLocalTransform;
		}

		mTransform = transform;
	}
	
	void LateUpdate()
	{
		if(mTarget == null)
		{
			return;
		}
		
		mTransform.position = mTarget.position + mOffset;
		
		if(mRotate)
		{
			// Rotation copies the local player's rotation plus mRotationOffset, not mTarget's,
			// even when another target is assigned.
			mTransform.rotation = Quaternion.Euler(Player.Local.mRot.eulerAngles + mRotationOffset);
		}
	}
}
