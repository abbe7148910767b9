/*
 * Each frame, ties particle colour, emission, arc damping and light colour to the enemy's
 * remaining health fraction. Full health gives white, calm particles, and no health gives red,
 * dense ones.
 */
using UnityEngine;

public class CoreColorChange : MonoBehaviour {
	
	public Enemy mEnemy;
	public ParticleRenderer[] mParticleRenderer;
	public ParticleEmitter mCoreEmitter;
	public ParticleEmitter mArcsEmitter;
	public ParticleAnimator mArcsAnimator;
	public Light mLight;
	
	void Update() {
		// At half health the ratio is 0.5, so the core emits 55, the arcs 12.5 and the damping is
		// 0.55.
		float ratio = mEnemy.mCurHP / mEnemy.mHP;
		for(int i = 0; i < mParticleRenderer.Length; i++) {
			mParticleRenderer[i].material.color = Color.Lerp(Color.red, Color.white, ratio);
		}
		
		mCoreEmitter.minEmission = Mathf.Lerp(100f, 10f, ratio);
		mCoreEmitter.maxEmission = mCoreEmitter.minEmission;
		// Random spread grows as health falls: none at full health and one unit on each of two
		// axes at zero.
		mCoreEmitter.rndVelocity = (Vector3.up + Vector3.right) * (1f - ratio);
		
		mArcsEmitter.minEmission = Mathf.Lerp(20f, 5f, ratio);
		mArcsEmitter.maxEmission = mArcsEmitter.minEmission;
		mArcsAnimator.damping = Mathf.Lerp(1f, 0.1f, ratio);
		if(mLight != null) {
			mLight.color = Color.Lerp(Color.red, Color.blue, ratio);
		}
	}
}
