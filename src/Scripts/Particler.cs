/*
 * Each frame, copies every particle of this object's emitter into the shared ParticleTrial
 * emitter.
 */
using UnityEngine;

public class Particler : MonoBehaviour {
	
	ParticleEmitter mEmitter;
	
	void Start () {
		mEmitter = particleEmitter;
	}
	void Update () {
		// ParticleTrial's Start must already have set ParticleTrial.mEmitter.
		for(int i = 0; i < mEmitter.particles.Length; i++){
		ParticleTrial.mEmitter.Emit(mEmitter.particles[i].position, mEmitter.particles[i].velocity, mEmitter.particles[i].size, mEmitter.particles[i].energy, mEmitter.particles[i].color, mEmitter.particles[i].rotation, mEmitter.particles[i].angularVelocity);
		}
	}
}
