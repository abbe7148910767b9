/*
 * Shoot effect that emits from every listed particle emitter at once.
 */
using UnityEngine;

public class TurretEffectParticles : TurretShootEffect
{
	public ParticleEmitter[] mEmitters;

	public override void Shoot()
	{
		for (int i = 0; i < mEmitters.Length; i++)
		{
			mEmitters[i].Emit();
		}
	}
}
