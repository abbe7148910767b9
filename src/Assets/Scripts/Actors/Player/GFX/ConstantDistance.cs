using UnityEngine;

/*	ConstantDistance is used to keep the ragdoll's bones at the same distance from eachother.
 * 	Otherwise the physics engine might "stretch" the bones which looks bad.
 */

public class ConstantDistance : MonoBehaviour 
{
	public Transform mAttatched;		// Bone attatched to
	public bool mIsRoot;				// Is root of bone structure
	public bool mIsRagdoll;
	public ConstantDistance mChild;		// Child of bone

	private Transform mTrans;			// getter for this transform
	private float mMaxSqrDist;			// max square distance
	private float mMaxDist;				// max distance

	void  Awake () 
	{
		mTrans = transform;																					// fast getter for transform
		
		// The rest length is taken once here. Bones are only pulled back when longer than it,
		// never pushed apart.
		mMaxDist = (mAttatched.position - mTrans.position).magnitude;											// getter for max distance of bone, to keep it at constant length from other bone
		mMaxSqrDist = mMaxDist*mMaxDist;																// getter for max square distance of bone
	}
	
	void FixedUpdate()
	{
		// Only the root runs. The chain is walked through mChild, so a child also marked root
		// would be corrected twice per step.
		if( mIsRoot )
		{
			ConstantUpdate();
		}
	}

	public void ConstantUpdate()
	{
		// Keep bone distance constant
		float sqrLength = (mAttatched.position - mTrans.position).sqrMagnitude;
		if (sqrLength > mMaxSqrDist) // bigger than the allowed distance?
		{
			// direction and length to the other end of the bone
			mAttatched.position -= mTrans.position;
			if( !mIsRagdoll )		// If not a ragdoll (it is weird)
			{
				// Drops the offset's z so a non-ragdoll bone stays in this bone's z plane.
				mAttatched.position -= Vector3.forward * mAttatched.position.z;						// adjust for zpos
			}

			mAttatched.position = mAttatched.position.normalized * mMaxDist;						// length of the bone
			mAttatched.position += mTrans.position;
		}
		
		if(mChild != null)								// Recursive Update
		{
			mChild.ConstantUpdate();
		}
	}
}
