/*
 * Boots the game and checks it rests in the main menu, with loading finished, menu music playing,
 * first-start prefs written and the welcome panel open.
 */
using UnityEngine;
using Xunit;

public class BootTest : GameTest
{
	[Fact]
	public void StartBootsIntoTheMainMenu()
	{
		Boot();
		Assert.Equal(0, StateManager.CurrentState);
		Assert.True(StateManager.InMainMenu);
		Assert.True(AsyncGameLoad.IsDone);
		Assert.Equal("menu_music", GameObject.Find("Music").GetComponent<AudioSource>().clip.name);
		Assert.True(PlayerPrefs.HasKey("FirstStart"));
		Assert.Equal(1, PlayerPrefs.GetInt("FE_Welcome"));
		Assert.True(GameObject.Find("OKPanel").active);
	}
}
