/*
 * Moves the camera after a target using SmoothDamp on x and y, with a fixed z of -10 and an offset
 * of 2 right and 1.5 up. It adds decaying random shake and can fly to another transform and back.
 * Most state is static and reached through Local, the last instance to wake, so all instances
 * share it. FixedUpdate chooses NormalUpdate or GoToUpdate by mNormalState, which GoTo clears and
 * the return flight sets again.
 */
using UnityEngine;

public class SmoothFollow2D : MonoBehaviour {

	public Transform mTarget;
	/// <summary>
	/// Copied into mTarget every fixed step, so other code retargets the camera by assigning this
	/// field.
	/// </summary>
	public static Transform Target;
	
	public float mSmoothTime = 0.3f;
	public float mShakeForceCap = 0.15f;
	
	private Vector2 velocity;
	private Vector3 mPreShake = Vector3.zero;
	private Transform mTransform;
	private Quaternion mStartRot;
	
	private static Quaternion mNewRot;
	private static Vector3 mOffset;
	private static float mShakeTime;
	private static float mForce;
	
	public static Vector3 StartRot { get; private set; }
	
	private bool mInitiated;
	private Camera mCam;
	
	public static SmoothFollow2D Local { get; private set; }
	private bool mFirstUpdate;

	private Vector3 mTargetPos;
	
	void Awake() {
		Local = this;
	}
	
	void Start() {
		Target = mTarget;
		mShakeTime = 0;
	}
	
	/// <summary>
	/// Clears shake and, once initialised, restores the starting rotation and field of view through
	/// OnEnable.
	/// </summary>
	public static void Reset() {
		if (Local != null) {
			Local.OnEnable();
		}
	}
	
	void OnEnable() {
		mShakeTime = 0;
		mForce = 0;
		// The first enable captures the starting rotation and field of view; later enables restore
		// them and switch back to normal following.
		if (!mInitiated) {
			mTransform = transform;
			mStartRot = mTransform.rotation;
			StartRot = mStartRot.eulerAngles;
			mCam = camera;
			
			mOriginalFoV = mCam.fieldOfView;
			mNormalState = true;
			
			mInitiated = true;
		} else {
			mTransform.rotation = mStartRot;
			mCam.fieldOfView = mOriginalFoV;
			mNormalState = true;
		}
	}
	
	void FixedUpdate () {
		if (mFirstUpdate) {
			mTransform.position = mTarget.position + Vector3.back 
				* 10 + Vector3.up * 1.5f + Vector3.right * 2;
			mFirstUpdate = false;
			return;
		}
		mTarget = Target;
		mTargetPos = mTarget.position;
		mTargetPos.x += 2;
		mTargetPos.y += 1.5f;
		mTargetPos.z = -10;
		if (mNormalState) {
			NormalUpdate();
		} else {
			GoToUpdate();
		}
	}
	
	private void NormalUpdate() {
		if (XDistVolume.UseCamOffset) {
			mTransform.rotation = XDistVolume.CamRot;
			mTargetPos += XDistVolume.CamPos;
		} else {
			mTransform.rotation = mStartRot;
		}

		// mPreShake holds the unshaken position from the previous step; restoring it first keeps
		// shake offsets out of the smoothed path.
		if (mPreShake != Vector3.zero) {
			mTransform.position = mPreShake;
			mPreShake = Vector3.zero;
		}
		
		Vector3 pos = Vector3.zero;
		pos.x = Mathf.SmoothDamp(mTransform.position.x, mTargetPos.x,
			ref velocity.x, mSmoothTime);
		pos.y = Mathf.SmoothDamp(mTransform.position.y, mTargetPos.y,
			ref velocity.y, mSmoothTime);
		pos.z = mTargetPos.z;
		
		mTransform.position = pos;
		
		if (mForce > 0) {
			// Decay speeds up with force, and the offset is capped at mShakeForceCap. For example,
			// a force of 0.3 loses 1.3 times the frame time per step while the offset stays within
			// ±0.15 per axis.
			mForce -= Time.deltaTime * (1.0f + mForce);
			mShakeTime -= Time.deltaTime;
			
			mPreShake = mTransform.position;
			mTransform.position += new Vector3(Random.Range(-1.0f, 1.0f),
				Random.Range(-1.0f, 1.0f), 0) * Mathf.Clamp(mForce, 0, mShakeForceCap);
		} else {
			mForce = 0;
		}
	}
	
