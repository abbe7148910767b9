/*
 * Mirrors this component's enable and disable onto the listed objects, skipping null entries.
 */
using UnityEngine;

public class ChildStateSyncer : MonoBehaviour {
	public GameObject[] mChildren;
	
	void OnEnable () {
		SetState (true);
	}
	void OnDisable () {
		SetState (false);
	}
	public void SetState(bool state){
		if(mChildren == null) return;
		for(int i = 0; i < mChildren.Length; i++){
			if(mChildren[i] != null){
				mChildren[i].active = state;
			}
		}
	}
}
