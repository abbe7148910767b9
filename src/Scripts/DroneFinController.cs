/*
 * Tilts a set of fins by up to mMaxRotation degrees about per-fin axes in response to a speed
 * value. Adjust sets the tilt ratio, and Update applies it and then clears the adjusted flag, so
 * within a frame only the first non-priority call counts.
 */
using UnityEngine;

public class DroneFinController : TurretShootEffect {
	
	public Transform[] mFins;
	public Vector3[] mRotationAxises;
	
	Quaternion[] mStarts;
	Quaternion[] mTargets;
	Quaternion[] mInvertedTargets;
	
	public float mTopSpeed = 5f;
	public float mMaxRotation = 15f;
	public float mAdjustmentSpeed = 90f;
	
	float mRotRatio = 0f;
	bool mBeenAdjusted = false;
	
	void Awake() {
		// Adjust divides by this squared value, so the default of 5 becomes 25 and a speed of 25
		// gives full tilt.
		mTopSpeed *= mTopSpeed;
		mStarts = new Quaternion[mFins.Length];
		for(int i = 0; i < mStarts.Length; i++) {
			mStarts[i] = mFins[i].localRotation;
		}
		mTargets = new Quaternion[mFins.Length];
		for(int i = 0; i < mTargets.Length; i++) {
			mTargets[i] = Quaternion.Euler(mFins[i].localRotation.eulerAngles + new Vector3(
													mRotationAxises[i].x * mMaxRotation, 
													mRotationAxises[i].y * mMaxRotation, 
													mRotationAxises[i].z * mMaxRotation));
		}
		// These mirror the targets with the offset subtracted, and are used for negative ratios.
		mInvertedTargets = new Quaternion[mFins.Length];
		for(int i = 0; i < mTargets.Length; i++) {
			mInvertedTargets[i] = Quaternion.Euler(mFins[i].localRotation.eulerAngles - new Vector3(
													mRotationAxises[i].x * mMaxRotation, 
													mRotationAxises[i].y * mMaxRotation, 
													mRotationAxises[i].z * mMaxRotation));
		}
	}
	
	public override void Shoot()
	{
		// -100 divided by 25 is -4, which is clamped to -1, the full inverted tilt.
		Adjust(-100f, true);
	}
	
	public void Adjust(float speed, bool priority) {
		if(!mBeenAdjusted || priority)
			Adjust (speed);
	}
	
	public void Adjust(float speed) {
		mBeenAdjusted = true;
		mRotRatio = Mathf.Clamp(speed / mTopSpeed, -1f, 1f);
	}
	
	void Update() {
		if(Time.deltaTime == 0f)
			return;
		for(int i = 0; i < mFins.Length; i++) {
			// Negative ratios snap straight to the inverted pose, while positive ones rotate
			// toward their pose at mAdjustmentSpeed degrees per second.
			mFins[i].localRotation =  mRotRatio < 0f ?
				Quaternion.Lerp(mStarts[i], mInvertedTargets[i], -mRotRatio) :
				Quaternion.RotateTowards(mFins[i].localRotation, Quaternion.Lerp(mStarts[i], mTargets[i], mRotRatio), 
												mAdjustmentSpeed * Time.deltaTime);
		}
		mBeenAdjusted = false;
	}
}