	/// <summary>
	/// The input is divided by 30, so Shake(3, false) sets force 0.1. A non-additive shake replaces
	/// the force only when it is at least as strong; additive shakes stack.
	/// </summary>
	public static void Shake(float force, bool additive) {
		force /= 30.0f;
		
		if (!additive && force >= mForce) {
			mShakeTime = 0.5f;
			mForce = force;
		} else if (additive) {
			mShakeTime = 0.5f;
			mForce += force;
		}
	}
	
	public static void SnapToTarget() {
		Local.mPreShake = Vector3.zero;
		mShakeTime = 0;
		mForce = 0;
		
		Local.mTransform.position = Local.mTarget.position + Vector3.back 
			* 10 + Vector3.up * 1.5f + Vector3.right * 2;
	}
	
	private static float mOriginalFoV = 60;
	
	/// <summary>
	/// Starts a flight from the current pose and field of view to trans. mGoToTimer rises by speed
	/// times fixed time, so a speed of 2 arrives in half a second.
	/// </summary>
	public static void GoTo(Transform trans, float fov, float speed) {
		mGoToTarget = trans;
		mGoToStartPos = Local.mTransform.position;
		mGoToStartRot = Local.mTransform.rotation;
		mGoToSpeed = speed;
		mGoToStartFoV = Local.mCam.fieldOfView;
		mGoToTargetFoV = fov;
		mGoToTimer = 0;
		mDoGoTo = true;
		mBackToNormal = false;
		mNormalState = false;
	}
	
	/// <summary>
	/// Flies back by counting the timer down from 1, blending from the live follow position to the
	/// pose held when this was called.
	/// </summary>
	public static void ToNormalState(float speed) {
		mGoToStartPos = Local.mTransform.position;
		mGoToStartRot = Local.mTransform.rotation;
		mGoToSpeed = speed;
		mGoToStartFoV = Local.mCam.fieldOfView;
		mDoGoTo = true;
		mBackToNormal = true;
		mGoToTimer = 1;
	}
	
	private static bool mNormalState = true;
	private static Transform mGoToTarget;
	private static float mGoToTargetFoV;
	private static Vector3 mGoToStartPos;
	private static Quaternion mGoToStartRot;
	private static float mGoToStartFoV;
	private static float mGoToSpeed;
	private static float mGoToTimer;
	private static bool mDoGoTo;
	private static bool mBackToNormal;
	private void GoToUpdate() {
		if (mDoGoTo) {
			if (mBackToNormal) {
				mGoToTimer -= Time.fixedDeltaTime * mGoToSpeed;
				mTransform.position = Vector3.Lerp(mTargetPos, mGoToStartPos, mGoToTimer);
				mTransform.rotation = Quaternion.Lerp(mStartRot, mGoToStartRot, mGoToTimer);
				mCam.fieldOfView = Mathf.Lerp(mOriginalFoV, mGoToStartFoV, mGoToTimer);
				
				if (mGoToTimer <= 0) {
					mDoGoTo = false;
					mNormalState = true;
					mShakeTime = 0;
					mForce = 0;
				}
			} else {
				if (mGoToTimer < 1) {
					mGoToTimer += Time.fixedDeltaTime * mGoToSpeed;
					mTransform.position = Vector3.Lerp(mGoToStartPos, mGoToTarget.position, mGoToTimer);
					mTransform.rotation = Quaternion.Lerp(mGoToStartRot, mGoToTarget.rotation, mGoToTimer);
					camera.fieldOfView = Mathf.Lerp(mGoToStartFoV, mGoToTargetFoV, mGoToTimer);
					
					// On arrival the position is stored as the shake base, so shakes while parked
					// return to it.
					if (mGoToTimer >= 1) {
						mDoGoTo = false;
						mGoToTimer = 1;
						mPreShake = mTransform.position;
					}
				}
			}
		} else {
			// While parked after a flight only shake runs, relative to the stored position.
			if (mPreShake != Vector3.zero) {
				mTransform.position = mPreShake;
				mPreShake = Vector3.zero;
			}
			
			if (mForce > 0) {
				mForce -= Time.deltaTime * (1.0f + mForce);
				mShakeTime -= Time.deltaTime;
				
				mPreShake = mTransform.position;
				mTransform.position += new Vector3(Random.Range(-1.0f, 1.0f),
					Random.Range(-1.0f, 1.0f), 0) * Mathf.Clamp(mForce, 0, mShakeForceCap);
			} else {
				mForce = 0;
			}
		}
	}
}
