using UnityEngine;

public class ActivatedRotation : ActivatedPiece {
	public Vector3 mTargetDirection = Vector3.zero;
	public float mRotationSpeed = 180f;
	private Transform mTransform;
	private Quaternion mStart;
	private Quaternion mTarget;

	private void Start() {
		mTransform = transform;
		mStart = mTransform.rotation;
		if(mTargetDirection == Vector3.zero)
			mTarget = Quaternion.identity;
		else
			mTarget = Quaternion.LookRotation(mTargetDirection);
	}

	private void Update() {
		//don't bother, it's done
		if(mDone)
			return;
		//move active rotation toward the target;
		if(mActivated) {
			mTransform.rotation = Quaternion.RotateTowards(mTransform.rotation, mTarget, mRotationSpeed * Time.deltaTime);
			//we are done if we are there;
			if(mTransform.rotation == mTarget)
				SetDone(true);
		}
		else {
			mTransform.rotation = Quaternion.RotateTowards(mTransform.rotation, mStart, mRotationSpeed * Time.deltaTime);
			//we are done if we are there;
			if(mTransform.rotation == mStart)
				SetDone(true);
		}
	}
	
	public override void Activate () {
		base.Activate();
		SetDone(false);
	}
	
	public override void Deactivate () {
		base.Deactivate();
		SetDone(false);
	}

	public override void Restore () {
		base.Restore ();
		mTransform.rotation = mStart;
		
	}
}
