/*
 * Lifearea destroys its object once it is more than mMaxDistance from where it started. Lifetime
 * destroys its object after mLifetime seconds.
 */
using UnityEngine;

public class Lifearea : MonoBehaviour 
{
	private Vector3 mAnchor;
	public float mMaxDistance = 15f;
	private Transform mTransform;
	
	void Start()
	{
		// Squared once so that it can be compared with SqrMagnitude, e.g. 15 becomes 225.
		mMaxDistance *= mMaxDistance;
		mAnchor = transform.position;
		mTransform = transform;
	}
	
	void Update()
	{
		if(Vector3.SqrMagnitude(mTransform.position - mAnchor) > mMaxDistance)
		{
			Object.Destroy(gameObject);
		}
	}
}
public class Lifetime : MonoBehaviour
{
	public float mLifetime = 3;
	
	void Update()
	{
		mLifetime -= Time.deltaTime;
		if(mLifetime <= 0)
		{
			Object.Destroy(gameObject);
		}
	}
}
