/*
 * Registers an enemy spawn slot with EnemyManager, except on Easy when the slot is marked
 * hard-only.
 */
using UnityEngine;

public class EnemySlot : MonoBehaviour 
{
	public bool mManifestOnlyOnHard = false;
	public bool mAlwaysCreate;
	public Enemy mEnemyOverride;
	public Transform[] mPath; 

	void Awake()
	{
		if(GlobalAccess.LevelDifficulty == LevelDifficulties.Easy && mManifestOnlyOnHard)
		{
			Destroy(gameObject);
			return;
		}
		EnemyManager.RegisterEnemySlot(this);
	}

}
