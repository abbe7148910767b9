// The "LTTGame" scene: level generation (pieces as prefabs), the enemy manager, the player and its camera, under the Game root.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	/// <summary>
	/// Set by BuildPlayer; null until BuildGame has run.
	/// </summary>
	public static Player GamePlayer;

	/// <summary>
	/// The pieces and the enemy manager go on the GenerationTable before the player; BuildPlayer
	/// reads the Wardrobe's ModuleManager and BuildRefill reads Controller's game-over panel, so
	/// both must exist first, and Scene.Boss.cs and Scene.Finish.cs read this GenerationTable's
	/// pieces back, so they run after.
	/// </summary>
	static partial void BuildGame()
	{
		Transform g = Game.transform;
		JetpackChecker jc = Add<JetpackChecker>("JetpackChecker", g);
		jc.level10JetpackPref = "Jetpack1";
		jc.upgradeJetpackPref = "JetpackUpgrades";
		jc.rank01pref = "JetpackRank1"; jc.rank02pref = "JetpackRank2"; jc.rank03pref = "JetpackRank3"; jc.rank04pref = "JetpackRank4";

		GenerationTable gen = Add<GenerationTable>("GenerationTable", g);
		// Two level lengths, 60 and 40.
		gen.mLongLength = 60;
		gen.mShortLength = 40;
		gen.mBackgroundMaterial = new Material(); gen.mZTowerMaterial = new Material(); gen.mZTowerCatMaterial = new Material();
		gen.mBitMaterial = new Material(); gen.mDecorationMaterial = new Material(); gen.mDecorationCordMaterial = new Material();
		gen.mYbitMaterial = new Material(); gen.mWallMaterial = new Material(); gen.mCheckpointMaterial = new Material();
		gen.mBitTexture = new Texture2D(1, 1);
		gen.mPieceCollection = BuildPieces(gen.transform);
		gen.mEnemyManager = BuildEnemyManager();

		Add<InterestSystem>("InterestSystem", g);
		Add<ZBitInterestSystem>("ZBitInterestSystem", g);
		Add<SubPieceHandler>("SubPieceHandler", g);
		Add<BoesManager>("BoesManager", g);
		Add<GenericMarkerSystem>("GenericMarkerSystem", g).mPrefabs = new GameObject[0];
		Add<LevelRestorer>("LevelRestorer", g);
		LootTable table = Add<LootTable>("LootTable", g);
		table.mLootPrefabs = new Loot[0];
		// Five ascending thresholds: 0, 600, 850, 950, 990.
		table.mRarity = new int[] { 0, 600, 850, 950, 990 };
		Add<LootList>("LootList", g);
		SpecialModes modes = Add<SpecialModes>("SpecialModes", g);
		modes.mAlwaysModes = new SpecialMode[0];
		// Each mode has a single trigger string and a single generation change; Mode names them,
		// e.g. "Mode half".
		modes.mModes = new SpecialMode[] { Mode(modes.transform, "half", SMResult.HalfLength), Mode(modes.transform, "long", SMResult.DoubleLength), Mode(modes.transform, "nocheck", SMResult.NoCheckpoints) };

		BuildPlayer(g);
		BuildRefill(Controller.eZPOP.GOPanel.transform);
	}

	/// <summary>The in-game pause button, the pause menu (resume, exit level) and the pauser that opens it when the app pauses (main scene GUI).</summary>
	static void BuildPause(EZGUIController c)
	{
		PauseController pc = Add<PauseController>("PauseController", GUI.transform); // always awake: the back key asks it, the pause field slides back to it
		// The field panel, block and field all hang under the pause menu; the resume and exit
		// buttons go on the field panel, the pause button on the in-game menu.
		pc.FieldPanel = Panel("PauseFieldPanel", c.PauseMenu.transform);
		pc.cockblock = Go("PauseBlock", c.PauseMenu.transform);
		pc.JAGHATARALLTSOMPAUSAS = Go("PauseField", c.PauseMenu.transform);
		Control<UIButton>("ResumeButton", pc.FieldPanel.transform, pc, "Unpause");
		Control<UIButton>("ExitLevelButton", pc.FieldPanel.transform, pc, "ExitLevel");
		Control<UIButton>("PauseButton", c.IngameMenu.transform, pc, "Pause");
		GamePauser pauser = Add<GamePauser>("GamePauser", GUI.transform);
		pauser.Control = pc;
		pauser.Loading = c.LSC;
	}

	/// <summary>The game-over popup's buttons: refill the lives for spacebucks, or leave the level.</summary>
	static void BuildRefill(Transform panel)
	{
		RefillController r = Add<RefillController>("Refill", panel);
		r.lives_text = Text("LivesText", panel);
		// The same product ID on both stores, worth 10 spacebucks.
		r.iap = new MoneyIAP { AndroidProductID = "spacebucks_10", iOSProductID = "spacebucks_10", Name = "10 Spacebucks", amount = 10, Spacebucks = true };
		Control<UIButton>("RefillButton", panel, r, "PressRefill");
		Control<UIButton>("GOExitButton", panel, r, "PressExitLevel");
	}

	static SpecialMode Mode(Transform parent, string trigger, SMResult result)
	{
		SpecialMode m = Add<SpecialMode>("Mode " + trigger, parent);
		m.mTriggers = new string[] { trigger };
		m.mPrefabs = new GameObject[0];
		m.mGenerationChange = new SMResult[] { result };
		return m;
	}

	/// <summary>A level piece prefab, loadable by name as the PieceCollection's packs ask for it.</summary>
	static Piece Piece(string name, Vector3 change, bool hard = false)
	{
		Piece p = Add<Piece>(name);
		p.mPositionChange = change;
		Floor(p.transform, change.x);
		// For Climb, change (8, 2, 0): center (7.5, 0.5), size (1, 3), so the wall fills x 7 to 8
		// and y -1 to 2, from the bottom of this floor to the top of the next; Drop, with y -2,
		// gets no wall.
		if (change.y > 0) Box(Go("Wall", p.transform), new Vector3(change.x - 0.5f, (change.y - 1) / 2, 0), new Vector3(1, change.y + 1, 2)); // up to the next piece's floor
		EnemySlot slot = Add<EnemySlot>("EnemySlot", p.transform);
		// The normal slot sits mid-piece four up, e.g. x 5 on Flat A.
		slot.transform.localPosition = new Vector3(change.x / 2, 4, 0);
		slot.mPath = new Transform[0];
		// The hard-only slot keeps the piece's origin as its position.
		slot = Add<EnemySlot>("HardEnemySlot", p.transform);
		slot.mPath = new Transform[0];
		slot.mManifestOnlyOnHard = true;
		// Matches by name prefix, so Cave A, Cave B and Cave Turret all get a zone.
		if (name.StartsWith("Cave"))
		{
			DamageZone zone = Add<DamageZone>("DamageZone", p.transform);
			zone.transform.localPosition = new Vector3(change.x / 2, 0, 0);
			// A 2 by 2 trigger from the floor top at y 0 up to 2, one unit either side of the
			// piece's middle.
			Box(zone.gameObject, new Vector3(0, 1, 0), new Vector3(2, 2, 2)).isTrigger = true;
			zone.mEmitters = new ParticleEmitter[0];
			zone.mDPS = 500f;
			zone.mInactiveTime = 1f;
		}
		// Only pieces made with hard set, here Gap, Tower and Cave Turret, get a turret slot,
		// mid-piece six up.
		if (hard) Add<TurretSlot>("TurretSlot", p.transform).transform.localPosition = new Vector3(change.x / 2, 6, 0);
		Engine.MakeAsset(p.gameObject);
		// Registered with Resources under its name, the same string the packs' name lists use.
		Resources.AddForHost(name, p.gameObject);
		return p;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		return box;
	}

	/// <summary>A piece's floor, as long as the piece, its top at the piece's height.</summary>
	static BoxCollider Floor(Transform piece, float length)
	{
		// Center (length / 2, -0.5) with size (length, 1) spans x 0 to length and y -1 to 0; for
		// 10, x 0 to 10 with its top at y 0.
		return Box(Go("Floor", piece), new Vector3(length / 2, -0.5f, 0), new Vector3(length, 1, 2));
	}

	static PieceCollection BuildPieces(Transform parent)
	{
		PieceCollection pc = Add<PieceCollection>("PieceCollection", parent);
		pc.mStart = Add<Piece>("Start");
		pc.mStart.mPositionChange = new Vector3(10, 0, 0);
		Floor(pc.mStart.transform, 10);
		Engine.MakeAsset(pc.mStart.gameObject);

		pc.mEnd = Add<Piece>("End");
		// The end piece sets no position change; its exit volume is at x 8, the middle of its
		// 16-long floor.
		XDistVolume exit = Add<XDistVolume>("Exit", pc.mEnd.transform);
		exit.gameObject.AddComponent<AudioSource>();
		exit.transform.localPosition = new Vector3(8, 0, 0);
		Floor(pc.mEnd.transform, 16);
		Engine.MakeAsset(pc.mEnd.gameObject);

		pc.mCheckPoint = Add<Piece>("CheckPoint");
		pc.mCheckPoint.mPositionChange = new Vector3(5, 0, 0);
		Checkpoint cp = Add<Checkpoint>("Checkpoint", pc.mCheckPoint.transform);
		// The checkpoint trigger is 4 high from the floor, at x 2.5, the middle of its 5-long
		// piece.
		Box(cp.gameObject, new Vector3(0, 2, 0), new Vector3(1, 4, 2)).isTrigger = true;
		Floor(pc.mCheckPoint.transform, 5);
		cp.mAnim = cp.gameObject.AddComponent<Animation>();
		// Two clip slots, both left empty.
		cp.mAnimClips = new AnimationClip[2];
		cp.mHologram = Add<CheckpointHologram>("Hologram", cp.transform);
		cp.mHologram.mRenderers = new Renderer[0];
		cp.mHologram.mModel = cp.mHologram.transform;
		cp.transform.localPosition = new Vector3(2.5f, 0, 0);
		Engine.MakeAsset(pc.mCheckPoint.gameObject);

		PiecePack flat = Add<PiecePack>("Flat", pc.transform);
		// Piece registers each prefab as it is made; the packs only hold the names, so these calls
		// must come before any pack is used.
		Piece("Flat A", new Vector3(10, 0, 0)); Piece("Flat B", new Vector3(12, 0, 0)); Piece("Climb", new Vector3(8, 2, 0)); Piece("Drop", new Vector3(8, -2, 0));
		flat.mMediumPieceNames = new string[] { "Flat A", "Flat B", "Climb", "Drop" };
		Piece("Gap", new Vector3(9, 0, 0), true); Piece("Tower", new Vector3(6, 4, 0), true);
		flat.mHardPieceNames = new string[] { "Gap", "Tower" };
		PiecePack cave = Add<PiecePack>("Cave", pc.transform);
		Piece("Cave A", new Vector3(10, -1, 0)); Piece("Cave B", new Vector3(11, 1, 0)); Piece("Cave Turret", new Vector3(10, 0, 0), true);
		cave.mMediumPieceNames = new string[] { "Cave A", "Cave B" };
		cave.mHardPieceNames = new string[] { "Cave Turret" };
		pc.mPacks = new PiecePack[] { flat, cave };
		// Indexed like mPacks: both flat and cave are active.
		pc.mActivePacks = new bool[] { true, true };
		pc.mUseNoise = false;
		pc.mNoisePack = Add<PiecePack>("Noise", pc.transform);
		// One empty array shared by both lists.
		pc.mNoisePack.mMediumPieceNames = pc.mNoisePack.mHardPieceNames = new string[0];

		LevelEnvironment env = Add<LevelEnvironment>("Environment");
		BackgroundCollection bg = Add<BackgroundCollection>("Backgrounds");
		Engine.MakeAsset(bg.gameObject);
		env.mBackgrounds = new BackgroundCollection[] { bg };
		env.mBoes = new PhysicBoes[0];
		env.mSubPieces = new SubPiece[0];
		env.mMusic = new string[] { "music_level" };
		Engine.MakeAsset(env.gameObject);
		pc.mEnvironments = new LevelEnvironment[] { env };
		return pc;
	}

	static GameObject BuildEnemyManager()
	{
		EnemyManager em = Add<EnemyManager>("EnemyManager");
		em.mBaseNumOfEnemies = 100;
		em.mWeaponHandler = em.gameObject.AddComponent<WeaponHandler>();
		em.mWeaponHandler.mWeaponLists = new WeaponList[0];
		em.mEnemyPrefabs = new Enemy[] { EnemyPrefab<Enemy>("Drone") };
		// One group from level 0: prefab index 0, the Drone, with ratio 1.
		em.mEnemies = new EnemyManagementGroup[] { new EnemyManagementGroup { mLevel = 0, mPrefabIndexes = new int[] { 0 }, mEnemyRatios = new float[] { 1 } } };
		em.mTurretPrefabs = new Turret[4];
		for (int i = 0; i < 4; i++)
		{
			// Index i cast to TurretDirection names each turret, so slot i holds the turret for
			// direction value i.
			Turret t = em.mTurretPrefabs[i] = EnemyPrefab<Turret>("Turret " + (TurretDirection)i);
			t.mGunGFX = Go("Gun", t.transform).transform;
			t.mDeathMaterialChange = t.gameObject.AddComponent<MeshRenderer>();
		}
		Engine.MakeAsset(em.gameObject);
		return em.gameObject;
	}

	/// <summary>
	/// Every enemy prefab, including the boss drone in Scene.Boss.cs, gets empty path and effect
	/// arrays, three blank curves, a blinker, a ragdoll child and a box collider before it is made
	/// an asset.
	/// </summary>
	static T EnemyPrefab<T>(string name) where T : Enemy
	{
		T e = Add<T>(name);
		e.mPath = new Transform[0];
		e.mDeathEffects = new EnemyDeathEffect[0];
		e.mDamageSmokes = new ParticleEmitter[0];
		e.mWobble = new AnimationCurve(); e.mTiltCurve = new AnimationCurve(); e.mSideTiltCurve = new AnimationCurve();
		e.mFlasher = e.gameObject.AddComponent<Blinking>();
		e.mRagdoll = Add<EnemyRagdoller>("Ragdoll", e.transform);
		e.mRagdoll.mBodies = new Rigidbody[0];
		e.gameObject.AddComponent<BoxCollider>();
		Engine.MakeAsset(e.gameObject);
		return e;
	}

	static void BuildPlayer(Transform g)
	{
		// Also stored in GamePlayer for the rest of the scene.
		Player p = GamePlayer = Add<Player>("Player", g);
		p.tag = "Player";
		p.gameObject.layer = LayerMask.NameToLayer("Player");
		p.gameObject.AddComponent<Rigidbody>();
		Box(p.gameObject, Vector3.zero, new Vector3(1, 2, 1)); // the feet one below the pivot, where the model stands
		p.mSpeed = 8f;
		p.mJumpStrength = 5f;

		PlayerSFX sfx = p.mSFX = Add<PlayerSFX>("SFX", p.transform);
		sfx.gameObject.AddComponent<AudioSource>();
		sfx.mJump = Sounds(1, "jump"); sfx.mAirJump = Sounds(1, "airjump"); sfx.mLanding = Sounds(1, "landing"); sfx.mWallLanding = Sounds(1, "walllanding");
		sfx.mDie = Sounds(1, "die"); sfx.mRespawn = Sounds(1, "respawn"); sfx.mRagdollImpact = Sounds(1, "impact"); sfx.mBoost = Sounds(1, "boost"); sfx.mJetpack = Sounds(1, "jetpack");
		sfx.mClimb = Blank<AudioClip>("climb");

		AnimationHandler gfx = Add<AnimationHandler>("GFX", p.transform);
		p.mGFX = gfx.transform;
		Go("Spine", gfx.transform); // the rig's joints that armour and weapons hang on, as on the shop's figure
		Go("RightHand", gfx.transform);
		gfx.gameObject.AddComponent<Animation>();
		gfx.mRenderer = gfx.gameObject.AddComponent<SkinnedMeshRenderer>();
		// Two blank materials on the skinned renderer.
		gfx.mRenderer.materials = new Material[] { new Material(), new Material() };
		gfx.mBasicBodySuit = new Material();
		gfx.mBasicArmor = new Material();
		// Six animation speeds, all 1.
		gfx.mAnimSpeeds = new float[] { 1, 1, 1, 1, 1, 1 };
		gfx.mRandomIdleAnims = new string[0];
		p.mNuzzle = Go("Nuzzle", p.transform).transform;

		// The ragdoll is parented to the Game root, not the player, so it does not follow the
		// player's transform.
		RagdollStarter rag = p.mRagdoll = Add<RagdollStarter>("Ragdoll", g);
		rag.mAnim = gfx;
		rag.mRoot = Go("RagdollRoot", rag.transform).transform;
		rag.mRSH = rag.gameObject.AddComponent<RagdollStateHandler>();
		// One rigidbody, Spine, under the ragdoll root; no hair bodies.
		rag.mRSH.mBodies = new Rigidbody[] { Add<Rigidbody>("Spine", rag.mRoot) };
		rag.mRSH.mHair = new Rigidbody[0];

		p.mFlasher = p.gameObject.AddComponent<Blinking>();
		p.mForceField = Go("ForceField", p.transform);
		p.mForceField.AddComponent<SphereCollider>();
		p.mForceField.layer = LayerMask.NameToLayer("ProjectileIgnore"); // the player's own shots pass it
		p.mForceFieldGFX = Go("ForceFieldGFX", p.transform);

		ModuleManager modules = Wardrobe.GetComponent<ModuleManager>(); // the shop's wardrobe (Scene.Shop.cs) dresses the player
		// Energy costs: shield 0, jetpack 2, dash 0.5.
		modules.mModules = new ModuleSet[] { Module<UtilityShield>("Shield", 0), Module<UtilityJetpack>("Jetpack", 2), Module<UtilityDash>("Dash", 0.5f) };

		Camera cam = Add<Camera>("GameCamera", g);
		// The MainCamera tag makes this the camera Camera.main returns.
		cam.tag = "MainCamera";
		cam.fieldOfView = 60;
		cam.gameObject.AddComponent<SmoothFollow2D>().mTarget = p.transform;
	}

	static ModuleSet Module<T>(string name, float cost) where T : UtilityEquip
	{
		// Each module is its own asset, wrapped in a ModuleSet.
		T m = Add<T>(name);
		m.mEnergyCost = cost;
		m.mBoes = new ArmorBoes[0];
		Engine.MakeAsset(m.gameObject);
		return new ModuleSet { mModule = m };
	}
}
