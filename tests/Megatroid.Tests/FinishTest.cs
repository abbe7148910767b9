/*
 * Tests finishing a level end to end: the end screen's payouts, exp and level-ups, the level held
 * back before a boss, achievement rules and boosters. Finish plays a level, moves the player onto
 * each visible loot and then into the win trigger, and waits until the end screen has counted.
 * Tests then check the counted amounts against the credits it returns. The Progression tests call
 * AddExp and then CommitExp, and each commit is expected to store PExp and the level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FinishTest : GameTest
{
	static EZGUIEndScreenController End { get { return MainScene.Controller.EndScreenController; } }

	/// <summary>Picks up the level's visible loot, steps into the end piece's win trigger and runs until the end screen has counted; returns the credits picked up.</summary>
	static int Finish(string level)
	{
		LevelTest.Play(level);
		int picked = 0;
		// Loot that is not active is skipped, so `picked` matches what the player could collect.
		foreach (Loot l in GenerationTable.Root.GetComponentsInChildren<Loot>())
		{
			if (!l.gameObject.activeInHierarchy) continue;
			picked += l.mLootValue;
			Player.Position = l.transform.position;
			Engine.Run(1);
		}
		// Includes inactive objects, because the end piece may still be asleep before the player
		// arrives.
		WinTrigger win = GenerationTable.Root.GetComponentsInChildren<WinTrigger>(true)[0];
		Player.Position = win.transform.position;
		InterestSystem.Force(); // the end piece wakes around the player, as on a respawn
		Engine.Run(40);
		Assert.True(win.gameObject.activeInHierarchy);
		// Waits are capped at 300 and 600 frames, so a stuck level fails on the asserts instead of
		// hanging. State 2 is the state the end screen is expected in.
		for (int i = 0; i < 300 && StateManager.CurrentState != 2; i++) Engine.Step(1f / 30f);
		Engine.Run(15);
		// The first onward button turning white is taken as the end of the counting.
		for (int i = 0; i < 600 && !End.onwardsButtons[0].color.Equals(Color.white); i++) Engine.Step(1f / 30f);
		return picked;
	}

	[Fact]
	public void FinishingALevelPaysItsCreditsAndExpAndLevelsUpAtTheMenu()
	{
		Boot();
		MainScene.Tap("OKButton");
		FacebookManager.loginSucceededEvent();
		int picked = Finish("Zeta");
		Assert.True(picked > 0);

		Assert.Equal(2, StateManager.CurrentState);
		Assert.True(MainScene.Controller.EndScreen.active);
		Assert.Equal("ZETA", End.LevelName.Text);
		Assert.Equal("+" + picked, End.CreditsCollectedAmount.Text);
		int bonus = picked / 2;	// five life pods left on casual: half of the full-pods multiplier
		Assert.Equal("+" + bonus, End.CreditsDeathAmount.Text);
		Assert.Equal((picked + bonus).ToString(), End.CreditsTotalAmount.Text);
		Assert.Equal(picked + bonus, GUIAccess.SpaceDollars);
		Assert.Equal(2, Progression.Level);	// one stage's exp fills level 1
		Assert.Equal(0f, PlayerPrefs.GetFloat("PExp"));
		Assert.Equal(666, PlayerPrefs.GetInt("LevelUpDialogShouldHappen"));
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_" + (int)Achievements.FirstSteps));
		Assert.Equal(0, PlayerPrefs.GetInt("Achievement_" + (int)Achievements.HxC));

		MainScene.Tap("EndMenuButton");
		Engine.Run(5);
		Assert.True(StateManager.InMainMenu);
		Assert.False(MainScene.Controller.EndScreen.active);
		Assert.True(MainScene.Controller.eZPOP.YesNoPanel.gameObject.active);
		Assert.Equal("Training", MainScene.Controller.eZPOP.YesNoTitle.Text);

		int before = GUIAccess.SpaceDollars;
		picked = Finish("Omega");
		// The second level pays the same half bonus on its own loot.
		Assert.Equal(before + picked + picked / 2, GUIAccess.SpaceDollars);
		Assert.Equal(0.5f, Progression.ExpToLevelRatio);	// level 2 needs two stages
		MainScene.Tap("EndMenuButton");
		Engine.Run(5);
		Assert.Equal(1, SwrveComponent.EventsForHost.Count(e => e.StartsWith("event LevelUp ")));	// a level that raised none is no level-up
		Assert.Equal(1, PluginCalls.Calls.Count(c => c.Contains(":achieve")));	// FirstSteps is posted only when first recorded
	}

	[Fact]
	public void ExpLevelsUpFromATenthBelowTheNeedAndCarriesOverLevels()
	{
		Boot();
		// 0.875 is more than a tenth below the 1 that level 1 needs, so no level-up.
		Progression.AddExp(0.875f);
		Assert.Equal(0.875f, Progression.ExpToLevelRatio);
		Progression.CommitExp();
		Assert.Equal(1, Progression.Level);
		Assert.Equal(0.875f, PlayerPrefs.GetFloat("PExp"));

		Progression.AddExp(0.0625f);	// 0.9375: within a tenth of the 1 that level 1 needs
		Progression.CommitExp();
		Assert.Equal(2, Progression.Level);
		// The small shortfall is not carried over as negative exp: PExp restarts at 0.
		Assert.Equal(0f, PlayerPrefs.GetFloat("PExp"));

		Progression.AddExp(5.5f);	// level 2 needs 2, level 3 needs 3
		Assert.Equal(0.5f / 5f, Progression.ExpToLevelRatio);
		Progression.CommitExp();
		// 5.5 covers 2 for level 2 and 3 for level 3, leaving 0.5 at level 4.
		Assert.Equal(4, Progression.Level);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("PExp"));
	}

	[Fact]
	public void TheLevelBeforeABossHoldsItsExpShortAndAsksForTheBoss()
	{
		PlayerPrefs.SetInt("PLevel", 4);
		PlayerPrefs.SetFloat("PExp", 4.5f);
		Boot();
		MainScene.Tap("OKButton");
		Progression.AddExp(3);
		Progression.CommitExp();
		Assert.Equal(4, Progression.Level);
		// Instead of levelling, exp is expected to stop at 4.85 and set ReadyForBoss, saved in
		// prefs too.
		Assert.Equal(4.85f, PlayerPrefs.GetFloat("PExp"), 4);
		Assert.True(Progression.ReadyForBoss);
		Assert.Equal(1, PlayerPrefs.GetInt("ReadyForBoss"));
		Engine.Run(5);
		Assert.Equal("Boss", MainScene.Controller.eZPOP.YesNoTitle.Text);

		// Defeating the boss is expected to raise the level and clear the hold.
		Progression.DefeatBoss();
		Assert.Equal(5, Progression.Level);
		Assert.False(Progression.ReadyForBoss);
		Progression.AddExp(7);	// level 5 is no longer held: only the level before 10 is
		Progression.CommitExp();
		Assert.Equal(6, Progression.Level);
	}

	static bool Has(Achievements a) { return PlayerPrefs.GetInt("Achievement_" + (int)a) == 1; }

	[Fact]
	public void AchievementRulesHoldOnlyForTheRunThatMeetsThem()
	{
		Boot();
		// 9989 plus the first run's 10 credits is 9999, one short of Looter; the second run's 1
		// credit reaches 10000.
		PlayerPrefs.SetInt("AchievedCredits", 9989);
		AchievementTrigger cave = new GameObject("Cave").AddComponent<AchievementTrigger>();
		cave.mAchievementToGive = Achievements.Underground;
		GameObject runner = new GameObject("Runner");
		cave.SendMessage("OnTriggerEnter", runner.AddComponent<BoxCollider>());	// only the player earns it
		AchievementSystem.EndLevel(2, 0.5f, new LootResult(10, 5, 0));
		Assert.False(Has(Achievements.Underground));
		Assert.True(Has(Achievements.MakeDue));
		Assert.True(Has(Achievements.JustCheckingItOut));
		Assert.False(Has(Achievements.CloseEnough));
		Assert.False(Has(Achievements.Survivor));
		Assert.False(Has(Achievements.OohShinies));
		Assert.False(Has(Achievements.SmoothSailing));
		Assert.False(Has(Achievements.Looter));

		GlobalAccess.SetLevelDifficulty(LevelDifficulties.Hard);
		// With the Player tag, the same trigger now counts.
		runner.tag = "Player";
		cave.SendMessage("OnTriggerEnter", runner.collider);
		Assert.False(Has(Achievements.Underground));	// counted at the level's end
		AchievementSystem.EndLevel(1, 1f, new LootResult(1, 0, 0));
		Assert.True(Has(Achievements.Samurai));
		Assert.True(Has(Achievements.HxC));
		Assert.True(Has(Achievements.OohShinies));
		Assert.True(Has(Achievements.Looter));	// 10000 credits over all runs
		Assert.True(Has(Achievements.Underground));
		Assert.False(Has(Achievements.Ninja));
		Assert.False(Has(Achievements.SmoothSailing));	// flawless needs no deaths too

		// Even a stage trigger reported directly is expected to earn nothing here.
		StateManager.IsPremade = true;
		AchievementSystem.ReportStageTrigger(Achievements.Tool);
		AchievementSystem.EndLevel(0, 1f, new LootResult(1, 0, 0));
		Assert.False(Has(Achievements.Tool));	// premade levels earn nothing
		Assert.False(Has(Achievements.Ninja));
	}

	[Fact]
	public void BoostersAddHalfTheCreditsAndExpAndAreUsedUpOncePerLevel()
	{
		// Ten credit boosts and one exp boost; each finish is expected to use one of each that is
		// left.
		PlayerPrefs.SetInt("BoostCount_Credit", 10);
		PlayerPrefs.SetInt("BoostCount_Exp", 1);
		Boot();
		MainScene.Tap("OKButton");
		int picked = Finish("Zeta");
		// The booster rounds half up, while the death bonus (picked / 2) rounds down. For example,
		// picked = 15 gives a boost of 8 and a bonus of 7.
		int boost = (picked + 1) / 2;
		Assert.Equal("+" + boost, End.CreditsModuleAmount.Text);
		Assert.Equal((picked + picked / 2 + boost).ToString(), End.CreditsTotalAmount.Text);
		Assert.Equal(picked + picked / 2 + boost, GUIAccess.SpaceDollars);
		Assert.Equal("EXPERIENCE BOOSTER ACTIVE", End.ModuleInfoText.Text);
		Assert.Equal(2, Progression.Level);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("PExp"));	// 1 for the stage and half again
		Assert.Equal(9, PlayerPrefs.GetInt("BoostCount_Credit"));
		Assert.Equal(0, PlayerPrefs.GetInt("BoostCount_Exp"));

		MainScene.Tap("EndNewLevelButton");
		Engine.Run(5);
		Assert.True(StateManager.InMainMenu);
		Finish("Omega");
		Assert.Equal(8, PlayerPrefs.GetInt("BoostCount_Credit"));
		// The single exp boost was used on the first level, so none is active now.
		Assert.Equal("EXPERIENCE BOOSTER NOT ACTIVE", End.ModuleInfoText.Text);
		Assert.Equal(0.75f, Progression.ExpToLevelRatio);	// 0.5 + 1 of the 2 that level 2 needs
	}
}
