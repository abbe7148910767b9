/*
 * A player entering the trigger raises this platform's shield for mDuration seconds. The static
 * mCurrent keeps at most one shield up by lowering the previous one, and Deactivate lowers
 * whichever shield is current.
 */
using UnityEngine;

public class ShieldPlatform : MonoBehaviour {
	public GameObject mShield;
	public float mDuration = 5f;
	public int mActivateSound = -1;
	
	static ShieldPlatform mCurrent;
	float mTimer;
	
	void Awake() {
		mShield.active = false;
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) {
			Raise();
		}
	}
	
	void Raise() {
		if(mCurrent != null && mCurrent != this)
			mCurrent.Lower();
		mCurrent = this;
		mShield.active = true;
		// Entering again while the shield is up restarts the full countdown.
		mTimer = mDuration;
		SoundManager.Play(mActivateSound);
	}
	
	void Update() {
		if(mTimer > 0) {
			mTimer -= Time.deltaTime;
			if(mTimer <= 0)
				Lower();
		}
	}
	
	void Lower() {
		mTimer = 0;
		mShield.active = false;
		if(mCurrent == this)
			mCurrent = null;
	}
	
	public static void Deactivate() {
		if(mCurrent != null)
			mCurrent.Lower();
	}
}
