using UnityEngine;
using Xunit;

public class BossTest : GameTest
{
	/// <summary>A player one level short of the boss, with the experience to face it.</summary>
	static void ReadyForBoss1()
	{
		PlayerPrefs.SetInt("PLevel", 4);
		PlayerPrefs.SetInt("ReadyForBoss", 1);
	}

	static void ToStoryMap()
	{
		MainScene.Tap("OKButton");
		MainScene.Controller.GoToStoryFromPlay(); // what the play screen's story button does (the scene hides it from level 3 on)
		Engine.Run(50);
	}

	static void RunWhile(System.Func<bool> cond, int max = 600)
	{
		for (int i = 0; i < max && cond(); i++) Engine.Step(1f / 30f);
	}

	static void Enter(string name)
	{
		GameObject.Find(name).SendMessage("OnTriggerEnter", MainScene.GamePlayer.collider);
		Engine.Run(2);
	}

	static void TalkThrough()
	{
		for (int i = 0; i < 10 && EZGUIPopups.GetTalking(); i++) { MainScene.Tap("DialogButton"); Engine.Run(1); }
	}

	/// <summary>A shot of the player's hitting the object.</summary>
	static void Shoot(GameObject target, float damage)
	{
		HitDamage hit = MainScene.Add<HitDamage>("Shot");
		hit.mDamage = damage;
		hit.mRealDamage = damage;
		hit.mHitEffects = new GameObject[0];
		hit.Hit(target.transform.position, target, null);
		Object.Destroy(hit.gameObject);
		Engine.Run(2);
	}

	/// <summary>Meets the boss, talks, hits its core until it falls, talks, and runs to the end screen's tally.</summary>
	static void Fight()
	{
		Enter("BossCamTrigger");
		Enter("Megatroid");
		Assert.True(Boss.BossInProgress);
		TalkThrough();
		Engine.Run(10);
		Assert.True(MainScene.Controller.BossBars.active);
		GameObject core = GameObject.Find("Core");
		Shoot(core, 30);
		Assert.Equal(0.7f, MainScene.Controller.BossHPMain.Value, 3);
		Shoot(core, 30);
		Shoot(core, 30);
		Shoot(core, 30);
		Assert.False(Boss.BossInProgress);
		Assert.False(core.active);
		TalkThrough();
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
		Assert.Equal("INSUFFICIENT EXPERIENCE", MainScene.Controller.eZPOP.OKTitle.Text);
		MainScene.Tap("OKButton");
		Engine.Run(5);
		Assert.Equal(0, StateManager.CurrentState);

		MainScene.Tap("Play boss1");
		MainScene.Tap("YesButton");
		RunWhile(() => EZGUILoadingScreenController.GetIsLoading());
		Assert.Equal(3, StateManager.CurrentState);
		Assert.True(StateManager.IsPreBossStage);
		Enter("Warning");
		Assert.True(EZGUIPopups.GetTalking());
		TalkThrough();
		Enter("BossGate");
		Assert.True(StateManager.IsBoss);
		Assert.Equal("boss1main", GlobalAccess.BossName);
		Fight();
		Assert.Equal(5, GUIAccess.PlayerLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("StoryLevelClearedboss1main"));
		Assert.Equal("+500", MainScene.Controller.EndScreenController.CreditsBossAmount.Text);
		Assert.Equal(credits + 500, GUIAccess.SpaceDollars);
		Assert.Equal(troids + 5, GUIAccess.PremiumCash);

		Engine.Run(300);
		MainScene.Controller.EndScreenController.PlayLevelAgain();
		RunWhile(() => EZGUILoadingScreenController.GetIsLoading());
		Assert.True(StateManager.IsBoss);
		Fight();
		Assert.Equal("Boss Already Defeated", MainScene.Controller.EndScreenController.CreditsBossText.Text);
		Assert.Equal(credits + 500, GUIAccess.SpaceDollars);
		Assert.Equal(5, GUIAccess.PlayerLevel);
	}
}
