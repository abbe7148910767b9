using UnityEngine;

public class ActivatedRotater : ActivatedPiece {
	public Vector3 mTarget = Vector3.zero;
	public float mRotationSpeed = 45f;
	private Quaternion mQTarget;
	private Quaternion mQStart;

	private Transform mTrans;
	private void Awake() {
		mTrans = transform;
		mQStart = mTrans.rotation;
		mQTarget = Quaternion.Euler(mTarget);
	}

	private void Update() {
		//don't bother, it's done
		if(mDone)
			return;
		//don't bother, there's nothing to change
		if(mRotationSpeed == 0 || Time.deltaTime == 0)
			return;
		//move active rotation toward the target;
		if(mActivated) {
			mTrans.rotation = Quaternion.RotateTowards(mTrans.rotation, mQTarget, mRotationSpeed * Time.deltaTime);
			//we are done if we are there;
			if(mTrans.rotation == mQTarget)
				SetDone(true);
		}
		else {
			mTrans.rotation = Quaternion.RotateTowards(mTrans.rotation, mQStart, mRotationSpeed * Time.deltaTime);
			//we are done if we are there;
			if(mTrans.rotation == mQStart)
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
		mTrans.rotation = mQStart;
		
	}
}
