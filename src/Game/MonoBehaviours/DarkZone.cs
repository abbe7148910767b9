/*
 * Dims lighting while the player stays inside this trigger, using the player's distance from its
 * centre, and publishes the result as the static Intensity that lights elsewhere read. Awake
 * squares both radii so they can be compared with squared distances. It also removes every child
 * object and moves the object to the BoesTrigger layer. Leaving the trigger or disabling the zone
 * resets Intensity to 1.
 */
using UnityEngine;

public class DarkZone : MonoBehaviour {
	const float MinIntensity = 0.2f;
	public float mFullForce = 1f;
	public float mLeastForce = 3f;
	
	Transform mTrans;
	
	static float mIntensity = 1f;
	public static float Intensity{get{return mIntensity;}}
	void Awake()
	{
		mTrans = transform;
		// Squared once here, so OnTriggerStay can skip a square root.
		mFullForce = mFullForce * mFullForce;
		mLeastForce = mLeastForce * mLeastForce;
		Transform[] lTransforms = transform.GetComponentsInChildren<Transform>();
		for(int i = 0; i < lTransforms.Length; ++i)
		{
			if(lTransforms[i] == transform)
				continue;
			Destroy(lTransforms[i].gameObject);
		}
		gameObject.layer = LayerMask.NameToLayer("BoesTrigger");
	}
	public static void Reset()
	{
		mIntensity = 1f;
	}
	void OnDisable()
	{
		Reset();
	}
	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.layer != GlobalAccess.PlayerLayer)
			return;
		float lDist = Vector3.SqrMagnitude(mTrans.position - Player.Position);
		if(lDist < mFullForce)
		{
			mIntensity = 0f;
		} else
		{
			// Between the two radii the value is a linear ramp over squared distance. With radii 1
			// and 3, the thresholds are 1 and 9, so a squared distance of 5 gives (5-1)/8 = 0.5.
			// Beyond the outer radius the previous value is kept.
			if(lDist < mLeastForce)
			{
				mIntensity = (lDist-mFullForce)/(mLeastForce-mFullForce);
			}
		}
		// The dimming never goes below 0.2. Inside the full radius the 0 above becomes 0.2.
		mIntensity = Mathf.Max(mIntensity, MinIntensity);
	}
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.layer == GlobalAccess.PlayerLayer)
		{
			Reset();
		}
	}
	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, mLeastForce);
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, mFullForce);
	}
}
