using UnityEngine;

public class ChildRagdoll : MonoBehaviour 
{
	float mForce = 0.15f;
	float mFlail = 50f;
	
	Rigidbody mBody;						// The main physics element
	bool mPrevKinematic;					// KeepTrack of previous kinematic for death

	void  Awake () 
	{								
		mBody = rigidbody;												// Get the main rigidbody
		// The starting kinematic state is recorded so the switch to dynamic can be detected.
		mPrevKinematic = mBody.isKinematic;							// Get main kinematic check by previous kinematic check
	}
	
	// Body Contact for dead ragdoll elements
	
	void OnCollisionEnter (Collision collision)
	{
		if (mBody.isKinematic)
		{
			return;
		}
		
		if (collision.gameObject.layer == GlobalAccess.LethalLayer)					// Kill body requirements
		{		
			// Only hits on the lethal layer push the part, from the first contact point.
			mBody.AddExplosionForce( mForce, collision.contacts[0].point, 15 );						// Add explosion force from contact
		}
	}
	
	void FixedUpdate()
	{
		// On turning dynamic, the part flails for half a second, with force shrinking as mFlail
		// counts down.
		if (!mBody.isKinematic && mPrevKinematic)
		{
			mFlail = 0.5f;															// Get flailing ability for body that has become dead
		}
		
		mPrevKinematic = mBody.isKinematic;
		
		if (mFlail > 0.0f)															// Flail effect for dead body
		{
			mFlail -= Time.fixedDeltaTime;
			
			if (!mBody.isKinematic)
			{
				mBody.AddForce( new Vector3( Random.Range(-15.0f,15.0f), 0, Random.Range(-5.0f, 5.0f) ) * mFlail );		// Flail effect
			}
		}
	}
}
