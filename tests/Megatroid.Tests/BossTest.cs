/*
 * Drives boss fights and the story map's boss entries through the running game, checking unlocks,
 * weak points, phases, arena bounds and rewards. Each test seeds PlayerPrefs before Boot, then
 * moves the player through the host's key hooks, taps on named buttons or direct teleports. The
 * helpers share one pattern: hold a key, step until a condition holds or a step cap runs out,
 * release, then assert. A cap that runs out fails nothing by itself and shows up only as the next
 * assertion failing. Fight chains these helpers for one boss, from the approach to the end screen.
 */
using UnityEngine;
using Xunit;

public class BossTest : GameTest
{
	static EZGUIEndScreenController End { get { return MainScene.Controller.EndScreenController; } }

	/// <summary>A player one level short of the boss, with the experience to face it.</summary>
	static void ReadyForBoss1()
	{
		PlayerPrefs.SetInt("PLevel", 4);
		PlayerPrefs.SetInt("ReadyForBoss", 1);
	}

	static void ToStoryMap()
	{
		// Dismisses the welcome popup first; it holds the game's time until closed.
		MainScene.Tap("OKButton");
		MainScene.Controller.GoToStoryFromPlay(); // what the play screen's story button does (the scene hides it from level 3 on)
		Engine.Run(50);
	}

	static void RunWhile(System.Func<bool> cond, int max = 600)
	{
		// Steps 1/30 s at a time while the condition holds and gives up after max steps (600 is 20
		// s of game time) without failing, so callers check the outcome themselves.
		for (int i = 0; i < max && cond(); i++) Engine.Step(1f / 30f);
	}

	/// <summary>The player runs a few steps on the arena's floor.</summary>
	static void Walk()
	{
		RunWhile(() => Player.Locked); // the level start holds the player first
		Input.SetKeyForHost(KeyCode.D, true);
		Engine.Run(10);
		Input.SetKeyForHost(KeyCode.D, false);
		Engine.Run(1);
	}

	/// <summary>The player runs right until the condition holds.</summary>
	static void RunRight(System.Func<bool> until)
	{
		Input.SetKeyForHost(KeyCode.D, true);
		// Up to 900 steps (30 s) with D held; the key is released whether or not the condition
		// came true.
		RunWhile(() => !until(), 900);
		Input.SetKeyForHost(KeyCode.D, false);
		Engine.Run(1);
	}

	/// <summary>The player steps into the trigger.</summary>
	static void Enter(string name)
	{
		RunWhile(() => Player.Locked);
		Engine.Run(1); // the release puts the player at the start
		// Teleports the player onto the trigger's position; the two steps after let the trigger
		// see him and fire.
		Player.Position = GameObject.Find(name).transform.position;
		Engine.Run(2);
	}

	static void TalkThrough()
	{
		// One tap per step, at most ten, so a dialog of more than ten lines is left open.
		for (int i = 0; i < 10 && EZGUIPopups.GetTalking(); i++) { MainScene.Tap("DialogButton"); Engine.Run(1); }
	}

	/// <summary>A shot of the player's hitting the object.</summary>
	static void Shoot(GameObject target, float damage)
	{
		// A throwaway HitDamage carrying the damage in both damage fields and no hit effects;
		// calling Hit on the target's position lands the damage with no flying projectile or
		// aiming.
		HitDamage hit = MainScene.Add<HitDamage>("Shot");
		hit.mDamage = damage;
		hit.mRealDamage = damage;
		hit.mHitEffects = new GameObject[0];
		hit.Hit(target.transform.position, target, null);
		// The two steps after the hit let the target react to it.
		Object.Destroy(hit.gameObject);
		Engine.Run(2);
	}

