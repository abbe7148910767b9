// The boss levels: premade boss stages (a corridor into the boss stage), the boss with its weak point and actions,
// the boss camera, dialogs, the reward table, and the end screen's boss rows.
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	static partial void BuildBoss()
	{
		Transform g = Game.transform;
		PremadeLevels premades = Add<PremadeLevels>("PremadeLevels", g);
		premades.mStages = new PremadeLevel[0];
		premades.mBosses = new PremadeLevel[] { BossCorridor("boss1", "boss1main"), Boss1Main() };

		BossRewards rewards = Add<BossRewards>("BossRewards", g);
		rewards.mRewards = new AtomicBossReward[] { new AtomicBossReward { CreditReward = 500, TroidReward = 5 }, new AtomicBossReward { CreditReward = 1000, TroidReward = 10 } };

		LevelUpDialogs levelUp = Add<LevelUpDialogs>("LevelUpDialogs", g);
		levelUp.IngameDialogs = new LevelUpDialogs.LevelUpDialog[] {
			new LevelUpDialogs.LevelUpDialog { Level = 5, Dialog = Lines("Spakk", "The first core is ours. They will send something bigger.") },
			new LevelUpDialogs.LevelUpDialog { Level = 10, Dialog = Lines("Spakk", "Two down. The Lost Technology awaits.") } };
		// the level-up dialog plays on the start piece of the next level (not on a boss stage)
		Transform start = Game.GetComponentInChildren<GenerationTable>().mPieceCollection.mStart.transform;
		Trigger<LevelUpDialogTrigger>("LevelUpDialogTrigger", start, 3);
		Engine.MakeAsset(start.gameObject);

		if (Object.FindObjectOfType(typeof(BoostManager)) == null) Add<BoostManager>("Boosts", Managers.transform);
		BossEndScreenRows(Controller.EndScreenController);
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
		t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		t.transform.localPosition = new Vector3(x, 2, 0);
		return t;
	}

	static Piece BossPiece(string name, float length)
	{
		Piece p = Add<Piece>(name);
		p.mPositionChange = new Vector3(length, 0, 0);
		Add<BoxCollider>("Floor", p.transform).transform.localPosition = new Vector3(length / 2, -0.5f, 0);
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

	/// <summary>The first boss: a core to shoot, a body that moves between two places, guns, a screen wipe with a safe spot, music and dialogs.</summary>
	static PremadeLevel Boss1Main()
	{
		MakePiece(BossPiece("Boss Arena", 30));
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
		body.localPosition = new Vector3(32, 4, 0);

		BossWeakpoint core = Add<BossWeakpoint>("Core", body);
		core.gameObject.AddComponent<BoxCollider>();
		core.gameObject.AddComponent<MeshRenderer>();
		core.mDmgFlash = core.gameObject.AddComponent<Blinking>();
		core.mBoss = boss;

		BossMover mover = Add<BossMover>("Mover", t);
		mover.mTransform = body;
		mover.mMoveSpeed = 1;
		mover.mDestinations = new Transform[] { Go("Top", t).transform, Go("Bottom", t).transform };
		mover.mDestinations[0].localPosition = new Vector3(32, 8, 0);
		mover.mDestinations[1].localPosition = new Vector3(32, 2, 0);

		BossSound music = Add<BossSound>("Music", t);
		music.mType = BossSound.bossSoundType.Music;
		music.mMusicName = "music_boss";

		BossSequencor guns = Add<BossSequencor>("Guns", t);
		guns.mGroups = new SequenceGroup[] { new SequenceGroup { mGameObjects = new GameObject[] { Go("Gun Top", body) } }, new SequenceGroup { mGameObjects = new GameObject[] { Go("Gun Bottom", body) } } };
		foreach (SequenceGroup s in guns.mGroups) s.mGameObjects[0].active = false;

		BossScreenDamage wipe = Add<BossScreenDamage>("ScreenWipe", t);
		wipe.mDamage = 10;
		BoxCollider safe = Add<BoxCollider>("SafeSpot", t);
		safe.transform.localPosition = new Vector3(20, 1, 0);
		wipe.mSafeSpots = new Collider[] { safe };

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

	static BossAction Do(int resource, BossCommand command, int i = 0, float time = 0, float f = 0)
	{
		return new BossAction { mResource = resource, mCommand = command, mInt = i, mTime = time, mFloat = f };
	}

	/// <summary>The end screen's rows that a boss level's end reads, unless the finish part has built them.</summary>
	static void BossEndScreenRows(EZGUIEndScreenController e)
	{
		if (e.CreditsBossAmount != null) return;
		Transform t = e.transform;
		e.LevelName = Text("EndLevelName", t);
		e.StatsDescText = Text("StatsDesc", t);
		e.StatsActText = Text("StatsAct", t);
		e.ModuleInfoText = Text("ModuleInfo", t);
		e.ExpBarTotal = Control<UIButton>("ExpBarTotal", t);
		e.ExpBarBase = Control<UIButton>("ExpBarBase", t);
		e.ExpBarNew = Control<UIButton>("ExpBarNew", t);
		e.CockBlockPanel = Panel("CockBlock", t);
		e.LevelUpPanel = Panel("LevelUpPanel", t);
		e.TweenTime = 0.3f;
		e.onwardsButtons = new UIButton[0];
		e.deathMultipliers = new EZGUIEndScreenController.DeathAmountCreditMult[] { new EZGUIEndScreenController.DeathAmountCreditMult { deaths = 3, mult = 0.5f } };
		e.CreditsCollected = Go("CreditsCollected", t);
		e.CreditsCollectedAmount = Text("CreditsCollectedAmount", e.CreditsCollected.transform);
		e.CreditsDeath = Go("CreditsDeath", t);
		e.CreditsDeathText = Text("CreditsDeathText", e.CreditsDeath.transform);
		e.CreditsDeathAmount = Text("CreditsDeathAmount", e.CreditsDeath.transform);
		e.CreditsModule = Go("CreditsModule", t);
		e.CreditsModuleText = Text("CreditsModuleText", e.CreditsModule.transform);
		e.CreditsModuleAmount = Text("CreditsModuleAmount", e.CreditsModule.transform);
		e.CreditsTotal = Go("CreditsTotal", t);
		e.CreditsTotalAmount = Text("CreditsTotalAmount", e.CreditsTotal.transform);
		e.CreditsBossBonus = Go("CreditsBossBonus", t);
		e.CreditsBossText = Text("CreditsBossText", e.CreditsBossBonus.transform);
		e.CreditsBossAmount = Text("CreditsBossAmount", e.CreditsBossBonus.transform);
		e.CreditsTotalBoss = Go("CreditsTotalBoss", t);
		e.CreditsTotalBossAmount = Text("CreditsTotalBossAmount", e.CreditsTotalBoss.transform);
		e.CreditsTroids = Go("CreditsTroids", t);
		e.CreditsTroidsAmount = Text("CreditsTroidsAmount", e.CreditsTroids.transform);
	}
}
