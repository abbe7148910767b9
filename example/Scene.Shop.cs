// The weapon and armor factories with their designer data, the wardrobe, and the shop (NeoShopController and its tabs).
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	/// <summary>
	/// Shared by BuildWeapons, BuildArmor and BuildShop: each calls EnsureWardrobe first, so
	/// whichever runs first creates the wardrobe with its starter gear and store lists, and the
	/// others reuse it while it stays under Managers.
	/// </summary>
	public static EquipPlayer Wardrobe;
	/// <summary>
	/// The order here is the manufacturer index everywhere in this file: Manufacturer.mID, the
	/// paint materials in WeaponGFX and the first five logo textures all follow it, and its length
	/// of five sizes those arrays.
	/// </summary>
	static readonly string[] sManufacturers = { "Drauger", "Rengric", "Maqwuian", "Orbus", "Galagic" };

	/// <summary>
	/// Makes the component's GameObject an asset and hands the same component back, so a prefab can
	/// be built and stored in one expression.
	/// </summary>
	static T Asset<T>(T c) where T : Component { Engine.MakeAsset(c.gameObject); return c; }

	/// <summary>
	/// Creates n blank materials named by prefix and index; for example, prefix "Peashooter Paint"
	/// with n = 5 gives "Peashooter Paint0" through "Peashooter Paint4".
	/// </summary>
	static Material[] Materials(string prefix, int n)
	{
		Material[] m = new Material[n];
		for (int i = 0; i < n; i++) m[i] = Blank<Material>(prefix + i);
		return m;
	}

	/// <summary>
	/// The params list lets callers pass the words inline; the array is stored as is in the new
	/// WordList under parent.
	/// </summary>
	static WordList Words(string name, Transform parent, params string[] words)
	{
		WordList w = Add<WordList>(name, parent);
		w.mWords = words;
		return w;
	}

	/// <summary>
	/// One single-sentence array per manufacturer; with thing "weapon" the Orbus entry reads "The
	/// &lt;model&gt; is a weapon from Orbus.", and the &lt;model&gt; token stays in the text as
	/// written.
	/// </summary>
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
		// Builds a player-owned forward damage weapon whose shop name and description both come
		// from name; its parts are separate objects made into assets together at the end.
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
		w.mFesk.AddComponent<Rigidbody>().isKinematic = true; // moved by its own code, meets what it flies into
		w.mShootEffect = Go(name + " Flash");
		w.mShootEffect.AddComponent<ParticleEmitter>();
		w.mHitGFXs = new GameObject[] { Go(name + " Hit") };
		w.mHitGFXs[0].AddComponent<ParticleEmitter>();
		WeaponGFX gfx = w.mWeaponGFX = Add<WeaponGFX>(name + " GFX");
		// One paint material per manufacturer, indexed in sManufacturers order.
		gfx.mManufacturerMaterials = Materials(name + " Paint", sManufacturers.Length);
		// Same joint name as the "RightHand" object BuildShop places under the display port's
		// animation.
		gfx.mJoint = "RightHand";
		Add<WeaponPosition>("Barrel", gfx.transform).gameObject.AddComponent<MeshRenderer>();
		// Of the two WeaponPosition children, only this one is flagged as the flash point; the
		// barrel carries the renderer.
		Add<WeaponPosition>("Muzzle", gfx.transform).mIsFlashGFX = true;
		// Each of the five objects becomes an asset, the weapon itself last, after the parts it
		// points to.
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
		// The game stats are the shop figures divided by 100, while the shop fields keep the raw
		// figures; for example, hp 40 gives mHP 0.4 and mShopHealth 40.
		e.mHP = hp / 100;
		e.mSpeed = speed / 100;
		e.mIncreaseJumpStrength = jump / 100;
		e.mShopHealth = hp;
		e.mShopSpeed = speed;
		e.mShopJump = jump;
		e.mArmorMaterial = Blank<Material>(name);
		// No armor pieces hang on the rig for these fixed suits; the factory's generated armor
		// gets its pieces from ArmorGFX.
		e.mBoes = new ArmorBoes[0];
		return Asset(e);
	}

	static void EnsureWardrobe()
	{
		// Returns early only when a wardrobe exists and is still a child of the current Managers
		// object; otherwise a fresh one is built there.
		if (Wardrobe != null && Wardrobe.transform.parent == Managers.transform) return;
		Wardrobe = Add<EquipPlayer>("Wardrobe", Managers.transform);
		// The module manager sits on the wardrobe's own object, points back at it and starts with
		// no module sets.
		ModuleManager modules = Wardrobe.gameObject.AddComponent<ModuleManager>();
		modules.mWardrobe = Wardrobe;
		modules.mModules = new ModuleSet[0];
		// The starter weapon and suit cost nothing in either currency and both have power 20.
		Wardrobe.mWeapon = WeaponPrefab("Peashooter", ProjectileDispersal.Single, 0, 0, 20);
		Wardrobe.mArmor = ArmorPrefab("Maqwuian Standard Suit", 0, 0, 20, 0, 0, 0, false);
		// Three store lists keyed by id; the railgun and the aegis are priced only in premium
		// currency (40 and 30), and the module only in credits (400).
		Wardrobe.mStoreList = new EquipList[] {
			new EquipList { id = "Weapons", mEquipments = new Item[] { WeaponPrefab("Orbus Railgun", ProjectileDispersal.Single, 0, 40, 60) } },
			new EquipList { id = "Armors", mEquipments = new Item[] { ArmorPrefab("Orbus Aegis", 0, 30, 60, 40, 10, 10, false) } },
			new EquipList { id = "Modules", mEquipments = new Item[] { ArmorPrefab("Drauger Plating Module", 400, 0, 25, 10, 20, 15, true) } },
		};
	}

	// The loot each stage pays, which prices are made from.
	static void BuildLootList()
	{
		// Both factories call this, so the second call finds the first LootList and returns,
		// leaving one in the scene.
		if (Object.FindObjectOfType(typeof(LootList)) != null) return;
		LootList loot = Add<LootList>("LootList", Managers.transform);
		// 21 values, the same count as mStagesToAfford in both factories.
		loot.mLootPerStage = new int[] { 100, 100, 150, 200, 260, 330, 410, 500, 600, 710, 830, 960, 1100, 1250, 1410, 1580, 1760, 1950, 2150, 2360, 2580 };
	}

	static partial void BuildWeapons(GameObject weaponFactory)
	{
		Transform t = weaponFactory.transform;
		// These must come before the factory fields below: mWardrobe reads Wardrobe, and mLootList
		// is found by FindObjectOfType, so it would be null if BuildLootList had not run.
		EnsureWardrobe();
		BuildLootList();
		// The processing popup is built only on the weapon factory's path.
		ShopServices();

		AdjectiveLists adjectives = Add<AdjectiveLists>("AdjectiveList", t);
		adjectives.mSlow = Words("Slow", adjectives.transform, "Heavy", "Ponderous", "Thundering");
		adjectives.mMedium = Words("Medium", adjectives.transform, "Steady", "Reliable", "Tactical");
		adjectives.mFast = Words("Fast", adjectives.transform, "Rapid", "Frantic", "Buzzing");
		// One Manufacturer per name, sharing the sManufacturers index as mID.
		adjectives.mManufacturers = new Manufacturer[sManufacturers.Length];
		for (int i = 0; i < sManufacturers.Length; i++)
			adjectives.mManufacturers[i] = new Manufacturer(sManufacturers[i], Color.white) { mID = i, mMaxValue = (i + 1f) / sManufacturers.Length };

		WeaponFactory f = weaponFactory.AddComponent<WeaponFactory>();
		f.mManager = Add<GeneratedWeaponManager>("GeneratedWeaponManager", t);
		f.mLootList = (LootList)Object.FindObjectOfType(typeof(LootList));
		f.mDescriptions = Describe(t, "weapon");
		f.mWardrobe = Wardrobe;
		// Starts at 1 for the first two entries, then rises by 0.2 per entry up to 4.8 at the
		// 21st; the armor factory uses the same table.
		f.mStagesToAfford = new float[] { 1, 1, 1.2f, 1.4f, 1.6f, 1.8f, 2, 2.2f, 2.4f, 2.6f, 2.8f, 3, 3.2f, 3.4f, 3.6f, 3.8f, 4, 4.2f, 4.4f, 4.6f, 4.8f };
		// The curve runs linearly from -1 at 0 to 1 at 1, and a multiplier of 1 leaves that range
		// unchanged.
		f.mLevelVariationCurve = new AnimationCurve(new Keyframe(0, -1), new Keyframe(1, 1));
		f.mLevelVariationMultiplier = 1;
		// Each template builds its own weapon prefab, one single-shot and one spread, and both are
		// open from level 1.
		f.mTemplates = new WeaponTemplate[] { Template("Blaster", t, ProjectileDispersal.Single, 1), Template("Scattergun", t, ProjectileDispersal.Spread, 1) };
	}

	static WeaponTemplate Template(string name, Transform parent, ProjectileDispersal dispersal, int minLevel)
	{
		WeaponTemplate template = Add<WeaponTemplate>(name, parent);
		// The template's weapon is named with a " Prefab" suffix, and its costs and power are all
		// zero.
		template.mWeapon = WeaponPrefab(name + " Prefab", dispersal, 0, 0, 0);
		template.mMinLevel = minLevel;
		return template;
	}

	static partial void BuildArmor(GameObject armorFactory)
	{
		Transform t = armorFactory.transform;
		EnsureWardrobe();
		BuildLootList();

		// The manager is added as a child before the factory component exists.
		GeneratedArmorManager manager = Add<GeneratedArmorManager>("GeneratedArmorManager", t); // awakes before the factory loads into it
		ArmorFactory f = armorFactory.AddComponent<ArmorFactory>();
		f.mManager = manager;
		f.mLootList = (LootList)Object.FindObjectOfType(typeof(LootList));
		f.mDescriptions = Describe(t, "suit");
		f.mWardrobe = Wardrobe;
		// All three normalisers are 1, so they leave the stats unscaled.
		f.mHPNormaliser = f.mSpeedNormaliser = f.mJumpNormaliser = 1;
		f.mStagesToAfford = new float[] { 1, 1, 1.2f, 1.4f, 1.6f, 1.8f, 2, 2.2f, 2.4f, 2.6f, 2.8f, 3, 3.2f, 3.4f, 3.6f, 3.8f, 4, 4.2f, 4.4f, 4.6f, 4.8f };
		f.mLevelVariationCurve = new AnimationCurve(new Keyframe(0, -1), new Keyframe(1, 1));
		f.mLevelVariationMultiplier = 1;
		// Each call builds a separate pad asset, so the four manufacturers share no objects.
		f.mGalagicArmorGFX = ArmorGFX("Galagic");
		f.mRengricArmorGFX = ArmorGFX("Rengric");
		f.mDraugerArmorGFX = ArmorGFX("Drauger");
		f.mMaqwuianArmorGFX = ArmorGFX("Maqwuian");
		f.mSpeedMaterial = Blank<Material>("SpeedArmor");
		f.mJumpMaterial = Blank<Material>("JumpArmor");
		f.mHPMaterial = Blank<Material>("HPArmor");
		f.mBalanceMaterial = Blank<Material>("BalanceArmor");
		// The manufacturer strings for each stat focus are spelled as in sManufacturers.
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
		// The pad hangs on "Spine", the same name as the joint object BuildShop places under the
		// display port's animation, with no extra rotation.
		ArmorBoes pad = Add<ArmorBoes>(manufacturer + " Pad");
		pad.mJoint = "Spine";
		pad.mRotation = Quaternion.identity;
		pad.gameObject.AddComponent<MeshRenderer>();
		// A single group at level 0 holding the one pad, made into an asset.
		return new ArmorGFXGroup[] { new ArmorGFXGroup { mLevel = 0, mArmorPieces = new ArmorBoes[] { Asset(pad) } } };
	}

	static void ShopServices()
	{
		// The processing popup lives under GUI and has two panels, a message panel and a blocking
		// panel.
		ProcessingPopup p = Add<ProcessingPopup>("Processing", GUI.transform);
		p.ProcessPanel = Panel("ProcessPanel", p.transform);
		p.Message = Text("ProcessMessage", p.ProcessPanel.transform);
		p.CockblockPanel = Panel("ProcessBlock", p.transform);
		// Both panels start hidden, so they show only when the popup turns them on.
		p.ProcessPanel.gameObject.SetActiveRecursively(false);
		p.CockblockPanel.gameObject.SetActiveRecursively(false);
	}

	static StatArrowSwitch Arrow(string name, Transform parent)
	{
		// Three arrow renderers as children; the switch holds each of them.
		StatArrowSwitch a = Add<StatArrowSwitch>(name, parent);
		a.mUpArrowRend = Add<MeshRenderer>("Up", a.transform);
		a.mDownArrowRend = Add<MeshRenderer>("Down", a.transform);
		a.mSameArrowRend = Add<MeshRenderer>("Same", a.transform);
		return a;
	}

	static CurrencySwitch Currency(string name, Transform parent)
	{
		// Two currency children, credits and spacebucks, each with one renderer that the switch
		// keeps in its own array.
		CurrencySwitch c = Add<CurrencySwitch>(name, parent);
		c.SoftCurrency = Go("Credits", c.transform);
		c.HardCurrency = Go("Spacebucks", c.transform);
		c.mSoftCurrencyRends = new Renderer[] { c.SoftCurrency.AddComponent<MeshRenderer>() };
		c.mHardCurrencyRends = new Renderer[] { c.HardCurrency.AddComponent<MeshRenderer>() };
		return c;
	}

	/// <summary>
	/// A renderer-only asset used as a shop or display-port item.
	/// </summary>
	static GameObject Prop(string name)
	{
		GameObject g = Go(name);
		g.AddComponent<MeshRenderer>();
		Engine.MakeAsset(g);
		return g;
	}

	// The list item every tab's entries are made from: state toggle, radio, texts, currency, stat arrow, logo (MT) and part (PT) marks.
	static GameObject ListItemTemplate()
	{
		// The template is made into an asset, and BuildShop builds it once and shares it across
		// every tab and the filler.
		ListItemTemplateHelp h = Add<ListItemTemplateHelp>("ListItem");
		Transform t = h.transform;
		h.gameObject.AddComponent<UIListItemContainer>();
		h.StateToggle = Control<UIStateToggleBtn>("State", t);
		// Four state names for the toggle, in this order.
		h.StateToggle.stateNames = new string[] { "Un", "Av", "Ow", "Eq" };
		h.RadioButton = Control<UIRadioBtn>("Radio", t);
		h.NAME = Text("NAME", t);
		h.POWER = Text("POWER", t);
		h.PRICE = Text("PRICE", t);
		h.Currency = Currency("Currency", t);
		h.StatArrow = Arrow("StatArrow", t);
		h.ManufacturerTransform = Go("MT", t).transform;
		h.PreviewTransform = Go("PT", t).transform;
		// Colors for the two currencies and for an unaffordable price.
		h.CreditColor = Color.green;
		h.SpaceBucksColor = Color.cyan;
		h.InAffordableColor = Color.red;
		Engine.MakeAsset(h.gameObject);
		return h.gameObject;
	}

	/// <summary>
	/// Each tab gets its own scroll list, the shared template, an empty list of leading entries, a
	/// primary and a secondary button, and its own radio group id.
	/// </summary>
	static T Tab<T>(string name, Transform parent, int group, GameObject template) where T : NeoShopBase
	{
		T shop = Add<T>(name, parent);
		shop.mItemScrollList = Add<UIScrollList>(name + " List", shop.transform);
		shop.mListItemTemplate = template;
		shop.mObjectsAtStartOfList = new UIListItemContainer[0];
		shop.mActionBtnPrimary = Control<UIButton>(name + " Buy", shop.transform);
		shop.mActionBtnSecondary = Control<UIButton>(name + " Unavailable", shop.transform);
		shop.mRadioGroupID = group;
		return shop;
	}

	static NeoShopInventory Inventory(string name, Transform parent, int group, GameObject template, NeoShopInventory.INV_TYPE type)
	{
		// The tab is built as a normal shop tab first, then its buttons are renamed; for example,
		// "InvWeapon Buy" becomes "InvWeapon Equip" and "InvWeapon Unavailable" becomes "InvWeapon
		// Equipped".
		NeoShopInventory inv = Tab<NeoShopInventory>(name, parent, group, template);
		inv.mType = type;
		inv.mActionBtnPrimary.name = name + " Equip";
		inv.mActionBtnSecondary.name = name + " Equipped";
		// Only inventory tabs get a third button.
		inv.mActionButtonTertiary = Control<UIButton>(name + " None", inv.transform);
		return inv;
	}

	static NeoShopBank Bank(string name, Transform parent, int group, GameObject template, bool spacebucks)
	{
		NeoShopBank bank = Tab<NeoShopBank>(name, parent, group, template);
		// Two packs per currency: 50 and 300 spacebucks, or 5000 and 40000 credits.
		string currency = spacebucks ? "Spacebucks" : "Credits";
		int[] amounts = spacebucks ? new int[] { 50, 300 } : new int[] { 5000, 40000 };
		bank.MoneyIAPs = new MoneyIAP[amounts.Length];
		// The Android and iOS product ids are built the same way from the lowercased currency and
		// amount; the 50 spacebucks pack is named "50 Spacebucks" and its ids end in
		// ".spacebucks.50".
		for (int i = 0; i < amounts.Length; i++)
			bank.MoneyIAPs[i] = new MoneyIAP { AndroidProductID = "megatroid." + currency.ToLower() + "." + amounts[i], iOSProductID = "megatroid." + currency.ToLower() + "." + amounts[i],
				Name = amounts[i] + " " + currency, Description = "A pack of " + amounts[i] + " " + currency + ".", DisplayItemShop = Prop(currency + " Pack"), DisplayItemDP = Prop(currency + " Pack DP"),
				Spacebucks = spacebucks, amount = amounts[i] };
		return bank;
	}

	/// <summary>
	/// A shorthand for a radio button control.
	/// </summary>
	static UIRadioBtn Radio(string name, Transform parent) { return Control<UIRadioBtn>(name, parent); }

	static UpgradeSomething Upgrade(string id, string name, int credits, int spacebucks, string intPref, int value)
	{
		return new UpgradeSomething { UniqueIDforPlayerPrefs = id, Name = name, OwnedName = name + " (owned)", ShopName = name, ShopOwnedName = name + " (owned)",
			Description = name + ".", OwnedDescription = name + ", installed.", Credits = credits, Spacebucks = spacebucks, INT = true, IntPlayPrefID = intPref, intvalue = value,
			UpgradeShop = Prop(name), UpgradeDisplayPort = Prop(name + " DP"), UpgradeManufacturer = "orbus" };
	}

	static partial void BuildShop(EZGUIController c)
	{
		EnsureWardrobe();
		Transform m = Managers.transform, root = c.ShopMenu.transform;

		// Boost prices and their descriptions; the manager is placed under Managers, not under the
		// shop.
		BoostManager boost = Add<BoostManager>("Boosts", m);
		boost.mCreditBoostCost = 10;
		boost.mExpBoostCost = 10;
		boost.mJetpackBoostCost = 8;
		boost.mGameBoostCost = 25;
		boost.mCreditDescription = "Half again as many credits for ten levels.";
		boost.mExpDescription = "Half again as much experience for ten levels.";
		boost.mJetpackDescription = "A jetpack for ten levels.";
		boost.mGameDescription = "Credit and experience boosters for fifteen levels.";

		// A shop item and a display-port item for each booster, with the credit and experience
		// boosters under one manufacturer string and the jetpack and game boosters under another.
		NeoShopData boosters = Add<NeoShopData>("BoosterData", m);
		boosters.CreditsBoosterShop = Prop("Credit Booster");
		boosters.ExpBoosterShop = Prop("Exp Booster");
		boosters.JetpackBoosterShop = Prop("Jetpack Booster");
		boosters.GameBoosterShop = Prop("Game Booster");
		boosters.CreditsBoosterDisplayPort = Prop("Credit Booster DP");
		boosters.ExpBoosterDisplayPort = Prop("Exp Booster DP");
		boosters.JetpackBoosterDisplayPort = Prop("Jetpack Booster DP");
		boosters.GameBoosterDisplayPort = Prop("Game Booster DP");
		boosters.CreditsBoosterManufacturer = boosters.ExpBoosterManufacturer = "orbus";
		boosters.JetpackBoosterManufacturer = boosters.GameBoosterManufacturer = "galagic";

		// The preview: a turret that holds the shown weapon, its stage, a collider the weapon ignores, joints on the figure.
		DisplayPortController dp = c.DisplayPort.GetComponent<DisplayPortController>();
		// The turret is flagged for store use, ignores no extra colliders and gets its own muzzle
		// child.
		dp.mTurret = Add<WeaponTurret>("DPTurret", dp.transform);
		dp.mTurret.IMINTHESTORE = true;
		dp.mTurret.mMoreIgnores = new Collider[0];
		dp.mTurret.mMuzzle = Go("DPMuzzle", dp.mTurret.transform).transform;
		dp.mSillyWorkaround = Add<BoxCollider>("DPCollider", dp.transform);
		dp.mWeaponStage = new GameObject[] { Go("DPWeaponStage", dp.transform) };
		// These joints carry the names that ArmorGFX pads and WeaponGFX look for, "Spine" and
		// "RightHand".
		Go("Spine", dp.mAnimation.transform);
		Go("RightHand", dp.mAnimation.transform);

		GameObject template = ListItemTemplate();
		NeoShopController s = c.ShopController = Add<NeoShopController>("Shop", root);
		Transform t = s.transform;
		s.ElWardrobe = Wardrobe;
		s.LoadingStore = c.LoadingStore;
		s.DisplayPort = c.DisplayPort;
		s.mItemDisplayRotationSpeed = new Vector3(0, 90, 0);
		s.mArmorDisplayPrefab = Prop("ArmorDisplay");
		StoreManufacturerDisplay logo = Add<StoreManufacturerDisplay>("ManufacturerLogo");
		logo.gameObject.AddComponent<MeshRenderer>();
		// Six logo textures: the five manufacturers in sManufacturers order, then "Unknown" at
		// index 5.
		logo.mManufacturers = new Texture[6];
		for (int i = 0; i < 6; i++) logo.mManufacturers[i] = Blank<Texture>(i < 5 ? sManufacturers[i] : "Unknown");
		s.mManufacturerDisplayPrefab = Asset(logo);

		// Five top-level tab buttons; the black market, premium, inventory and bank sections each
		// group their sub-tab buttons under their own parent object.
		Transform tabs = Go("Tabs", t).transform;
		s.mRadioStoreFront = Radio("StoreFrontTab", tabs);
		s.mRadioRandomStore = Radio("BlackMarketTab", tabs);
		s.mRadioPremiumStore = Radio("PremiumTab", tabs);
		s.mRadioInventory = Radio("InventoryTab", tabs);
		s.mRadioBank = Radio("BankTab", tabs);
		s.mRadioRandParent = Go("BlackMarketTabs", t);
		s.mRadioRandWeapon = Radio("RandWeaponTab", s.mRadioRandParent.transform);
		s.mRadioRandArmor = Radio("RandArmorTab", s.mRadioRandParent.transform);
		s.mRadioPremParent = Go("PremiumTabs", t);
		s.mRadioPremWeapon = Radio("PremWeaponTab", s.mRadioPremParent.transform);
		s.mRadioPremArmor = Radio("PremArmorTab", s.mRadioPremParent.transform);
		s.mRadioPremModule = Radio("PremModuleTab", s.mRadioPremParent.transform);
		s.mRadioPremBooster = Radio("PremBoosterTab", s.mRadioPremParent.transform);
		s.mRadioPremUpgrade = Radio("PremUpgradeTab", s.mRadioPremParent.transform);
		s.mRadioInvParent = Go("InventoryTabs", t);
		s.mRadioInvWeapon = Radio("InvWeaponTab", s.mRadioInvParent.transform);
		s.mRadioInvArmor = Radio("InvArmorTab", s.mRadioInvParent.transform);
		s.mRadioInvModule = Radio("InvModuleTab", s.mRadioInvParent.transform);
		s.mRadioInvUpgrade = Radio("InvUpgradeTab", s.mRadioInvParent.transform);
		s.mRadioInvBooster = Radio("InvBoosterTab", s.mRadioInvParent.transform);
		s.mRadioBankParent = Go("BankTabs", t);
		s.mRadioBankHard = Radio("BankHardTab", s.mRadioBankParent.transform);
		s.mRadioBankSoft = Radio("BankSoftTab", s.mRadioBankParent.transform);

		StoreFrontController front = Add<StoreFrontController>("StoreFront", t);
		s.StoreFrontParent = front.gameObject;
		front.LikePage = "http://www.facebook.com/Megatroid";
		front.LikeAward = 10;
		front.WispPageiOS = front.WispPageAndroid = "http://www.megatroid.com/wisp";
		// These buttons are wired by name through the Control overload, which takes a target
		// script and the method to invoke.
		front.FacebookGO = Control<UIButton>("LikeUs", front.transform, front, "LikeOnFacebook").gameObject;
		front.WispGO = Control<UIButton>("Wisp", front.transform, front, "LikeOnFacebook").gameObject;
		Control<UIButton>("OfferWall", front.transform, front, "OfferWall");

		Transform shops = Go("Shops", t).transform;
		// Radio group ids run 801 to 814, one per tab.
		s.mShopRandWeapon = Tab<NeoShopBase>("RandWeapon", shops, 801, template);
		s.mShopRandArmor = Tab<NeoShopBase>("RandArmor", shops, 802, template);
		s.mShopPremWeapon = Tab<NeoShopBase>("PremWeapon", shops, 803, template);
		s.mShopPremArmor = Tab<NeoShopBase>("PremArmor", shops, 804, template);
		s.mShopPremModule = Tab<NeoShopBase>("PremModule", shops, 805, template);
		s.mShopPremBooster = Tab<NeoShopBase>("PremBooster", shops, 806, template);
		s.mShopPremUpgrade = Tab<NeoShopBase>("PremUpgrade", shops, 807, template);
		s.mShopInvWeapon = Inventory("InvWeapon", shops, 808, template, NeoShopInventory.INV_TYPE.WEAPON);
		s.mShopInvArmor = Inventory("InvArmor", shops, 809, template, NeoShopInventory.INV_TYPE.ARMOR);
		s.mShopInvModule = Inventory("InvModule", shops, 810, template, NeoShopInventory.INV_TYPE.MODULE);
		s.mShopInvUpgrade = Inventory("InvUpgrade", shops, 811, template, NeoShopInventory.INV_TYPE.UPGRADE);
		s.mShopInvBooster = Inventory("InvBooster", shops, 812, template, NeoShopInventory.INV_TYPE.BOOSTER);
		s.mBankHard = Bank("BankHard", shops, 813, template, true);
		s.mBankSoft = Bank("BankSoft", shops, 814, template, false);

		// The unavailable button says why.
		OKPopupTrigger cannot = Add<OKPopupTrigger>("CannotAfford", t);
		cannot.Title = "Insufficient funds";
		cannot.message = "You can't afford this right now.";
		// Only the seven buying tabs send their secondary button to the popup's Trigger; inventory
		// and bank tabs keep theirs unwired here.
		foreach (NeoShopBase shop in new NeoShopBase[] { s.mShopRandWeapon, s.mShopRandArmor, s.mShopPremWeapon, s.mShopPremArmor, s.mShopPremModule, s.mShopPremBooster, s.mShopPremUpgrade })
		{
			shop.mActionBtnSecondary.scriptWithMethodToInvoke = cannot;
			shop.mActionBtnSecondary.methodToInvoke = "Trigger";
		}

		RefundManager refunds = Add<RefundManager>("Refunds", m);
		// The refund manager gets both banks, hard currency first.
		refunds.banks = new NeoShopBank[] { s.mBankHard, s.mBankSoft };

		NeoShopFiller filler = Add<NeoShopFiller>("Filler", t);
		// Four weapons and four armors per roll, with a refresh every 30 minutes; the refresh
		// button and timer sit with the black market sub-tabs.
		filler.mNumberOfWeapons = 4;
		filler.mNumberOfArmors = 4;
		filler.mMinutesForRefresh = 30;
		filler.mRefreshButton = Control<UIButton>("RefreshBlackMarket", s.mRadioRandParent.transform, filler, "RerollButtonPress");
		filler.mRefreshTimer = Text("RefreshTimer", s.mRadioRandParent.transform);
		filler.RandWep = s.mShopRandWeapon;
		filler.RandArm = s.mShopRandArmor;
		filler.FirstWeapon = Wardrobe.mWeapon; // the starter gear: given, listed in the inventory by the filler, never sold
		filler.FirstArmor = Wardrobe.mArmor;
		filler.mListItemTemplate = template;
		// One linear upgrade chain of two life pods: the first is bought with 500 credits, the
		// second with 20 spacebucks.
		filler.ListOfUpgradeLists = new UpgradeList[] {
			new UpgradeList { LinearUpgrades = new UpgradeSomething[] { Upgrade("LifePod1", "Life Pod I", 500, 0, "AddedLivesFromUpgrades", 1), Upgrade("LifePod2", "Life Pod II", 0, 20, "AddedLivesFromUpgrades", 2) } },
		};

		// The default preview panel holds the selected item's texts, stat arrows, scrolling
		// description and currency mark.
		Transform preview = (s.mDefaultPreview = Go("Preview", t)).transform;
		s.mDefaultItemTitle = Text("ItemTitle", preview);
		s.mDefaultItemStatsHealth = Text("ItemHealth", preview);
		s.mDefaultItemStatsSpeed = Text("ItemSpeed", preview);
		s.mDefaultItemStatsJump = Text("ItemJump", preview);
		s.mDefaultItemPower = Text("ItemPower", preview);
		s.mDefaultItemPrice = Text("ItemPrice", preview);
		s.mDefaultStatArrowPower = Arrow("ArrowPower", preview);
		s.mDefaultStatArrowHealth = Arrow("ArrowHealth", preview);
		s.mDefaultStatArrowSpeed = Arrow("ArrowSpeed", preview);
		s.mDefaultStatArrowJump = Arrow("ArrowJump", preview);
		s.mDefaultItemDescriptionScroll = Add<UIScrollList>("DescriptionScroll", preview);
		s.mDefaultItemDescription = Text("ItemDescription", s.mDefaultItemDescriptionScroll.transform);
		s.mCT = Currency("ItemCurrency", preview);

		Transform buy = (s.mBuyPanel = Panel("BuyPanel", GUI.transform)).transform; // beside the shop menu, which the shop's opening shows whole
		s.mBuyCockBlock = Panel("BuyBlock", GUI.transform);
		// The buy panel holds confirm and cancel buttons, a preview spot, the item's texts, a
		// currency mark and four stat arrows.
		s.mBuyConfirm = Control<UIButton>("BuyConfirm", buy);
		s.mBuyCancel = Control<UIButton>("BuyCancel", buy);
		s.mBuyPreviewPos = Go("BuyPreview", buy).transform;
		s.mBuyCost = Text("BuyCost", buy);
		s.mBuyItemName = Text("BuyName", buy);
		s.mBuyItemPower = Text("BuyPower", buy);
		s.mBuyItemHealth = Text("BuyHealth", buy);
		s.mBuyItemSpeed = Text("BuySpeed", buy);
		s.mBuyItemJump = Text("BuyJump", buy);
		s.mBuyCT = Currency("BuyCurrency", buy);
		s.mBuyStatArrowPower = Arrow("BuyArrowPower", buy);
		s.mBuyStatArrowHealth = Arrow("BuyArrowHealth", buy);
		s.mBuyStatArrowSpeed = Arrow("BuyArrowSpeed", buy);
		s.mBuyStatArrowJump = Arrow("BuyArrowJump", buy);
		// The buy panel and its blocking panel start hidden.
		s.mBuyPanel.gameObject.SetActiveRecursively(false);
		s.mBuyCockBlock.gameObject.SetActiveRecursively(false);
	}
}