	/// <summary>Runs into the boss, talks, stands on the safe spot firing at its core until it falls, talks, and runs to the end screen's tally.</summary>
	static void Fight()
	{
		RunWhile(() => Player.Locked); // the level start holds the player first
		RunRight(() => Boss.BossInProgress);
		TalkThrough();
		Assert.True(MainScene.Controller.BossBars.active);
		Collider safe = GameObject.Find("SafeSpot").collider;
		for (int i = 0; i < 10 && !safe.bounds.Contains(Player.Position); i++) { Input.SetKeyForHost(KeyCode.D, true); Engine.Run(1); Input.SetKeyForHost(KeyCode.D, false); Engine.Run(30); } // a step at a time onto it
		Assert.True(safe.bounds.Contains(Player.Position));
		// The boss's first resource is its core, kept to check that it switches off when the boss
		// falls.
		GameObject core = ((Boss)Object.FindObjectOfType(typeof(Boss))).mResources[0].gameObject;
		Input.SetKeyForHost(KeyCode.J, true);
		RunWhile(() => Boss.BossInProgress, 15000); // a hit while the core is low, in about every second of four
		Input.SetKeyForHost(KeyCode.J, false);
		Assert.False(Boss.BossInProgress);
		Assert.False(core.active);
		Assert.Equal(1f, Player.HPRatio); // the wipes spared him on the safe spot
		TalkThrough();
		// The end screen's boss texts and credits are read once state 2 is reached.
		RunWhile(() => StateManager.CurrentState != 2);
		Engine.Run(20);
	}

	[Fact]
	public void AnUnlockedBossLoadsFallsToHitsOnItsCoreAndPaysItsRewardOnce()
	{
		ReadyForBoss1();
		Boot();
		int credits = GUIAccess.SpaceDollars, troids = GUIAccess.PremiumCash;
		ToStoryMap();
		MainScene.Tap("Play boss2");
		// boss2 needs more than level 4, so tapping it only raises the refusal popup, and the game
		// stays in state 0.
		Assert.Equal("INSUFFICIENT EXPERIENCE", MainScene.Controller.eZPOP.OKTitle.Text);
		MainScene.Tap("OKButton");
		Engine.Run(5);
		Assert.Equal(0, StateManager.CurrentState);

		MainScene.Tap("Play boss1");
		MainScene.Tap("YesButton");
		RunWhile(() => EZGUILoadingScreenController.GetIsLoading());
		// State 3 with IsPreBossStage is the stage leading up to the boss gate.
		Assert.Equal(3, StateManager.CurrentState);
		Assert.True(StateManager.IsPreBossStage);
		RunWhile(() => Player.Locked);
		RunRight(EZGUIPopups.GetTalking); // the warning
		TalkThrough();
		RunRight(() => StateManager.IsBoss); // the boss gate
		RunWhile(() => EZGUILoadingScreenController.GetIsLoading());
		Assert.Equal("boss1main", GlobalAccess.BossName);
		Fight();
		Assert.Equal(5, GUIAccess.PlayerLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("StoryLevelClearedboss1main"));
		Assert.Equal("+500", End.CreditsBossAmount.Text);
		Assert.Equal(credits + int.Parse(End.CreditsTotalBossAmount.Text), GUIAccess.SpaceDollars); // the reward with the level's own credits
		Assert.Equal(troids + 5, GUIAccess.PremiumCash);

		// Lets the end screen finish before the credit baseline for the replay is taken.
		Engine.Run(300);
		credits = GUIAccess.SpaceDollars;
		// Replays the same boss from the end screen; the second kill must pay no boss credits, add
		// no troids and raise no level.
		End.PlayLevelAgain();
		RunWhile(() => EZGUILoadingScreenController.GetIsLoading());
		Assert.True(StateManager.IsBoss);
		Fight();
		Assert.Equal("Boss Already Defeated", End.CreditsBossText.Text);
		Assert.Equal("+0", End.CreditsBossAmount.Text);
		Assert.Equal(credits + int.Parse(End.CreditsTotalBossAmount.Text), GUIAccess.SpaceDollars);
		Assert.Equal(troids + 5, GUIAccess.PremiumCash);
		Assert.Equal(5, GUIAccess.PlayerLevel);
	}

