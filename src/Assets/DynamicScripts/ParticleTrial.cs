/*
 * Exposes this object's particle emitter through a static field on Start.
 */
using UnityEngine;

public class ParticleTrial : MonoBehaviour {
	
	public static ParticleEmitter mEmitter;
	
	void Start(){
		mEmitter = particleEmitter;
	}
}
