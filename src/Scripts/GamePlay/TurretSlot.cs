/*
 * Registers a turret slot with EnemyManager, destroying hard-only slots on Easy.
 */
using UnityEngine;

public class TurretSlot : MonoBehaviour
{

	public TurretDirection mType;
	public bool mManifestOnlyOnHard = false;
	public float mShootSpeed = 3;


	void Awake()
	{
		if(GlobalAccess.LevelDifficulty == LevelDifficulties.Easy && mManifestOnlyOnHard)
		{
			Destroy(gameObject);
			return;
		}
		EnemyManager.RegisterTurretSlot(this);
	}
}
