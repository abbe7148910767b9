// The boss levels: premade boss stages (a corridor into the boss stage), the boss with its weak point and actions,
// the boss camera, dialogs and the reward table.
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	static partial void BuildBoss()
	{
		Transform g = Game.transform;
		PremadeLevels premades = Add<PremadeLevels>("PremadeLevels", g);
		premades.mStages = new PremadeLevel[0];
		premades.mBosses = new PremadeLevel[] { BossCorridor("boss1", "boss1main"), Boss1Main(), BossCorridor("boss2", "boss2main"), Boss2Main(), Tutorial() };

		BossRewards rewards = Add<BossRewards>("BossRewards", g);
		rewards.mRewards = new AtomicBossReward[] { new AtomicBossReward { CreditReward = 500, TroidReward = 5 }, new AtomicBossReward { CreditReward = 1000, TroidReward = 10 } };

		LevelUpDialogs levelUp = Add<LevelUpDialogs>("LevelUpDialogs", g);
		levelUp.mEndSound = 0; // a dialogue sound of the scene's list
		levelUp.IngameDialogs = new LevelUpDialogs.LevelUpDialog[] {
			new LevelUpDialogs.LevelUpDialog { Level = 5, Dialog = Lines("Spakk", "The first core is ours. They will send something bigger.") },
			new LevelUpDialogs.LevelUpDialog { Level = 10, Dialog = Lines("Spakk", "Two down. The Lost Technology awaits.") } };
		// the level-up dialog plays on the start piece of the next level (not on a boss stage)
		Transform start = Game.GetComponentInChildren<GenerationTable>().mPieceCollection.mStart.transform;
		Trigger<LevelUpDialogTrigger>("LevelUpDialogTrigger", start, 3);
		Engine.MakeAsset(start.gameObject);

	}

	static EZGUIPopups.DialogItem[] Lines(params string[] nameAndText)
	{
		EZGUIPopups.DialogItem[] items = new EZGUIPopups.DialogItem[nameAndText.Length / 2];
		for (int i = 0; i < items.Length; i++) items[i] = new EZGUIPopups.DialogItem { name = nameAndText[2 * i], text = nameAndText[2 * i + 1] };
		return items;
	}

	static BossDialogTrigger DialogPrefab(string name, params string[] nameAndText)
	{
		BossDialogTrigger d = Add<BossDialogTrigger>(name);
		d.mLines = Lines(nameAndText);
		Engine.MakeAsset(d.gameObject);
		return d;
	}

	static T Trigger<T>(string name, Transform parent, float x) where T : Component
	{
		T t = Add<T>(name, parent);
		HighBox(t.gameObject, 0).isTrigger = true;
		t.transform.localPosition = new Vector3(x, 2, 0);
		return t;
	}

	/// <summary>A box one wide at x on the object, from the floor up as high as jumps go.</summary>
	static BoxCollider HighBox(GameObject go, float x)
	{
		return Box(go, new Vector3(x, 8, 0), new Vector3(1, 20, 2));
	}

	static Piece BossPiece(string name, float length)
	{
		Piece p = Add<Piece>(name);
		p.mPositionChange = new Vector3(length, 0, 0);
		Floor(p.transform, length);
		return p;
	}

	static void MakePiece(Piece p)
	{
		Engine.MakeAsset(p.gameObject);
		Resources.AddForHost(p.name, p.gameObject);
	}

	/// <summary>The pre-boss stage: a warning on the way and a gate into the boss stage.</summary>
	static PremadeLevel BossCorridor(string id, string bossStage)
	{
		Piece corridor = BossPiece("Boss Corridor " + id, 30);
		Trigger<DialogueTrigger>("Warning", corridor.transform, 5).mPrefab = DialogPrefab("CorridorDialog " + id,
			"Spakk", "Huge energy readings ahead.", "Spakk", "Whatever it is, it guards the core.");
		Trigger<BossTransitionTrigger>("BossGate", corridor.transform, 28).mBossLevelName = bossStage;
		MakePiece(corridor);

		PremadeLevel level = Add<PremadeLevel>(id);
		level.mString = id;
		level.mIsPreBossStage = true;
		level.mUseEndPiece = false;
		level.mPieceNames = new string[] { corridor.name };
		level.gameObject.AddComponent<StartBossCorridor>();
		Engine.MakeAsset(level.gameObject);
		return level;
	}

	/// <summary>The tutorial (StartTutorial loads it by the id "tutorial"): fired in by the start lazor, a run and a climb to a gate
	/// the player walks into; its win is the tutorial's own (WinTutorial), back to the menu.</summary>
	static PremadeLevel Tutorial()
	{
		PremadeLevel level = Add<PremadeLevel>("tutorial");
		level.mString = "tutorial";
		level.mIsPreBossStage = true; // a premade stage won at its gate, not at an end piece's line
		level.mUseStartPiece = false; // its own start: the lazor fires the player in
		level.mUseEndPiece = false;
		level.mPieceNames = new string[] { "Flat A", "Climb" };
		BuildStartLazor(level.transform);
		Trigger<WinTrigger>("TutorialGate", level.transform, 17);
		Go("WinTutorial", level.transform).AddComponent<WinTutorial>();
		Engine.MakeAsset(level.gameObject);
		return level;
	}

	/// <summary>The first boss: a core to shoot, a body that moves between two places, guns, a screen wipe with a safe spot, music and dialogs.</summary>
	static PremadeLevel Boss1Main()
	{
		Piece arena = BossPiece("Boss Arena", 30);
		HighBox(Go("End Wall", arena.transform), 30.5f); // the arena's right end
		MakePiece(arena);
		PremadeLevel level = Add<PremadeLevel>("boss1main");
		level.mString = "boss1main";
		level.mIsBoss = true;
		level.mUseEndPiece = false;
		level.mPieceNames = new string[] { "Boss Arena" };
		Transform t = level.transform;

		BossCamera cam = Add<BossCamera>("BossCamera", t);
		cam.transform.localPosition = new Vector3(25, 5, -20);
		cam.mFieldOfView = 70;
		Trigger<BossCamTrigger>("BossCamTrigger", t, 12).mBossCam = cam;

		Boss boss = Trigger<Boss>("Megatroid", t, 18);
		boss.mRewardID = 0;
		Transform body = Go("Body", t).transform;
		body.localPosition = new Vector3(28, 4, 0);

		BossWeakpoint core = Add<BossWeakpoint>("Core", body);
		core.gameObject.AddComponent<BoxCollider>();
		core.gameObject.AddComponent<MeshRenderer>();
		core.mDmgFlash = core.gameObject.AddComponent<Blinking>();
		core.mBoss = boss;

		BossMover mover = Add<BossMover>("Mover", t);
		mover.mTransform = body;
		mover.mMoveSpeed = 1;
		mover.mDestinations = new Transform[] { Go("Top", t).transform, Go("Bottom", t).transform };
		mover.mDestinations[0].localPosition = new Vector3(28, 7, 0);
		mover.mDestinations[1].localPosition = new Vector3(28, 1, 0); // in a standing player's line of fire

		BossSound music = Add<BossSound>("Music", t);
		music.mType = BossSound.bossSoundType.Music;
		music.mMusicName = "music_boss";

		BossSequencor guns = Add<BossSequencor>("Guns", t);
		guns.mGroups = new SequenceGroup[] { new SequenceGroup { mGameObjects = new GameObject[] { Go("Gun Top", body) } }, new SequenceGroup { mGameObjects = new GameObject[] { Go("Gun Bottom", body) } } };
		foreach (SequenceGroup s in guns.mGroups) s.mGameObjects[0].active = false;

		BossScreenDamage wipe = Add<BossScreenDamage>("ScreenWipe", t);
		wipe.mDamage = 10;
		GameObject safe = Go("SafeSpot", t);
		safe.transform.localPosition = new Vector3(20, 1, 0);
		Box(safe, Vector3.zero, new Vector3(3, 3, 2)).isTrigger = true; // holds a player standing on it
		wipe.mSafeSpots = new Collider[] { safe.collider };

		BossDialogResource intro = Add<BossDialogResource>("IntroDialog", t);
		intro.mDialog = DialogPrefab("BossIntro", "Megatroid", "YOU DO NOT BELONG HERE.", "Spakk", "Shoot the core!");
		BossDialogResource outro = Add<BossDialogResource>("DefeatDialog", t);
		outro.mDialog = DialogPrefab("BossDefeat", "Megatroid", "THIS... IS NOT... THE END.");
		outro.mWinAfter = true;

		boss.mResources = new BossResource[] { core, mover, music, intro, guns, wipe, outro };
		boss.mPhases = new BossPhase[] {
			new BossPhase { mFromHP = 1, mLoopTime = 4,
				mOnEnter = new BossAction[] { Do(0, BossCommand.Activate), Do(2, BossCommand.Activate), Do(3, BossCommand.Activate) },
				mActions = new BossAction[] { Do(1, BossCommand.ActivateI, 0, 1), Do(4, BossCommand.Activate, 0, 1), Do(1, BossCommand.ActivateI, 1, 3) } },
			new BossPhase { mFromHP = 0.5f, mLoopTime = 4,
				mOnEnter = new BossAction[] { Do(1, BossCommand.ActivateF, 0, 0, 2), Do(4, BossCommand.ActivateI, 1) },
				mActions = new BossAction[] { Do(1, BossCommand.Activate, 0, 1), Do(5, BossCommand.Activate, 0, 3) } } };
		boss.mDefeat = new BossPhase { mOnEnter = new BossAction[] { Do(6, BossCommand.Activate) } };
		Engine.MakeAsset(level.gameObject);
		return level;
	}

	static ObjectWeakpoint Weakpoint(string name, Transform parent, float hp)
	{
		ObjectWeakpoint w = Add<ObjectWeakpoint>(name, parent);
		w.mHP = hp;
		w.gameObject.AddComponent<BoxCollider>();
		w.gameObject.AddComponent<MeshRenderer>();
		w.mDmgFlash = w.gameObject.AddComponent<Blinking>();
		w.mEmitter = w.gameObject.AddComponent<ParticleEmitter>();
		w.mMaxEmission = 20;
		return w;
	}

	static T Part<T>(string name, Transform parent, float x, float y) where T : Component
	{
		T c = Add<T>(name, parent);
		c.transform.localPosition = new Vector3(x, y, 0);
		return c;
	}

	/// <summary>The second boss (Boss19): turrets, a drone spawner and a laser face, each with a weak point;
	/// its data core behind the exit door records the defeat and opens the way out.</summary>
	static PremadeLevel Boss2Main()
	{
		PremadeLevel level = Add<PremadeLevel>("boss2main");
		level.mString = "boss2main";
		level.mIsBoss = true;
		level.mUseEndPiece = false;
		level.mPieceNames = new string[] { "Boss Arena" };
		Transform t = level.transform;

		Boss19 b = Part<Boss19>("Boss19", t, 34, 0);
		Transform bt = b.transform;
		b.mBossCam = Part<BossCamera>("BossCamera", t, 26, 5);
		b.mBossCam.mFieldOfView = 70;
		Trigger<BossCamTrigger>("BossCamTrigger", t, 12).mBossCam = b.mBossCam;
		Trigger<Boss19Activater>("Boss19Activater", t, 16).mBoss = b;

		b.mFace = Part<Transform>("Face", bt, 0, 4);
		b.mTopWaypoint = Part<Transform>("Top", bt, 0, 8);
		b.mBotWaypoint = Part<Transform>("Bottom", bt, 0, 1);
		b.mCenterWaypoint = Part<Transform>("Center", bt, 0, 4);
		b.mJaw = Part<Transform>("Jaw", b.mFace, 0, -1);
		b.mJawOpenPos = new Vector3(0, -2, 0);
		b.mMouthCannon = Part<Transform>("MouthCannon", b.mFace, 0.5f, -0.5f);
		b.mCannonActivePos = new Vector3(-1, -0.5f, 0);
		b.mMouthLower = Part<Transform>("MouthLower", b.mFace, 0, -1.5f);
		b.mMouthLowerActivePos = new Vector3(0, -2.5f, 0);
		b.mMouthWeakpoint = Weakpoint("MouthWeakpoint", b.mMouthCannon, 60);
		b.mEyeLasors = new WeaponTurret[] { Part<WeaponTurret>("EyeLaser L", b.mFace, -1, 1), Part<WeaponTurret>("EyeLaser R", b.mFace, 1, 1) };
		b.mMouthLasor = Add<WeaponTurret>("MouthLaser", b.mMouthCannon);
		b.mBossFaceCollider = Add<BoxCollider>("FaceCollider", b.mFace).gameObject;
		b.mFaceRagdoll = Add<EnemyRagdoller>("FaceRagdoll", b.mFace);
		b.mFaceRagdoll.mBodies = new Rigidbody[0];
		b.mChargeUpEffect = Add<ParticleSystem>("ChargeUp", b.mMouthCannon);
		b.mLaserChargeUpLight = Add<Light>("LaserChargeUpLight", b.mMouthCannon).gameObject;
		b.mLaserLight = Add<Light>("LaserLight", b.mMouthCannon).gameObject;
		b.mPhaseTwoStartupEffect = Go("PhaseTwoEffect", bt);

		TurretManager turrets = b.mTurretManager = Part<TurretManager>("Turrets", bt, -2, 0);
		turrets.mActivePosition = Part<Transform>("TurretsOut", turrets.transform, -2, 4);
		turrets.mInactivePosition = Part<Transform>("TurretsIn", turrets.transform, 0, 4);
		turrets.mTurrets = new WeaponTurret[] { Part<WeaponTurret>("Turret A", turrets.transform, 0, 4), Part<WeaponTurret>("Turret B", turrets.transform, 0, 4) };
		turrets.mTransforms = new Transform[] { turrets.mTurrets[0].transform, turrets.mTurrets[1].transform };
		b.mTurretWeakpoint = Weakpoint("TurretWeakpoint", turrets.transform, 40);
		b.mTurretWeakpoint.transform.localPosition = new Vector3(0, 4, 0); // where the turrets show, in a jumping player's line of fire

		EnemyFollower drone = EnemyPrefab<EnemyFollower>("Boss Drone");
		drone.mUseOrbit = false;
		drone.mDistanceDisable = false;
		drone.gameObject.AddComponent<Rigidbody>().useGravity = false;
		Add<MeshRenderer>("Body", drone.transform).material = new Material(); // what its hit flash tints
		EnemyPool pool = b.mEnemyPool = Part<EnemyPool>("Spawner", bt, -2, 1); // its weak point in a standing player's line of fire
		pool.mEnemyPrefab = drone;
		pool.mMaxNumOfEnemies = 3;
		pool.mSpawnPos = Part<Transform>("SpawnPos", pool.transform, -1, 0);
		b.mSpawnerWeakpoint = Weakpoint("SpawnerWeakpoint", pool.transform, 40);
		b.mInactiveSpawner = Go("InactiveSpawner", pool.transform);
		b.mSpawnerJaws = new Transform[] { Go("SpawnerJaw Top", pool.transform).transform, Go("SpawnerJaw Bottom", pool.transform).transform };

		Weapon gun = Add<Weapon>("Boss Gun"); // the guns' one weapon, an enemy's plainest: a shot that hurts the player it meets
		gun.mShape = ProjectileShape.Cube;
		gun.mHitGFXs = new GameObject[0];
		gun.mCooldown = 2; // a shot every two seconds a gun, so that a player who fights on keeps his life
		Engine.MakeAsset(gun.gameObject);
		foreach (WeaponTurret w in new WeaponTurret[] { b.mEyeLasors[0], b.mEyeLasors[1], b.mMouthLasor, turrets.mTurrets[0], turrets.mTurrets[1] })
		{
			w.mWeapon = gun;
			w.mMoreIgnores = new Collider[] { b.mMouthWeakpoint.collider, b.mBossFaceCollider.collider };
			w.transform.rotation = Quaternion.LookRotation(Vector3.left, Vector3.back); // at the arena
		}

		b.mBossExplosion = Add<BossExplosion>("Explosion", bt);
		b.mBossExplosionSeries = Add<BossExplosion>("ExplosionSeries", bt);
		b.mBossFinalExplosion = Add<BossExplosion>("FinalExplosion", bt);
		b.mExitDoor = Part<ActivatedMover>("ExitDoor", t, 37, 2);
		b.mExitDoor.mTargetOffset = new Vector3(0, 6, 0);
		HighBox(b.mExitDoor.gameObject, 0); // shut until it moves up
		b.mExitDoor.mChainTriggered = new ActivatedPiece[0];
		b.mStartDialog = Add<BossDialogResource>("StartDialog", bt);
		b.mStartDialog.mDialog = DialogPrefab("Boss19Intro", "Boss19", "INTRUDER. PREPARE FOR DELETION.");
		b.mEndDialog = Add<BossDialogResource>("EndDialog", bt);
		b.mEndDialog.mDialog = DialogPrefab("Boss19Defeat", "Spakk", "It's down! Grab its data core.");
		b.mBossMusicName = "music_boss";
		b.mBossMusicVolume = 1;
		b.mPhaseOneInterval = 4; b.mPhaseOneChangeDelay = 1; b.mPhaseTransitionTime = 1;
		b.mEyePhaseLength = 3; b.mEyePhaseChargeTime = 0.5f; b.mMouthPhaseLength = 4; b.mMouthChargeTime = 1;
		b.mConfrontDialogDelay = 0.5f; b.mExplosionSeriesDelay = 1; b.mReadyToDieDelay = 1; b.mReadyToEndBossDelay = 1;

		PickUp core = Trigger<PickUp>("DataCore", t, 39);
		core.mRewardID = 1;
		core.mDialog = DialogPrefab("DataCoreDialog", "Spakk", "Core secured. Get out of there!");
		core.mToActivate = new GameObject[] { Trigger<WinTrigger>("ExitPortal", t, 40).gameObject };
		core.mToDeactivate = new GameObject[] { Go("CoreModel", core.transform) };
		core.mToInstantiate = new GameObject[0];
		Engine.MakeAsset(level.gameObject);
		return level;
	}

	static BossAction Do(int resource, BossCommand command, int i = 0, float time = 0, float f = 0)
	{
		return new BossAction { mResource = resource, mCommand = command, mInt = i, mTime = time, mFloat = f };
	}
}
