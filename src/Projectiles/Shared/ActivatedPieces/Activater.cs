/*
 * Trigger volume that activates its listed pieces when an object tagged Player enters, and
 * registers with LevelRestorer so Restore can later reset it and them.
 */
using UnityEngine;

public class Activater : MonoBehaviour {
	public ActivatedPiece[] mPiece;

	public bool mOnceOnly;
	private bool mBeenTrigged;
	public int mSoundListActivate = -1;
	
	protected virtual void Awake() {
		// The ignore layer lets projectiles such as ContinousField pass through the trigger.
		gameObject.layer = GlobalAccess.IgnoreProjectileLayer;
	}
	
	protected virtual void OnTriggerEnter(Collider collision) {
		if(mOnceOnly && mBeenTrigged)
			return;
		
		if(collision.CompareTag("Player")) {
			Activate();
		}
	}

	protected void Activate() {
		mBeenTrigged = true;
		LevelRestorer.RegisterActive(this);
		for(int i = mPiece.Length - 1; i >= 0; --i)  {
			if(mPiece[i] != null)
				mPiece[i].Activate();
		}
		if(mSoundListActivate != -1)
			SoundManager.Play(mSoundListActivate);
	}
	
	public void Restore() {
		mBeenTrigged = false;
		if(mPiece != null) {
			for(int i = mPiece.Length - 1; i >= 0; --i)  {
				if(mPiece[i] != null)
					mPiece[i].Restore();
			}
		}
	}
}
