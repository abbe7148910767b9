/*
 * Cycles between an active phase, which emits particles and damages the player inside the trigger,
 * and an inactive phase. SetState switches the phase and restarts the timer.
 */
using UnityEngine;

public class DamageZone : MonoBehaviour {

	public ParticleEmitter[] mEmitters;
	public float mDPS = 20f;
	public float mActiveTime = 3f;
	public float mInactiveTime = 3f;
	float mTimer;
	bool mActive;
	
	void Awake() {
		// The zone starts inactive for mInactiveTime seconds.
		mTimer = mInactiveTime;
		SetState(false);
	}
	
	void Update() {
		mTimer -= Time.deltaTime;
		if(mTimer <= 0f) {
			SetState(!mActive);
		}
	}
	
	void SetState(bool state) {
		mActive = state;
		mTimer = state ? mActiveTime : mInactiveTime;
		for(int i = 0; i < mEmitters.Length; i++) {
			mEmitters[i].emit = mActive;
		}
	}
	
	void OnTriggerStay(Collider other) {
		if(!mActive)
			return;
		if(other.gameObject.layer == GlobalAccess.PlayerLayer) {
			// This runs once per physics step, so scaling by fixedDeltaTime gives mDPS per second;
			// at 20 DPS and a 0.02 step, each call deals 0.4.
			Player.Damage(mDPS * Time.fixedDeltaTime, Player.Position, "DmgZone_" + name);
		}
	}
}
