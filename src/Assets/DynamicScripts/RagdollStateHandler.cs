/*
 * Switches ragdoll physics for mBodies and mHair: true makes them non-kinematic and wakes them,
 * false makes them kinematic and puts them to sleep.
 */
using UnityEngine;

public class RagdollStateHandler : MonoBehaviour {
	
	public Rigidbody[] mBodies;
	public Rigidbody[] mHair;
	
	public void SetState(bool state){
		for(int i = 0; i < mBodies.Length; i++){
			mBodies[i].isKinematic = !state;
			if(!state)
				mBodies[i].Sleep();
			else{
				mBodies[i].WakeUp();
			}
		}
		for(int i = 0; i < mHair.Length; i++){
			mHair[i].isKinematic = !state;
			if(!state)
				mHair[i].Sleep();
			else{
				mHair[i].WakeUp();
			}
		}
	}
}
