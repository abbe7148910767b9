// The level's combat part: the equipped weapon in the level's wardrobe, the loot the level deals, enemy loot markers and
// death effects, the turrets' aim and damage, and the turrets' projectile pool.
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	static EnemyDeathEffect Effect(string name)
	{
		EnemyDeathEffect e = Add<EnemyDeathEffect>(name);
		e.mEmitter = e.gameObject.AddComponent<ParticleEmitter>();
		e.mLifeTime = 1;
		Engine.MakeAsset(e.gameObject);
		return e;
	}

	static partial void BuildCombat()
	{
		Transform g = Game.transform;
		EquipPlayer wardrobe = Game.GetComponentInChildren<EquipPlayer>();
		if (wardrobe != null && wardrobe.mWeapon == null)
		{
			wardrobe.mWeapon = Wardrobe.mWeapon;
			wardrobe.mStoreList = Wardrobe.mStoreList;
		}
		LootList shopLoot = Managers.GetComponentInChildren<LootList>(), loot = Game.GetComponentInChildren<LootList>();
		if (shopLoot != null && loot != null)
		{
			loot.mLootTables = shopLoot.mLootTables;
			loot.mJackpot = shopLoot.mJackpot;
			loot.mLootPerStage = shopLoot.mLootPerStage;
		}

		EnemyDeathEffect death = Effect("EnemyExplosion");
		EnemyManager em = Game.GetComponentInChildren<GenerationTable>().mEnemyManager.GetComponent<EnemyManager>();
		em.mTurretDmg = 0.1f;
		em.mTurretDmgHardcore = 0.2f;
		foreach (Enemy e in em.mEnemyPrefabs)
		{
			e.mHP = 2;
			Add<MeshRenderer>("Body", e.transform).material = new Material();
			e.mDeathEffects = new EnemyDeathEffect[] { death };
			LootMarker marker = Add<LootMarker>("LootMarker", e.transform);
			marker.mIsEnemy = true;
			marker.mEnemy = e;
			Engine.MakeAsset(e.gameObject);
		}
		Vector3[] aims = { Vector3.up, Vector3.down, Vector3.left, Vector3.right };
		for (int i = 0; i < em.mTurretPrefabs.Length; i++)
		{
			Turret t = em.mTurretPrefabs[i];
			t.mFollowPlayer = true;
			t.mDeathEffects = new EnemyDeathEffect[] { death };
			t.mDeathMaterial = Blank<Material>("TurretWreck");
			t.transform.rotation = Quaternion.LookRotation(aims[i], Vector3.back);
		}

		TurretProjectilePool pool = Add<TurretProjectilePool>("TurretProjectilePool", g);
		Projectile shot = Add<Projectile>("TurretShot");
		shot.mSpeed = 8;
		shot.gameObject.AddComponent<SphereCollider>().isTrigger = true;
		shot.gameObject.AddComponent<MeshRenderer>();
		Engine.MakeAsset(shot.gameObject);
		pool.mPrefab = shot.gameObject;
		pool.mHitEffect = Effect("TurretShotHit");
		pool.mMuzzleFlashPrefab = Add<ParticleEmitter>("TurretFlash");
		Engine.MakeAsset(pool.mMuzzleFlashPrefab.gameObject);
	}
}
