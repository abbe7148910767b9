/*
 * Applies a spring force in the XY plane between this body and an anchor body. If a graphic is
 * set, it also stretches that graphic between the two. Awake caches the transform and the body
 * that FixedUpdate uses every step.
 */
using UnityEngine;

public class Spring : MonoBehaviour
{
	public Rigidbody	mAnchor;
	public Transform	mGFX;
	
	public float	mSpringConstant		= 1.0f;
	
	private Transform	mTransform;
	private Rigidbody	mBody;
	
	void Awake()
	{
		mTransform	= transform;
		mBody		= rigidbody;
	}
	
	void FixedUpdate()
	{
		Vector3 delta = mTransform.position - mAnchor.position;
		Vector2 deltav = (Vector2)delta;
		float deltaMagnitude = deltav.magnitude;
		deltav.Normalize ();
		// Normalising and then scaling by the magnitude gives back the 2D offset, so the force is
		// −k times the XY offset. An offset of (3,4) with k = 1 pushes this body by (−3,−4).
		deltav = deltav * deltaMagnitude * mSpringConstant;
		mBody.AddForce(-deltav);
		
		// A kinematic anchor does not get the equal and opposite push.
		if(!mAnchor.isKinematic)
			mAnchor.AddForce(deltav);
		
		if(mGFX == null)
			return;
		
		delta /= 2.0f;
		mGFX.position = mAnchor.position + delta;
		mGFX.rotation = Quaternion.LookRotation(delta);
		Vector3 scale = mGFX.localScale;
		scale.z = deltaMagnitude - 0.25f;
		mGFX.localScale = scale;
		
	}
}
