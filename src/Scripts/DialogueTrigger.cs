/*
 * Clones a dialogue prefab under the generation root and triggers it once when the player enters.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour {
	
	public BossDialogTrigger mPrefab;	
	public bool AutoTrigger = false;
	
	bool mActivated = false;
	
	void Awake() {
		// The field now refers to the scene clone rather than the prefab asset.
		mPrefab = Instantiate(mPrefab) as BossDialogTrigger;
		mPrefab.transform.parent = GenerationTable.Root;
		mActivated = false;
	}
	
	void OnTriggerEnter(Collider other){
		// mActivated blocks only repeated entries, not direct calls to the public Trigger.
		if(other.CompareTag("Player") && !mActivated) {
			Trigger();
		}
	}
	
	public void Trigger() {
		if(mPrefab == null) {
			Debug.Log("No dialogue sequence in trigger");
			return;
		}
		mPrefab.Trigger();
		mActivated = true;
	}
}
