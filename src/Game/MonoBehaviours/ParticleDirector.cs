/*
 * Emits particles at random intervals from random points around the emitter, each aimed at a
 * target whose position is read once in Awake.
 */
using UnityEngine;

public class ParticleDirector : MonoBehaviour {
	
	public Vector3 mSpawnOffset = Vector3.one;
	public Transform mTargetTransform;
	
	ParticleEmitter mEmitter;
	Vector3 mPos;
	Vector3 mOff;
	Vector3 mVel;
	Vector3 mTarget;
	
	float mTimer;
	float mMinEmi;
	float mMaxEmi;
	float mTargetTime;
	void Awake()
	{
		mEmitter = particleEmitter;
		mPos = mEmitter.transform.position;
		mTarget = mTargetTransform.position;
		// Converts emission rates into seconds between particles: a rate of 10 gives 0.1 seconds.
		mMinEmi = 1f/mEmitter.minEmission;
		mMaxEmi = 1f/mEmitter.maxEmission;
		mTargetTime = Random.Range(mMinEmi, mMaxEmi);
	}
	
	void Update()
	{
		mTimer += Time.deltaTime;
		// A loop rather than an if, so a long frame emits every particle that fell due during it.
		while(mTimer > mTargetTime)
		{
			mTimer -= mTargetTime;
			Emit();
		}
	}
	void Emit()
	{
		mOff.x = Random.Range(-mSpawnOffset.x, mSpawnOffset.x);
		mOff.y = Random.Range(-mSpawnOffset.y, mSpawnOffset.y);
		mOff.z = Random.Range(-mSpawnOffset.z, mSpawnOffset.z);
		// The velocity is the full vector from the spawn point to the target per second, and each
		// particle gets an energy of 1.
		mVel = mTarget - (mPos+mOff);
		mEmitter.Emit(mOff, mVel, Random.Range(mEmitter.minSize, mEmitter.maxSize), 1f, Color.white);
		mTargetTime = Random.Range(mMinEmi, mMaxEmi);
	}
}
