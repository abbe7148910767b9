/*
 * Base for trigger-driven level pieces: it holds an active flag and a done flag and passes state
 * changes on to the pieces in mChainTriggered, so one trigger can drive a sequence.
 */
using UnityEngine;

public class ActivatedPiece : MonoBehaviour {
	public float mScreenShakeOnDone;
	protected bool mActivated;

	public ActivatedPiece[] mChainTriggered;
	protected bool mBDone;
	public int mDoneSoundIndex = -1;
	protected bool mDone {
		get {
			return mBDone;
		}
	}
	
	public bool IsActive {
		get {
			return mActivated;
		}
	}
	
	public virtual void Activate() {
		mActivated = true;
	}
	
	public virtual void Deactivate() {
		mActivated = false;
		for(int i = mChainTriggered.Length - 1; i >= 0; --i)  {
			if(mChainTriggered[i] != null)
				mChainTriggered[i].Deactivate();
		}
	}

	public virtual void SetDone(bool done) {
		mBDone = done;
		// Only a piece that finishes while active passes activation on; SetDone(false), or
		// finishing after deactivation, switches the chain off.
		if(mBDone && mActivated) {
			if(mDoneSoundIndex != -1)
				SoundManager.Play(mDoneSoundIndex);
			if(mScreenShakeOnDone > 0)
				SmoothFollow2D.Shake (mScreenShakeOnDone, true);
			for(int i = mChainTriggered.Length - 1; i >= 0; --i)  {
				if(mChainTriggered[i] != null)
					mChainTriggered[i].Activate();
			}
		}
		else {
			for(int i = mChainTriggered.Length - 1; i >= 0; --i)  {
				if(mChainTriggered[i] != null)
					mChainTriggered[i].Deactivate();
			}
		}
	}
	
	public virtual void Restore() {
		// Marking the piece done stops subclasses whose Update returns early while done.
		mBDone = true;
		mActivated = false;
		
		for(int i = mChainTriggered.Length - 1; i >= 0; --i)  {
			if(mChainTriggered[i] != null)
				mChainTriggered[i].Restore();
		}
	}
}
