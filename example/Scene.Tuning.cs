// Remote tuning: ExternalVars fetches Playtomic's GameVars into GV_ prefs and hands them to the manipulators: progression,
// analytics, loot and prices, weapons and weapon templates, and (once the game scene is in) the enemies and their mix.
using UnityEngine;

public static partial class MainScene
{
	static partial void BuildTuning()
	{
		ExternalVars vars = Add<ExternalVars>("ExternalVars", Managers.transform);
		GameObject g = vars.gameObject;
		ProgressionManipulator progression = g.AddComponent<ProgressionManipulator>();
		progression.mProgression = Managers.GetComponentInChildren<Progression>();
		StateManager sm = Managers.GetComponent<StateManager>();
		CreditManipulator credits = g.AddComponent<CreditManipulator>();
		credits.mWeaponFactory = sm.mWeaponFactory.GetComponent<WeaponFactory>();
		credits.mArmorFactory = sm.mArmorFactory.GetComponent<ArmorFactory>();
		WeaponManipulator weapons = g.AddComponent<WeaponManipulator>();
		weapons.mWeapons = new Weapon[] { Wardrobe.mWeapon, (Weapon)Wardrobe.mStoreList[0].mEquipments[0] };
		WeaponTemplateManipulator templates = g.AddComponent<WeaponTemplateManipulator>();
		templates.mTemplates = credits.mWeaponFactory.mTemplates;
		vars.mManipulators = new ExternalManipulator[] { progression, g.AddComponent<AnalyticsManipulator>(), credits, weapons, templates,
			g.AddComponent<EnemyManagerManipulator>(), g.AddComponent<EnemyManipulator>() };
	}

	/// <summary>The game scene's parts the GameVars tune: the level's loot, the enemy manager prefab's mix and the enemy prefabs.</summary>
	static partial void BuildTuningTargets()
	{
		GameObject g = Managers.GetComponentInChildren<ExternalVars>().gameObject;
		EnemyManager em = Game.GetComponentInChildren<GenerationTable>().mEnemyManager.GetComponent<EnemyManager>();
		g.GetComponent<CreditManipulator>().mLootList = Game.GetComponentInChildren<LootList>();
		g.GetComponent<EnemyManagerManipulator>().mEnemyManager = em;
		Enemy[] enemies = new Enemy[em.mEnemyPrefabs.Length + em.mTurretPrefabs.Length];
		em.mEnemyPrefabs.CopyTo(enemies, 0);
		em.mTurretPrefabs.CopyTo(enemies, em.mEnemyPrefabs.Length);
		g.GetComponent<EnemyManipulator>().mEnemies = enemies;
	}
}
