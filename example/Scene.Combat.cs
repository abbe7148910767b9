// The level's combat part: the loot the level deals, enemy loot markers and death effects, the turrets' aim and damage, the turrets' projectile pool, and the drone module.
using UnityEngine;

public static partial class MainScene
{
	/// <summary>
	/// Effect builds a death-effect asset that carries its own particle emitter and a lifetime of
	/// 1. Both the enemies' shared explosion and the turret pool's hit effect are made here.
	/// </summary>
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
		// The level's LootList takes its loot per stage from the LootList under the managers, so
		// the two lists agree on how much loot a stage gives.
		LootList shopLoot = Managers.GetComponentInChildren<LootList>(), loot = Game.GetComponentInChildren<LootList>();
		loot.mLootPerStage = shopLoot.mLootPerStage;
		Loot small = Add<Loot>("Troid"), big = Add<Loot>("Big Troid");
		small.mLootValue = 1;
		big.mLootValue = 5;
		foreach (Loot l in new Loot[] { small, big })
		{
			SphereCollider pickup = l.gameObject.AddComponent<SphereCollider>();
			pickup.isTrigger = true;
			pickup.radius = 1f; // a jump at the spot where the enemy fell takes it
			// Each loot prefab gets an empty array, so collecting it plays no death effect.
			l.mDeathEffects = new EnemyDeathEffect[0];
			Engine.MakeAsset(l.gameObject);
		}
		// The ratios pair with mLoot by index: 4 for Troid (value 1) and 1 for Big Troid (value
		// 5). There is a single table, at level 0. The jackpot holds only the big one.
		loot.mLootTables = new LootTableGroup[] { new LootTableGroup { mLevel = 0, mLoot = new Loot[] { small, big }, mRatios = new int[] { 4, 1 } } };
		loot.mJackpot = new Loot[] { big };

		EnemyDeathEffect death = Effect("EnemyExplosion");
		// BuildTuningTargets reaches the EnemyManager the same way, through the generation table's
		// mEnemyManager, so both edit the same prefab.
		EnemyManager em = Game.GetComponentInChildren<GenerationTable>().mEnemyManager.GetComponent<EnemyManager>();
		// Turret damage is 0.1 and twice that in hardcore.
		em.mTurretDmg = 0.1f;
		em.mTurretDmgHardcore = 0.2f;
		foreach (Enemy e in em.mEnemyPrefabs)
		{
			e.mHP = 2;
			Add<MeshRenderer>("Body", e.transform).material = new Material();
			e.mDeathEffects = new EnemyDeathEffect[] { death };
			// Each enemy's marker points back at its own enemy, with mIsEnemy set.
			LootMarker marker = Add<LootMarker>("LootMarker", e.transform);
			marker.mIsEnemy = true;
			marker.mEnemy = e;
			Engine.MakeAsset(e.gameObject);
		}
		// aims is indexed by turret index, so there must be at most four turret prefabs. Each
		// turret's forward is its aim, and its up is Vector3.back; turret 0 faces +y.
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
		// The pool's prefab is the shot's GameObject, which has speed 8 and a trigger collider.
		// Its hit effect is a second Effect, and the muzzle flash is its own asset.
		pool.mPrefab = shot.gameObject;
		pool.mHitEffect = Effect("TurretShotHit");
		pool.mMuzzleFlashPrefab = Add<ParticleEmitter>("TurretFlash");
		Engine.MakeAsset(pool.mMuzzleFlashPrefab.gameObject);

		ModuleManager modules = Wardrobe.GetComponent<ModuleManager>();
		// The array is one longer than before and the old modules are copied to the front. The
		// drone module lands last, so the existing modules keep their indices.
		ModuleSet[] sets = new ModuleSet[modules.mModules.Length + 1];
		modules.mModules.CopyTo(sets, 0);
		sets[sets.Length - 1] = new ModuleSet { mID = "Spakk2", mModule = BuildDrone() };
		modules.mModules = sets;
	}

	// Spakk, the drone module: it orbits the player and its gun fires at enemies near it.
	static UtilityDrone BuildDrone()
	{
		Drone d = Add<Drone>("Spakk");
		d.gameObject.AddComponent<Rigidbody>().useGravity = false;
		// The orbit prefab carries a child point 2 units above it on local y, and an Attatch with
		// mRotate off.
		OrbitPoint orbit = d.mOrbitPrefab = Add<OrbitPoint>("SpakkOrbit");
		orbit.mOrbitPoint = Go("Point", orbit.transform).transform;
		orbit.mOrbitPoint.localPosition = new Vector3(0, 2, 0);
		orbit.gameObject.AddComponent<Attatch>().mRotate = false;
		Engine.MakeAsset(orbit.gameObject);
		d.mFinController = Add<DroneFinController>("Fins", d.transform);
		// The fin and axis arrays are both empty, so this drone has no fins. The menu's Spakk
		// pairs two fins with two axes by index.
		d.mFinController.mFins = new Transform[0];
		d.mFinController.mRotationAxises = new Vector3[0];
		d.mTurret = Add<WeaponTurret>("Gun", d.transform);
		// The gun uses the wardrobe's weapon and ignores no extra colliders.
		d.mTurret.mWeapon = Wardrobe.mWeapon;
		d.mTurret.mMoreIgnores = new Collider[0];
		d.mFace = Add<MeshRenderer>("Face", d.transform);
		d.mFaces = new SpakkFaceGroup[5];
		// There are five face groups, each holding a single blank material named SpakkFace0 to
		// SpakkFace4.
		for (int i = 0; i < d.mFaces.Length; i++) d.mFaces[i] = new SpakkFaceGroup { mFaces = new Material[] { Blank<Material>("SpakkFace" + i) } };
		Engine.MakeAsset(d.gameObject);

		// This module wraps the drone and has no ArmorBoes. BuildCombat appends it under the ID
		// Spakk2.
		UtilityDrone m = Add<UtilityDrone>("Spakk Module");
		m.mDrone = d;
		m.mBoes = new ArmorBoes[0];
		Engine.MakeAsset(m.gameObject);
		return m;
	}
}
