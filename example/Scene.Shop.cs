// The weapon and armor factories with their designer data, the wardrobe, and the shop (NeoShopController and its tabs).
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	public static EquipPlayer Wardrobe;
	static readonly string[] sManufacturers = { "Drauger", "Rengric", "Maqwuian", "Orbus", "Galagic" };

	static T Asset<T>(T c) where T : Component { Engine.MakeAsset(c.gameObject); return c; }

	static Material[] Materials(string prefix, int n)
	{
		Material[] m = new Material[n];
		for (int i = 0; i < n; i++) m[i] = Blank<Material>(prefix + i);
		return m;
	}

	static WordList Words(string name, Transform parent, params string[] words)
	{
		WordList w = Add<WordList>(name, parent);
		w.mWords = words;
		return w;
	}

	static Descriptions Describe(Transform parent, string thing)
	{
		Descriptions d = Add<Descriptions>("Descriptions", parent);
		string s = "The <model> is a " + thing + " from ";
		d.mDrauger = new string[] { s + "Drauger." };
		d.mRengric = new string[] { s + "Rengric." };
		d.mMaqwuian = new string[] { s + "Maqwuian." };
		d.mOrbus = new string[] { s + "Orbus." };
		d.mGalagic = new string[] { s + "Galagic." };
		return d;
	}

	// A weapon prefab with its projectile, muzzle flash, hit effect and model (WeaponGFX with a barrel and a flash point).
	static Weapon WeaponPrefab(string name, ProjectileDispersal dispersal, int cost, int premium, int power)
	{
		Weapon w = Add<Weapon>(name);
		w.mType = ProjectileType.Forward;
		w.mShape = ProjectileShape.FESK;
		w.mHitType = ProjectileHitType.Damage;
		w.mDispersal = dispersal;
		w.mPlayerOwned = true;
		w.mCost = cost;
		w.mPremiumCost = premium;
		w.mPowerLevel = power;
		w.mShopName = name;
		w.mDescription = "The " + name + ".";
		w.mFesk = Go(name + " Fesk");
		w.mFesk.AddComponent<MeshRenderer>();
		w.mFesk.AddComponent<SphereCollider>();
		w.mShootEffect = Go(name + " Flash");
		w.mShootEffect.AddComponent<ParticleEmitter>();
		w.mHitGFXs = new GameObject[] { Go(name + " Hit") };
		w.mHitGFXs[0].AddComponent<ParticleEmitter>();
		WeaponGFX gfx = w.mWeaponGFX = Add<WeaponGFX>(name + " GFX");
		gfx.mManufacturerMaterials = Materials(name + " Paint", sManufacturers.Length);
		gfx.mJoint = "RightHand";
		Add<WeaponPosition>("Barrel", gfx.transform).gameObject.AddComponent<MeshRenderer>();
		Add<WeaponPosition>("Muzzle", gfx.transform).mIsFlashGFX = true;
		foreach (GameObject g in new GameObject[] { w.mFesk, w.mShootEffect, w.mHitGFXs[0], gfx.gameObject, w.gameObject }) Engine.MakeAsset(g);
		return w;
	}

	static Equipment ArmorPrefab(string name, int cost, int premium, int power, float hp, float speed, float jump, bool module)
	{
		Equipment e = Add<Equipment>(name);
		e.mCost = cost;
		e.mPremiumCost = premium;
		e.mPowerLevel = power;
		e.mModule = module;
		e.mShopName = name;
		e.mDescription = "The " + name + ".";
		e.mHP = hp / 100;
		e.mSpeed = speed / 100;
		e.mIncreaseJumpStrength = jump / 100;
		e.mShopHealth = hp;
		e.mShopSpeed = speed;
		e.mShopJump = jump;
		e.mArmorMaterial = Blank<Material>(name);
		e.mBoes = new ArmorBoes[0];
		return Asset(e);
	}

	static void EnsureWardrobe()
	{
		if (Wardrobe != null && Wardrobe.transform.parent == Managers.transform) return;
		Wardrobe = Add<EquipPlayer>("Wardrobe", Managers.transform);
		ModuleManager modules = Wardrobe.gameObject.AddComponent<ModuleManager>();
		modules.mWardrobe = Wardrobe;
		modules.mModules = new ModuleSet[0];
		Wardrobe.mWeapon = WeaponPrefab("Peashooter", ProjectileDispersal.Single, 0, 0, 20);
		Wardrobe.mArmor = ArmorPrefab("Maqwuian Standard Suit", 0, 0, 20, 0, 0, 0, false);
		Wardrobe.mStoreList = new EquipList[] {
			new EquipList { id = "Weapons", mEquipments = new Item[] { Wardrobe.mWeapon, WeaponPrefab("Orbus Railgun", ProjectileDispersal.Single, 0, 40, 60) } },
			new EquipList { id = "Armors", mEquipments = new Item[] { Wardrobe.mArmor, ArmorPrefab("Orbus Aegis", 0, 30, 60, 40, 10, 10, false) } },
			new EquipList { id = "Modules", mEquipments = new Item[] { ArmorPrefab("Drauger Plating Module", 400, 0, 25, 10, 0, 0, true) } },
		};
	}

	static void BuildLootList()
	{
		if (Object.FindObjectOfType(typeof(LootList)) != null) return;
		LootList loot = Add<LootList>("LootList", Managers.transform);
		loot.mLootPerStage = new int[] { 100, 100, 150, 200, 260, 330, 410, 500, 600, 710, 830, 960, 1100, 1250, 1410, 1580, 1760, 1950, 2150, 2360, 2580 };
		Loot small = Add<Loot>("Troid"), big = Add<Loot>("Big Troid");
		small.mLootValue = 1;
		big.mLootValue = 5;
		foreach (Loot l in new Loot[] { small, big })
		{
			l.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			l.mDeathEffects = new EnemyDeathEffect[0];
			Engine.MakeAsset(l.gameObject);
		}
		loot.mLootTables = new LootTableGroup[] { new LootTableGroup { mLevel = 0, mLoot = new Loot[] { small, big }, mRatios = new int[] { 4, 1 } } };
		loot.mJackpot = new Loot[] { big };
	}

	static partial void BuildWeapons(GameObject weaponFactory)
	{
		Transform t = weaponFactory.transform;
		EnsureWardrobe();
		BuildLootList();

		AdjectiveLists adjectives = Add<AdjectiveLists>("AdjectiveList", t);
		adjectives.mSlow = Words("Slow", adjectives.transform, "Heavy", "Ponderous", "Thundering");
		adjectives.mMedium = Words("Medium", adjectives.transform, "Steady", "Reliable", "Tactical");
		adjectives.mFast = Words("Fast", adjectives.transform, "Rapid", "Frantic", "Buzzing");
		adjectives.mManufacturers = new Manufacturer[sManufacturers.Length];
		for (int i = 0; i < sManufacturers.Length; i++)
			adjectives.mManufacturers[i] = new Manufacturer(sManufacturers[i], Color.white) { mID = i, mMaxValue = (i + 1f) / sManufacturers.Length };

		WeaponFactory f = weaponFactory.AddComponent<WeaponFactory>();
		f.mManager = Add<GeneratedWeaponManager>("GeneratedWeaponManager", t);
		f.mLootList = (LootList)Object.FindObjectOfType(typeof(LootList));
		f.mDescriptions = Describe(t, "weapon");
		f.mWardrobe = Wardrobe;
		f.mStagesToAfford = new float[] { 1, 1, 1.2f, 1.4f, 1.6f, 1.8f, 2, 2.2f, 2.4f, 2.6f, 2.8f, 3, 3.2f, 3.4f, 3.6f, 3.8f, 4, 4.2f, 4.4f, 4.6f, 4.8f };
		f.mLevelVariationCurve = new AnimationCurve(new Keyframe(0, -1), new Keyframe(1, 1));
		f.mLevelVariationMultiplier = 1;
		f.mTemplates = new WeaponTemplate[] { Template("Blaster", t, ProjectileDispersal.Single, 1), Template("Scattergun", t, ProjectileDispersal.Spread, 1) };
	}

	static WeaponTemplate Template(string name, Transform parent, ProjectileDispersal dispersal, int minLevel)
	{
		WeaponTemplate template = Add<WeaponTemplate>(name, parent);
		template.mWeapon = WeaponPrefab(name + " Prefab", dispersal, 0, 0, 0);
		template.mMinLevel = minLevel;
		return template;
	}

	static partial void BuildArmor(GameObject armorFactory)
	{
		Transform t = armorFactory.transform;
		EnsureWardrobe();
		BuildLootList();

		ArmorFactory f = armorFactory.AddComponent<ArmorFactory>();
		f.mManager = Add<GeneratedArmorManager>("GeneratedArmorManager", t);
		f.mLootList = (LootList)Object.FindObjectOfType(typeof(LootList));
		f.mDescriptions = Describe(t, "suit");
		f.mWardrobe = Wardrobe;
		f.mHPNormaliser = f.mSpeedNormaliser = f.mJumpNormaliser = 1;
		f.mStagesToAfford = new float[] { 1, 1, 1.2f, 1.4f, 1.6f, 1.8f, 2, 2.2f, 2.4f, 2.6f, 2.8f, 3, 3.2f, 3.4f, 3.6f, 3.8f, 4, 4.2f, 4.4f, 4.6f, 4.8f };
		f.mLevelVariationCurve = new AnimationCurve(new Keyframe(0, -1), new Keyframe(1, 1));
		f.mLevelVariationMultiplier = 1;
		f.mGalagicArmorGFX = ArmorGFX("Galagic");
		f.mRengricArmorGFX = ArmorGFX("Rengric");
		f.mDraugerArmorGFX = ArmorGFX("Drauger");
		f.mMaqwuianArmorGFX = ArmorGFX("Maqwuian");
		f.mSpeedMaterial = Blank<Material>("SpeedArmor");
		f.mJumpMaterial = Blank<Material>("JumpArmor");
		f.mHPMaterial = Blank<Material>("HPArmor");
		f.mBalanceMaterial = Blank<Material>("BalanceArmor");
		f.mSpeedManu = "Galagic";
		f.mJumpManu = "Rengric";
		f.mHPManu = "Drauger";
		f.mBalanceManu = "Maqwuian";
		f.mSpeedAdjectives = Words("SpeedAdjectives", t, "Swift", "Nimble");
		f.mJumpAdjectives = Words("JumpAdjectives", t, "Soaring", "Springy");
		f.mHPAdjectives = Words("HPAdjectives", t, "Bulwark", "Stalwart");
		f.mBalancedAdjectives = Words("BalancedAdjectives", t, "Versatile", "Even");
		f.mArmorNouns = Words("ArmorNouns", t, "Suit", "Carapace", "Harness");
	}

	// One group a manufacturer from level 0: a shoulder pad on the rig's "Spine" joint.
	static ArmorGFXGroup[] ArmorGFX(string manufacturer)
	{
		ArmorBoes pad = Add<ArmorBoes>(manufacturer + " Pad");
		pad.mJoint = "Spine";
		pad.mRotation = Quaternion.identity;
		pad.gameObject.AddComponent<MeshRenderer>();
		return new ArmorGFXGroup[] { new ArmorGFXGroup { mLevel = 0, mArmorPieces = new ArmorBoes[] { Asset(pad) } } };
	}
}
