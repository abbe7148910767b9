/*
 * Rolls an object about a local axis in proportion to how far it moved since the last frame.
 */
using UnityEngine;

public class MovementRotation : MonoBehaviour
{
	public float mDegreesPerUnit = 360.0f;
	public Vector3 mRotationAxis = Vector3.right;

	private Transform mTrans = null;
	private Vector3 mPrevPos = Vector3.zero;

	void Awake()
	{
		mTrans = transform;
		mPrevPos = mTrans.position;
	}

	void Update()
	{
		// Distance moved
		Vector3 dist = mTrans.position - mPrevPos;
		// Only x and y motion counts, as a sum of absolute values: moving 0.5 right and 0.5 down
		// adds 1 unit, 360 degrees at the default rate, whatever the direction.
		float sum = Mathf.Abs(dist.x) + Mathf.Abs(dist.y);
		mTrans.localRotation = Quaternion.Euler(mTrans.localRotation.eulerAngles + mRotationAxis * sum * mDegreesPerUnit);

		mPrevPos = mTrans.position;
	}
}