	[Fact]
	public void TheLevelUpDialogAtTheNextLevelsStartEndsAndLetsThePlayerRunOn()
	{
		PlayerPrefs.SetInt("PLevel", 5);
		// With the flag set and the player at level 5, the next level's start should play the
		// level-up dialog.
		PlayerPrefs.SetInt("LevelUpDialogShouldHappen", 666);
		Boot();
		MainScene.Tap("OKButton");
		LevelTest.Play("Zeta");
		RunRight(EZGUIPopups.GetTalking);
		Assert.Equal("The first core is ours. They will send something bigger.", MainScene.Controller.eZPOP.DialogText.Text);
		TalkThrough();
		// Finishing the dialog clears the flag, and the player must then be able to run on by more
		// than 3 units.
		Assert.Equal(0, PlayerPrefs.GetInt("LevelUpDialogShouldHappen"));
		float x = Player.Position.x;
		RunRight(() => Player.Position.x > x + 3f);
		Assert.True(Player.Position.x > x + 3f);
	}

	[Fact]
	public void ADialogTriggerSetToTriggerOnStartTalksAtItsStart()
	{
		Boot();
		MainScene.Tap("OKButton");
		DialogTrigger d = MainScene.Add<DialogTrigger>("Intro");
		d.AutoTrigger = true;
		d.Lines = new[] { new EZGUIPopups.DialogItem { name = "Hali", text = "Here we go." } };
		Engine.Run(1);
		Assert.True(EZGUIPopups.GetTalking());
	}

	[Fact]
	public void Boss19HoldsItsDoorFallsToThePlayersFireAtItsOpenedWeakPointsAndItsDataCorePaysTheReward()
	{
		PlayerPrefs.SetInt("PLevel", 9);
		PlayerPrefs.SetInt("ReadyForBoss", 1);
		PlayerPrefs.SetInt("StoryLevelClearedboss1main", 1); // boss1, the story map's prerequisite for boss2, is behind him
		Boot();
		int credits = GUIAccess.SpaceDollars, troids = GUIAccess.PremiumCash;
		ToStoryMap();
		MainScene.Tap("Play boss2");
		MainScene.Tap("YesButton");
		RunWhile(() => EZGUILoadingScreenController.GetIsLoading());
		RunWhile(() => Player.Locked);
		RunRight(EZGUIPopups.GetTalking); // the warning
		TalkThrough();
		RunRight(() => StateManager.IsBoss); // the boss gate
		RunWhile(() => EZGUILoadingScreenController.GetIsLoading());
		Assert.Equal("boss2main", GlobalAccess.BossName);
		RunWhile(() => Player.Locked);
		RunRight(() => Boss.BossInProgress);
		// Gives the boss's opening dialog up to 30 steps to start before talking through it.
		RunWhile(() => !EZGUIPopups.GetTalking(), 30);
		TalkThrough();
		Boss19 boss = (Boss19)Object.FindObjectOfType(typeof(Boss19));
		Input.SetKeyForHost(KeyCode.D, true);
		Engine.Run(150); // past the boss, up to its shut door
		Input.SetKeyForHost(KeyCode.D, false);
		// The exit door is still shut: 150 steps of running leave the player more than 0.5 short
		// of it.
		Assert.True(Player.Position.x < boss.mExitDoor.transform.position.x - 0.5f);
		Input.SetKeyForHost(KeyCode.A, true);
		RunWhile(() => Player.Position.x > 21); // back into the arena
		Input.SetKeyForHost(KeyCode.A, false);
		Input.SetKeyForHost(KeyCode.D, true); // to face the boss
		Engine.Run(1);
		Input.SetKeyForHost(KeyCode.D, false);

		ObjectWeakpoint mouth = boss.mMouthWeakpoint;
		Input.SetKeyForHost(KeyCode.J, true);
		// Fires for up to 20000 steps (about 11 minutes of game time) until the mouth is gone, and
		// the player must be alive after every step.
		for (int i = 0; i < 20000 && !mouth.IsDestroyed; i++)
		{
			Input.SetKeyForHost(KeyCode.Space, boss.mTurretWeakpoint.mActive && i % 65 == 0); // jumps at the turrets, stands at the spawner and the mouth
			Engine.Step(1f / 30f);
			Assert.False(Player.Dead);
		}
		Input.SetKeyForHost(KeyCode.J, false);
		Assert.True(boss.mSpawnerWeakpoint.IsDestroyed && boss.mTurretWeakpoint.IsDestroyed && mouth.IsDestroyed);
		Assert.True(Player.HPRatio < 1f); // the guns hit him on the way
		RunWhile(() => !EZGUIPopups.GetTalking(), 200);
		TalkThrough();
		RunWhile(() => Boss.BossInProgress, 200);
		// The boss is down, but BossDefeated1 stays 0 until the player reaches the data core
		// behind the opened door, which sets it to 1.
		Assert.Equal(0, PlayerPrefs.GetInt("BossDefeated1"));
		RunRight(EZGUIPopups.GetTalking); // through the opened door to the data core
		Assert.Equal(1, PlayerPrefs.GetInt("BossDefeated1"));
		TalkThrough();
		RunRight(() => StateManager.CurrentState == 2); // the exit portal
		Engine.Run(20);
		Assert.Equal(10, GUIAccess.PlayerLevel);
		Assert.Equal("+1000", End.CreditsBossAmount.Text);
		Assert.Equal(credits + int.Parse(End.CreditsTotalBossAmount.Text), GUIAccess.SpaceDollars);
		Assert.Equal(troids + 10, GUIAccess.PremiumCash);
	}

