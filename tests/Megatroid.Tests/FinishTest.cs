using System.Linq;
using UnityEngine;
using Xunit;

public class FinishTest : GameTest
{
	static EZGUIEndScreenController End { get { return MainScene.Controller.EndScreenController; } }

	/// <summary>Picks up the level's visible loot, walks into the end piece's win trigger and runs until the end screen has counted; returns the credits picked up.</summary>
	static int Finish(string level)
	{
		LevelTest.Play(level);
		Collider player = MainScene.GamePlayer.collider;
		int picked = 0;
		foreach (Loot l in GenerationTable.Root.GetComponentsInChildren<Loot>())
		{
			if (!l.gameObject.activeInHierarchy) continue;
			picked += l.mLootValue;
			l.SendMessage("OnTriggerEnter", player);
		}
		WinTrigger win = GenerationTable.Root.GetComponentsInChildren<WinTrigger>(true)[0];
		MainScene.GamePlayer.transform.position = win.transform.position;
		Engine.Run(40);
		Assert.True(win.gameObject.activeInHierarchy);
		win.SendMessage("OnTriggerEnter", player);
		for (int i = 0; i < 300 && StateManager.CurrentState != 2; i++) Engine.Step(1f / 30f);
		Engine.Run(15);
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
		Assert.Equal(before + picked + picked / 2, GUIAccess.SpaceDollars);
		Assert.Equal(0.5f, Progression.ExpToLevelRatio);	// level 2 needs two stages
		Assert.Equal(1, PluginCalls.Calls.Count(c => c.Contains(":achieve")));	// FirstSteps is posted only when first recorded
	}
}
