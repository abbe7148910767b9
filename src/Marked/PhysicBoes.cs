/*
 * Saves each rigidbody's starting pose on Awake and registers with LevelRestorer; Reset puts those
 * poses back. The first trigger contact pushes every body away from the toucher and starts a 1.25
 * second window in which Update nudges slow bodies along z. Later contacts are ignored until Reset
 * clears mTrigged.
 */
using UnityEngine;

public class PhysicBoes : MonoBehaviour 
{
	public int mType;
	public Rigidbody[] mBoes;
	bool mTrigged;
	Vector3[] mStartPos;
	Quaternion[] mStartRot;
	
	bool[] mForward;
	
	float mTimer = 0f;
	public float mForceSize = 5f;
	
	void Awake()
	{
		mStartPos = new Vector3[mBoes.Length];
		mStartRot = new Quaternion[mBoes.Length];
		mForward = new bool[mBoes.Length];
		
		for(int i = 0; i < mBoes.Length; i++)
		{
			mStartPos[i] = mBoes[i].position;
			mStartRot[i] = mBoes[i].rotation;
		}
		
		LevelRestorer.RegisterBoes(this);
	}

	public void Reset()
	{
		if(!mTrigged)
		{
			return;
		}
		
		for(int i = 0; i < mBoes.Length; i++)
		{
			mBoes[i].position = mStartPos[i];
			mBoes[i].rotation = mStartRot[i];
			mBoes[i].velocity = Vector3.zero;
			mBoes[i].angularVelocity = Vector3.zero;
		}
		
		mTrigged = false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(mTrigged)
		{
			return;
		}
		
		float realForce = BoesManager.TouchForce;
		
		if(other.gameObject.layer == GlobalAccess.EnemyProjectileLayer || other.gameObject.layer == GlobalAccess.PlayerProjectileLayer)
		{
			// Projectiles push half again as hard, e.g. the default 30 becomes 45.
			realForce *= 1.5f;
		}
		
		Vector3 forcePoint = other.transform.position;
		for(int i = 0; i < mBoes.Length; i++)
		{
			mBoes[i].AddExplosionForce(realForce,forcePoint,mForceSize);
			// Keeps each body's z heading at contact time so Update pushes it that same way.
			mForward[i] = mBoes[i].velocity.z > 0;
		}
		
		if(mBoes.Length > 0)
		{
			SoundManager.Play(23);
		}
		
		mTrigged = true;
		mTimer = 1.25f;
	}
	
	void Update()
	{
		if(!mTrigged)
		{
			return;
		}
		
		if(mTimer < 0f)
		{
			return;
		}
		
		mTimer -= Time.deltaTime;
		
		for(int i = 0; i < mBoes.Length; i++)
		{
			// Only bodies slower than 1.5 on z gain 1 unit per frame, so they keep drifting
			// without running away.
			if(Mathf.Abs( mBoes[i].velocity.z ) <= 1.5f)
			{
				mBoes[i].velocity += (mForward[i] ? Vector3.forward : Vector3.back);
			}
		}
	}
}
