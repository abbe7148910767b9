using UnityEngine;

public class ActivaterDual : Activater {
	//if switch is true: the activation is saved forever
	//if switch is false: the triggers makes it react to entering and leaving the area
	public bool mSwitch;
	public int mSoundListDeactivate = -1;
	
	protected override void OnTriggerEnter(Collider collision) {
		base.OnTriggerEnter(collision);
	}
	
	protected virtual void OnTriggerExit(Collider collision) {
		if(mSwitch)
			return;

		if(collision.CompareTag("Player")) {
			Deactivate();
		}
	}
	
	public void Deactivate() {
		if(mPiece != null) {
			for(int i = mPiece.Length - 1; i >= 0; --i) {
				if(mPiece[i] != null)
					mPiece[i].Deactivate();
			}
		}
		if(mSoundListDeactivate != -1)
			SoundManager.Play(mSoundListDeactivate);
	}
	
	
}
