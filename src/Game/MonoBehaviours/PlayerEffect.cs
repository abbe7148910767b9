/*
 * Plays a particle effect either as a single burst or as emission that stays on only while
 * Activate keeps being called.
 */
using UnityEngine;

public class PlayerEffect : MonoBehaviour {
	
	public bool mOneShot = true;
	
	public PlayerFXType mEffectType;
	public ParticleEmitter mEmitter;
	public bool mDisableOnDeath;
	
	int mActive;
	
	public void Activate()
	{
		if(mOneShot)
		{
			if(mEmitter == null)
				return;
			mEmitter.ClearParticles();
			mEmitter.Emit();
		}
		else if(mEmitter != null)
		{
			mEmitter.emit = true;
			// Emission stops three frames after the last Activate call. If mDisableOnDeath is set,
			// it stops at once after the player dies.
			mActive = 3;
		}
	}
	
	void Update()
	{
		if(mOneShot || mActive <= 0)
			return;
		
		if(mDisableOnDeath && Player.Dead)
		{
			mActive = 0;
		}
		
		mActive--;
		if(mActive <= 0)
		{
			mEmitter.emit = false;
		}
		
	}
}
