using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TuningTest : GameTest
{
	[Fact]
	public void GameVarsRetuneTheProgression()
	{
		Playtomic_GameVars.ValuesForHost = new Dictionary<string, string> { { "Progression", "2, 4, 8," } };
		Boot();
		MainScene.Tap("OKButton"); // the welcome popup holds the game's time
		Engine.Run(150);
		Assert.Equal("2, 4, 8,", PlayerPrefs.GetString("GV_Progression"));
		Assert.Equal(new float[] { 2, 4, 8 }, ((Progression)Object.FindObjectOfType(typeof(Progression))).mStagesToLevel);
	}

	[Fact]
	public void WithoutGameVarsTheDesignersValuesStay()
	{
		Boot();
		MainScene.Tap("OKButton");
		Engine.Run(150);
		Assert.False(PlayerPrefs.HasKey("GV_Progression"));
		Assert.Equal(new float[] { 1, 2, 3, 5, 7, 9 }, ((Progression)Object.FindObjectOfType(typeof(Progression))).mStagesToLevel);
	}
}
