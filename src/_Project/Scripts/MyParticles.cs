/*
 * Holds an inspector-set array of legacy particle animators and no logic.
 */
using UnityEngine;

public class MyParticles : MonoBehaviour {

	public ParticleAnimator[] mParticles;

}