	[Fact]
	public void Boss19sNextTurretComesOutInPlaceOfTheOneOut()
	{
		Boot();
		MainScene.Tap("OKButton");
		GUIAccess.CreateBossLevel("boss2main");
		Engine.Run(5);
		TurretManager turrets = (TurretManager)Object.FindObjectOfType(typeof(TurretManager));
		// The first call brings turret 0 out; after the second, turret 0 is back at the inactive
		// spot and turret 1 stands at the active one, shooting.
		turrets.ActivateNext();
		Engine.Run(40);
		turrets.ActivateNext();
		Engine.Run(80);
		Assert.Equal(turrets.mInactivePosition.position, turrets.mTransforms[0].position);
		Assert.Equal(turrets.mActivePosition.position, turrets.mTransforms[1].position);
		Assert.True(turrets.mTurrets[1].IsShooting);
	}

	[Fact]
	public void ABossMovesFromWhereItStandsAlongTheListItIsGivenAndAnywhereInItsArea()
	{
		Boot();
		BossMovement mover = MainScene.Add<BossMovement>("Mover");
		Transform[] points = new Transform[3];
		// Waypoints at x = 10, 20 and 30 on one line.
		for (int i = 0; i < 3; i++) { points[i] = MainScene.Go("Point " + i).transform; points[i].position = new Vector3(10 * (i + 1), 0, 0); }
		mover.mLists = new WaypointList[] { new WaypointList { mPoints = points }, new WaypointList { mPoints = new Transform[] { points[0] } } };
		mover.ActivateI(0);
		Engine.Run(1);
		Assert.True(mover.transform.position.x < 1f); // a step of its speed towards the first point
		Engine.Run(130); // past the second point
		mover.ActivateI(1); // a shorter list
		Engine.Run(10);
		// The new list holds only the point at x = 10, so the mover, already past 20, heads back
		// below it.
		Assert.True(mover.transform.position.x < 20f);

		BossRandomAreaMove area = MainScene.Add<BossRandomAreaMove>("AreaMove");
		area.mObject = mover.transform;
		area.mTargets = new Transform[] { MainScene.Go("Area").transform };
		area.mTargets[0].localScale = new Vector3(4, 4, 1);
		bool offDiagonal = false;
		// Five random moves inside the 4 by 4 area; at least one must land off the line x = y,
		// showing that x and y are picked apart.
		for (int i = 0; i < 5; i++) { area.ActivateF(0); Vector3 p = mover.transform.position; offDiagonal |= Mathf.Abs(p.x - p.y) > 0.1f; }
		Assert.True(offDiagonal);
	}

	[Fact]
	public void TheBossArenaKeepsAPlayerWhoRunsPastTheBoss()
	{
		Boot();
		MainScene.Tap("OKButton");
		GUIAccess.CreateBossLevel("boss1main");
		RunWhile(() => Player.Locked);
		RunRight(() => Boss.BossInProgress);
		TalkThrough();
		Input.SetKeyForHost(KeyCode.D, true);
		Engine.Run(150);
		Input.SetKeyForHost(KeyCode.D, false);
		Assert.True(Player.Position.y > 0f);
		Assert.False(Player.Dead);
	}

