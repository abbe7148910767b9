using UnityEngine;

/// <summary>
/// Helper scripts that allows the lvl designer to place a slot for enemies in the arrangement,
/// this is then replaced by a random enemy available in its aspect.
/// </summary>
public class GroundEnemyMarker : MonoBehaviour {
	/// <summary>
	/// If enabled, this marker is removed on Moderate mode and only
	/// manifests on Hard mode.
	/// </summary>
	public bool mManifestOnlyOnHard = false;
	
	/// <summary>
	/// If enabled, this marker will always create an enemy, even if it's not on
	/// the above mode.
	/// </summary>
	public bool mAlwaysCreate = false;
	
	/// <summary>
	/// If set, this marker will always create this enemy.
	/// </summary>
	public Enemy mOverrideEnemy;
	
	/// <summary>
	/// On Moderate, hard-only markers are destroyed and never registered. Every other case
	/// registers the slot.
	/// </summary>
	void Awake() {
		// Hard-only markers don't register on Moderate Mode
		if (GlobalAccess.LevelDifficulty == LevelDifficulties.Moderate &&
			mManifestOnlyOnHard) {
				Destroy(gameObject);
		}
		else {
			EnemyManager.RegisterGroundEnemySlot(this);
		}
	}
}
