/*
 * Groups this object and all its descendants so that SetState switches them together. A SetState
 * call that arrives before collection is stored and replayed afterwards. Switching off registers
 * with LevelRestorer when mResetAtRestart is set.
 */
using UnityEngine;

public class Deactivatable : MonoBehaviour {
	
	protected GameObject[] mChildren;
	public bool mResetAtRestart = true;
	protected bool mGotPreState;
	protected bool mPreState;
	protected bool mIsLoot;
	
	protected virtual void Awake () {
		CollectKids();
	}
	public virtual void CollectKids(){
		// GetComponentsInChildren skips inactive objects, so the whole hierarchy is activated
		// first to collect all of it.
		gameObject.SetActiveRecursively(true);
		Transform[] temp = GetComponentsInChildren<Transform>();
		mChildren = new GameObject[temp.Length];
		for(int i = 0; i < mChildren.Length; i++){
			
			mChildren[i] = temp[i].gameObject;
		}
		if(mGotPreState){
			mGotPreState = false;
			SetState(mPreState);
		}
	}
	public virtual void SetState(bool state){
		if(mChildren == null){
			mGotPreState = true;
			mPreState = state;
			return;
		}
		if(!state && mResetAtRestart)
			LevelRestorer.RegisterDeactivition(this);

		for(int i = 0; i < mChildren.Length; i++){
			if(mChildren[i] != null && mChildren[i].active != state){
				mChildren[i].active = state;
			}
		}
	}
	
	public virtual void Add(GameObject newChild){
		GameObject[] temp = new GameObject[mChildren.Length+1];
		for(int i = 0; i < mChildren.Length; i++){
			temp[i] = mChildren[i];
		}
		temp[mChildren.Length] = newChild;
		mChildren = temp;
		// The new child copies the active state of the first collected entry.
		newChild.active = mChildren[0].active;
	}
}
