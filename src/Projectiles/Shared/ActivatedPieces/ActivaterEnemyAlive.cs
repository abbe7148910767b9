/*
 * Counts enemies, as root Enemy-tagged objects, that enter the trigger and are remembered
 * permanently. Every half second, with a random first delay that staggers instances, LockUpdate
 * activates the pieces when any remembered enemy is active and the first piece is inactive. It
 * deactivates them when none is active. Either change can also disable this trigger's collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivaterEnemyAlive : ActivaterDual {
	public bool mDisableOnActivate;
	public bool mDisableOnDeactivate;
	private List<GameObject> mEnemies = new List<GameObject>();

	private void OnEnable() {
		InvokeRepeating("LockUpdate", Random.value, .5f);
	}
	
	private void OnDisable() {
		CancelInvoke();
	}
	
	protected override void OnTriggerEnter(Collider collision) {
		if(collision.CompareTag("Enemy")) {
			Transform t = collision.transform;
			// Climbs to the topmost Enemy-tagged ancestor so an enemy with several colliders is
			// stored once.
			while(t.parent != null && t.parent.CompareTag("Enemy"))
				t = t.parent;

			if(!mEnemies.Contains(t.gameObject))
				mEnemies.Add(t.gameObject);
		}
	}

	/// <summary>
	/// Empty override so leaving the area never deactivates; only LockUpdate does.
	/// </summary>
	protected override void OnTriggerExit(Collider collision) {

	}
	
	private void LockUpdate() {
		bool anyAlive = false;
		for(int i = 0; i < mEnemies.Count; ++i) {
			if(mEnemies[i].active) {
				anyAlive = true;
				break;
			}
		}
		if(mPiece != null && mPiece[0] != null 
		&& mPiece[0].IsActive && !anyAlive) {
			Deactivate();
			if(mDisableOnDeactivate)
				DisableCollider();
		}
		
		else if(mPiece != null && mPiece[0] != null 
		&& !mPiece[0].IsActive && anyAlive) {
			Activate();
			if(mDisableOnActivate)
				DisableCollider();
		}
	}
	
	private void DisableCollider() {
		gameObject.collider.enabled = false;
	}
}