	[Fact]
	public void ABossIsAvailableFromTheLevelBeforeItWhenReadyAndClearedOnceBeaten()
	{
		Boot();
		EZGUIStoryLevel[] levels = MainScene.Controller.StoryMenu.GetComponent<EZGUIStoryController>().levels;
		EZGUIStoryLevel boss1 = levels[0], boss2 = levels[1];
		// Refresh returns 1 while locked, 0 when ready and 2 once cleared, as the lock and frame
		// state names checked alongside show.
		Assert.Equal(1, boss1.Refresh());
		PlayerPrefs.SetInt("PLevel", 4);
		Assert.Equal(1, boss1.Refresh());
		Assert.Equal("LOCK", boss1.LockStar.StateName);
		// 4.5 experience plus 1 makes the level-4 player ready for the boss.
		PlayerPrefs.SetFloat("PExp", 4.5f);
		Progression.AddExp(1);
		Assert.True(Progression.ReadyForBoss);
		Assert.Equal(0, boss1.Refresh());
		Assert.Equal("READY", boss1.LockStar.StateName);
		Assert.Equal(1, boss2.Refresh());
		PlayerPrefs.SetInt("PLevel", 9);
		PlayerPrefs.SetInt("StoryLevelClearedboss1main", 1);
		Assert.Equal(2, boss1.Refresh());
		Assert.Equal(0, boss2.Refresh());
		Assert.Equal("Cleared", boss1.frame.StateName);
		Assert.False(boss1.ProgressSlider.gameObject.active);
	}

	[Fact]
	public void OnlyAnActiveWeakPointHurtsTheFightingBossAndItsPhaseFollowsItsHealth()
	{
		Boot();
		MainScene.Tap("OKButton");
		GUIAccess.CreateBossLevel("boss1main");
		Engine.Run(5);
		Boss boss = Object.FindObjectOfType(typeof(Boss)) as Boss;
		GameObject core = GameObject.Find("Core");
		// Before the fight starts, neither a shot at the core nor a direct Damage call lowers the
		// boss's health.
		Shoot(core, 30);
		boss.Damage(30);
		Assert.Equal(1f, boss.HPRatio);

		// Stepping into the Megatroid trigger starts the fight; after its dialog and 40 steps,
		// only the top gun is out.
		Enter("Megatroid");
		TalkThrough();
		Engine.Run(40);
		Assert.True(GameObject.Find("Gun Top") != null);
		Assert.True(GameObject.Find("Gun Bottom") == null);
		Shoot(core, 40);
		// 40 damage leaves 0.6 of the health, so the boss has 100; at 0.4, after 20 more, the
		// bottom gun appears.
		Assert.Equal(0.6f, GUIAccess.BossMainHP, 3);
		Assert.True(GameObject.Find("Gun Bottom") == null);
		Shoot(core, 20);
		Assert.True(GameObject.Find("Gun Bottom") != null);
		Assert.Equal(0, PlayerPrefs.GetInt("BossDefeated0"));

		// 100 more takes the boss past zero: it is defeated, its core switches off and
		// BossDefeated0 is set at once, unlike boss2, whose flag waits for the data core.
		Shoot(core, 100);
		Assert.True(boss.IsDefeated);
		Assert.Equal(0f, GUIAccess.BossMainHP);
		Assert.Equal(1, PlayerPrefs.GetInt("BossDefeated0"));
		Assert.False(core.active);
		Assert.False(Boss.BossInProgress);
	}

	[Fact]
	public void APendingBossRewardIsPaidAfterARestartAndAnUnknownBossPaysNothing()
	{
		Boot();
		int credits = GUIAccess.SpaceDollars;
		BossRewards.BossDefeated(1);
		// BossDefeated(1) records a pending reward; after the restart it is paid, 1000 credits for
		// that boss.
		Restart();
		Assert.Equal(1000, BossRewards.GetReward().CreditReward);
		Assert.Equal(credits + 1000, GUIAccess.SpaceDollars);
		BossRewards.BossDefeated(5);
		Assert.Null(BossRewards.GetReward());
	}
}
