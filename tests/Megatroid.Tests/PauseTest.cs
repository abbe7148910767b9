/*
 * Plays level Zeta and checks that the pause button, an app pause and the back key stop the game,
 * that resuming lets it run again, and that leaving the level returns to the main menu.
 */
using UnityEngine;
using Xunit;

public class PauseTest : GameTest
{
	static void HoldRight(int frames)
	{
		Input.SetKeyForHost(KeyCode.D, true);
		Engine.Run(frames);
		Input.SetKeyForHost(KeyCode.D, false);
		// One more frame after the release, so the key-up is seen before the next check.
		Engine.Run(1);
	}

	[Fact]
	public void PauseStopsTheLevelResumeGoesOnAndExitLeavesIt()
	{
		Boot();
		MainScene.Tap("OKButton");
		LevelTest.Play("Zeta");
		Engine.Run(2);
		HoldRight(3);
		GameObject pauseMenu = MainScene.Controller.PauseMenu, ingame = MainScene.Controller.IngameMenu;
		Assert.True(ingame.active);

		Assert.True(MainScene.Tap("PauseButton"));
		Engine.Run(1);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pauseMenu.active);
		Assert.False(ingame.active);
		float x = Player.Position.x;
		// While the time scale is 0, holding right moves the player nowhere.
		HoldRight(10);
		Assert.Equal(x, Player.Position.x);

		Assert.True(MainScene.Tap("ResumeButton"));
		// Resuming takes some frames before the time scale is back at 1.
		Engine.Run(15);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pauseMenu.active);
		Assert.True(ingame.active);
		HoldRight(10);
		Assert.True(Player.Position.x > x);

		Engine.Broadcast("OnApplicationPause", true);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pauseMenu.active);

		Transform stage = GenerationTable.Root;
		Assert.True(MainScene.Tap("ExitLevelButton"));
		Engine.Run(15);
		Assert.True(StateManager.InMainMenu);
		// A destroyed Unity object compares equal to null through Unity's == operator, which shows
		// that the level was torn down.
		Assert.True(stage == null);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pauseMenu.active);
	}

	static void Back()
	{
		Input.SetKeyForHost(KeyCode.Escape, true);
		Engine.Run(1);
		Input.SetKeyForHost(KeyCode.Escape, false);
		Engine.Run(1);
	}

	[Fact]
	public void TheBackKeyPausesAndInThePauseLeavesTheLevel()
	{
		Boot();
		MainScene.Tap("OKButton");
		LevelTest.Play("Zeta");
		Engine.Run(2);
		Back();
		Assert.True(PauseController.GetPause());
		Assert.Equal(0f, Time.timeScale);
		Engine.Run(5);
		Assert.True(PauseController.GetPause());
		// A second back press while paused leaves the level.
		Back();
		Engine.Run(15);
		Assert.True(StateManager.InMainMenu);
		Assert.Equal(1f, Time.timeScale);
	}
}
