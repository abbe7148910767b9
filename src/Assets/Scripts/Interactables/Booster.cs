/*
 * A trigger that launches whatever enters it: the player through Player.Boost, on both entry and
 * exit, and other non-kinematic rigidbodies by a velocity change.
 */
using UnityEngine;

public class Booster : MonoBehaviour
{
	private Rigidbody mOperatingBody;
	
	public float mStrength = 5;
	public Vector3 mForce = (Vector3.up*5);
	
	void Start()
	{
		// A zero force falls back to straight up at mStrength.
		if(mForce == Vector3.zero)
		{
			mForce = (Vector3.up*mStrength);
		}
		gameObject.layer = GlobalAccess.BoosterLayer;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == GlobalAccess.PlayerLayer)
		{
			other.gameObject.GetComponent<Player>().Boost(mForce,true,false);
		}
		else if(other.gameObject.layer == GlobalAccess.RagdollLayer)
		{
			mOperatingBody = other.rigidbody; 
			if(mOperatingBody.isKinematic)
				return;
				
			// Zeroing the vertical speed first makes the launch independent of fall speed:
			// velocity (2,-8,0) with force (0,5,0) ends at (2,5,0).
			mOperatingBody.velocity -= Vector3.up * mOperatingBody.velocity.y;
			mOperatingBody.AddForce(mForce,ForceMode.VelocityChange);
		}
		else
		{
			mOperatingBody = other.rigidbody;
			if(mOperatingBody != null && !mOperatingBody.isKinematic)
			{
				mOperatingBody.velocity -= Vector3.up * mOperatingBody.velocity.y;
				mOperatingBody.AddForce(mForce,ForceMode.VelocityChange);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer == GlobalAccess.PlayerLayer)
		{
			other.gameObject.GetComponent<Player>().Boost(mForce,true,false);
		}
	}
}
