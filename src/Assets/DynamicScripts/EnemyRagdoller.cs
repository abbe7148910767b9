using UnityEngine;
using System;

public class EnemyRagdoller : MonoBehaviour {

	/*
		Used to handle Enemy ragdolling,
		the bodies are uncommon but there are a default that will work
		but a fail safe to restore their inital rotations is needed since
		the enemies constantly get re-used, and we can't be sure that they are cleared out.
	*/
	
	public Rigidbody[] mBodies;
	
	GameObject[] mGOs;
	Transform[] mTrans;
	
	Vector3[] mStartPos;
	Quaternion[] mStartRots;
	
	bool mInitiated;
	
	public float mLifetime = 3;

    public float mForceEnhancer = 1.0f;
	
	void Initiate(){
		mGOs = new GameObject[mBodies.Length+1];
		mTrans = new Transform[mBodies.Length];
		mStartPos = new Vector3[mBodies.Length];
		mStartRots = new Quaternion[mBodies.Length];
		for(int i = 0; i < mBodies.Length; i++){
			if(mBodies[i] == null) continue;
			
			mGOs[i] = mBodies[i].gameObject;
			if(mGOs[i] != null){
				mTrans[i] = mGOs[i].transform;
				mStartPos[i] = mTrans[i].localPosition;
				mStartRots[i] = mTrans[i].localRotation;
			}
		}
		mGOs[mGOs.Length-1] = gameObject;
		enabled = false;
		mInitiated = true;
	}
	public void Force(){
		if(!mInitiated)
			Initiate();
		//Set Bodies to behave under forces
		enabled = true;
		if(!mGOs[mGOs.Length-1].active){
			mGOs[mGOs.Length-1].active = true;
		}
		for(int i = 0; i < mBodies.Length; i++){
			if(mBodies[i] == null) continue;
			mBodies[i].isKinematic = false;
			mBodies[i].WakeUp();
			if(!mGOs[i].active)
				mGOs[i].SetActiveRecursively(true);
			mBodies[i].AddForce(new Vector3(UnityEngine.Random.Range(-1.0F,1.0F)*mForceEnhancer,UnityEngine.Random.Range(0.5F,1.0F)*mForceEnhancer,UnityEngine.Random.Range(-1.0F,1.0F)*mForceEnhancer));
			mBodies[i].AddTorque(new Vector3(UnityEngine.Random.Range(-5.0F,5.0F)*mForceEnhancer,UnityEngine.Random.Range(-5.0F,5.0F)*mForceEnhancer,UnityEngine.Random.Range(-5.0F,5.0F)*mForceEnhancer));
		}
	}
	public void Deactivate(){
		if(!mInitiated)
			Initiate();
		//Reset Bodies,
		for(int i = 0; i < mBodies.Length; i++){
			if(mBodies[i] == null) continue;
			mTrans[i].localPosition = mStartPos[i];
			mTrans[i].localRotation = mStartRots[i];
			mBodies[i].isKinematic = true;
			mBodies[i].Sleep();
			mGOs[i].active = false;
		}
		enabled = false;
	}
}
