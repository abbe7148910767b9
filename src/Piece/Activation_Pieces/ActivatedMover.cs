/*
 * Slides the object from its wake-up position toward that position plus mTargetOffset while
 * activated, and back when not, at mMoveSpeed units per second. Activate and Deactivate clear the
 * done flag so Update moves again, reaching either end sets it and stops Update, and Restore snaps
 * the object back to the start.
 */
using UnityEngine;

public class ActivatedMover : ActivatedPiece
{
	public bool mMoveChildren;

	private Transform mTransform;
	private Transform[] mKids;
	private Vector3[] mKidsLocal;
	
	public float mShakeWhileMoving;
	public Vector3 mTargetOffset = Vector3.zero;
	public float mMoveSpeed = 5.0f;
	public int mActivateSoundIndex = -1;

	private Vector3 mStart;
	private Vector3 mTarget;

	void Awake()
	{
		mTransform = transform;

		mStart = mTransform.position;
		mTarget = mStart + mTargetOffset;
	}

	void Update()
	{
		if(mDone)
		{
			return;
		}

		if(mActivated)
		{
			if(mShakeWhileMoving > 0.0f){
				SmoothFollow2D.Shake(mShakeWhileMoving, false);
			}
			
			mTransform.position = Vector3.MoveTowards(mTransform.position, mTarget, mMoveSpeed * Time.deltaTime);
			// Exact equality works because MoveTowards lands precisely on the target once within
			// one step.
			if(mTransform.position == mTarget)
			{
				SetDone(true);
			}
		}
		else
		{
			mTransform.position = Vector3.MoveTowards(mTransform.position, mStart, mMoveSpeed * Time.deltaTime);
			if(mTransform.position == mStart)
			{
				SetDone(true);
			}
		}
	}

	public override void Activate ()
	{
		SoundManager.Play(mActivateSoundIndex);

		base.Activate();

		SetDone(false);
	}

	public override void Deactivate ()
	{
		base.Deactivate ();
		
		SetDone(false);
	}

	public override void Restore ()
	{
		base.Restore ();
		
		mTransform.position = mStart;
	}
}
