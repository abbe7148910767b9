using UnityEngine;

public class BossParticleEffect : BossResource
{
	public ParticleEmitter[] mEmitters;

	public override void Activate()
	{
		// Emits from every listed emitter on each call.
		for (int i = 0; i < this.mEmitters.Length; i++)
		{
			this.mEmitters[i].Emit();
		}
	}
}
