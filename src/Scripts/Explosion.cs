/*
 * Plays a burst made of several legacy particle emitters, optional sounds and a camera shake.
 * Awake stops all emitters and finds the longest configured lifetime. Activate, optionally after
 * moving the object, restarts the timer and turns every emitter on. Update then switches each
 * emitter off once the timer passes that emitter's own lifetime.
 */
using UnityEngine;

[System.Serializable]
public class ExplosionData {
	public ParticleEmitter mEmitter;
	public float mLifeTime = 1.0f;
}

/// <summary>
/// Basic scripts which activates a bunch of Particle Systems and make SFX calls.
/// </summary>
public class Explosion : MonoBehaviour {
	public float mScreenShake;
	public ExplosionData[] mEmitters;
	public int mMainSoundEffectIndex = -1;
	public int mSecondarySoundEffectIndex = -1;
	float mTimer;
	float mLongestLifetime;
	
	// Cache Transform
	Transform mTrans;
	
	void Awake() {
		mTrans = transform;
		
		mLongestLifetime = -1;
		for(int i = 0; i < mEmitters.Length; ++i) {
			// null
			if (mEmitters[i].mEmitter == null) {
				Debug.LogError(Time.frameCount + ": Emitter " + i.ToString() + " in explosion " + base.name + " is null. Maybe you should fix that.");
				continue;
			}
			
			// Clear Emitters
			mEmitters[i].mEmitter.emit = false;
			
			// Make sure the particle animator does not destroy the emitter
			ParticleAnimator animator = mEmitters[i].mEmitter.GetComponent<ParticleAnimator>();
			if (animator != null) {
				// Keeps the emitter's object alive after its particles die, so the explosion can
				// be activated again.
				animator.autodestruct = false;
			}
			
			// Find lifetime
			if (mLongestLifetime < mEmitters[i].mLifeTime)
				mLongestLifetime = mEmitters[i].mLifeTime;
		}
		
		// Setup timer
		mTimer = 0;
	}
	
	void Update() {
		// Once the longest lifetime has passed there is nothing left to switch off; with no usable
		// emitters that lifetime stays at -1 and Update does nothing.
		if (mTimer >= mLongestLifetime)
			return;
		
		mTimer += Time.deltaTime;
		for(int i = 0; i < mEmitters.Length; ++i) {
			if (mEmitters[i].mEmitter == null || !mEmitters[i].mEmitter.emit)
				continue;
			
			if (mTimer >= mEmitters[i].mLifeTime) {
				mEmitters[i].mEmitter.emit = false;
			}
		}
	}
	
	public void Activate() {
		mTimer = 0;
		SetEmitState(true);
		// An index of -1 means no sound.
		if (mMainSoundEffectIndex != -1) {
			SoundManager.Play(mMainSoundEffectIndex);
		}
		if (mSecondarySoundEffectIndex != -1) {
			SoundManager.Play(mSecondarySoundEffectIndex);
		}
		if (mScreenShake > 0) {
			SmoothFollow2D.Shake(mScreenShake, true);
		}
	}
	
	public void Activate(Vector3 position) {
		mTrans.position = position;
		Activate();
	}
	
	void SetEmitState(bool state) {
		for(int i = 0; i < mEmitters.Length; ++i) {
			if (mEmitters[i].mEmitter != null)
				mEmitters[i].mEmitter.emit = state;
		}
	}
}
