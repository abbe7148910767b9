using UnityEngine;


public class Sway : MonoBehaviour
{
	#region Fields

	public AnimationCurve mSwayCurve;																		// The easing function to use, and the authority of this Sway.
	public Vector3 mSwayRange = Vector3.up + Vector3.right;													// How much to sway the transform around
	public float mSpeed = 1;																				// How quickly to sway the transform.

	private Transform mTrans;																				// The transform of this Sway.
	private Vector3 mRealPos;																				// The real position of the tansform to sway around.

	private Vector3 mStart, mGoal;																			// The start position, and destination position. Both altered from mRealPos.
	private float mTimer = 0;																				// A linear timer, which will control the easing function below.

	#endregion


	/// <summary>
	/// Intialisation.
	/// </summary>
	private void Awake()
	{
		// Save variables.
		mTrans = transform;
		mRealPos = mTrans.position;
		
		// Build initial transform.
		mStart = mRealPos;
		mGoal = mRealPos + new Vector3(Random.Range(-mSwayRange.x, mSwayRange.x), Random.Range(-mSwayRange.y, mSwayRange.y), Random.Range(-mSwayRange.z, mSwayRange.z));
	}


	/// <summary>
	/// Core loop.
	/// </summary>
	private void Update()
	{
		// Update the timer, reloop if required.
		mTimer += Time.deltaTime * mSpeed;
		
		// Re-position correctly.
		mTrans.position = Vector3.Lerp(mStart, mGoal, mSwayCurve.Evaluate(mTimer));						// Will drive wild sway when used with non-linear functions.
		
		// Recalculate stuff.
		if (mTimer >= 1)
		{
			mTimer = 0.0f;
			mStart = mTrans.position;
			mGoal = mRealPos + new Vector3(Random.Range(-mSwayRange.x, mSwayRange.x), Random.Range(-mSwayRange.y, mSwayRange.y), Random.Range(-mSwayRange.z, mSwayRange.z));
		}
	}
}
