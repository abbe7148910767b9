/*
 * Drives the main menu by tapping named buttons, then checks where the menu camera ends up, what
 * the labels and radio buttons show and which settings survive Restart, which rebuilds the game's
 * statics on the same prefs file. Go taps a button and checks the camera's move with input blocked
 * on the way. Other tests call FlowEvent.CheckConditions directly, drive the yes/no popups through
 * FlowManager and force the pref state manager to refresh.
 */
using UnityEngine;
using Xunit;

public class MenuTest : GameTest
{
	static EZGUIController C { get { return MainScene.Controller; } }

	/// <summary>
	/// Within a thousandth of a unit, so a camera still easing in does not count as arrived.
	/// </summary>
	static bool At(Transform place) { return Vector3.Distance(C.mainMenuCamera.transform.position, place.position) < 0.001f; }

	// A screen opens over frames, input blocked on the way, and arrives at its place.
	static void Go(string button, Transform place)
	{
		Assert.True(MainScene.Tap(button));
		// A move that ends in under 5 frames, or takes more than 50 in all, fails here.
		Engine.Run(5);
		Assert.False(At(place));
		Assert.True(C.myManager.blockInput);
		Engine.Run(45);
		Assert.True(At(place));
		Assert.False(C.myManager.blockInput);
	}

	/// <summary>
	/// GameObject.Find only finds active objects, so these helpers need the named object shown, or
	/// they throw on the null.
	/// </summary>
	static string Text(string name) { return GameObject.Find(name).GetComponent<SpriteText>().Text; }
	static bool Radio(string name) { return GameObject.Find(name).GetComponent<UIRadioBtn>().Value; }

	[Fact]
	public void ScreensOpenAndReturnAndOptionsAndLevelNameSurviveARestart()
	{
		PlayerPrefs.SetInt("PLevel", 3); // the story map opens from level 3
		Boot();
		Assert.True(At(C.TransPlay));
		// The OK panel shown on a first start is dismissed; after the restart it stays hidden.
		MainScene.Tap("OKButton");
		Go("MenuButton", C.TransCenter);
		Go("OptionsButton", C.TransOptions);
		Go("OptionsBack", C.TransCenter);
		Go("OnlineButton", C.TransOnline);
		Assert.True(C.OnlineMenu.active);
		Go("OnlineBack", C.TransCenter);
		Assert.False(C.OnlineMenu.active);
		Go("TutorialButton", C.TransTutorial);
		Go("TutorialBack", C.TransCenter);
		Go("PlayButton", C.TransPlay);
		Assert.True(C.TextField.active);
		Go("StoryButton", C.TransStory);
		Assert.True(C.StoryMenu.active);
		Go("StoryBack", C.TransPlay);

		C.myText.Text = "neon";
		GUIAccess.SpaceDollars = 120;
		GUIAccess.PremiumCash = 7;
		// With PLevel at 3 the label reads LVL:3, and adding 1.5 experience leaves the slider at
		// half.
		GUIAccess.AddExp(1.5f);
		Engine.Run(3);
		Assert.Equal("neon", GlobalAccess.LevelName);
		Assert.Equal("120", Text("Credits"));
		Assert.Equal("7", Text("Spacebucks"));
		Assert.Equal("LVL:3", Text("Level"));
		Assert.Equal(0.5f, GameObject.Find("ExpSlider").GetComponent<UISlider>().Value);

		Go("MenuButton", C.TransCenter);
		Go("OptionsButton", C.TransOptions);
		// Each option is tapped by command, and the music has stopped before any frame runs.
		foreach (string b in new string[] { "MusicOff", "SFXOff", "Hardcore", "GfxLow" }) MainScene.Command("tap " + b);
		Assert.False(Radio("MusicOn"));
		Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);

		Restart();
		Assert.False(MainScene.GUI.transform.Find("OKPanel").gameObject.active);
		// The field shows the name upper-case while the level name stays lower-case.
		Assert.Equal("NEON", C.myText.Text);
		Assert.Equal("neon", GlobalAccess.LevelName);
		Assert.True(GUIAccess.MuteMusic && GUIAccess.MuteSFX && GUIAccess.IsLowQuality);
		Assert.Equal(LevelDifficulties.Hard, GlobalAccess.LevelDifficulty);
		Assert.True(Radio("MusicOff") && Radio("SFXOff") && Radio("Hardcore") && Radio("GfxLow"));
		Assert.False(Radio("Casual") || Radio("GfxHigh"));
		Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
		Go("StoryButton", C.TransStory);
		Assert.False(C.StoryMenu.transform.Find("StoryStars").gameObject.active);
	}

	[Fact]
	public void TheTutorialLoadsWithItsMusicAndItsWinReturnsToThePlayMenu()
	{
		Boot();
		MainScene.Tap("OKButton");
		Go("TutorialButton", C.TransTutorial);
		MainScene.Command("tap StartTutorialButton");
		// Up to 300 frames until loading is over and the player is unlocked; the tutorial then
		// runs in state 3.
		for (int i = 0; i < 300 && (EZGUILoadingScreenController.GetIsLoading() || Player.Locked); i++) Engine.Step(1f / 30f);
		Assert.Equal(3, StateManager.CurrentState);
		Assert.Equal("tutorial", GlobalAccess.BossName);
		Assert.True(C.InGameInterface.active);
		Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("music_level", GameObject.Find("Music").GetComponent<AudioSource>().clip.name);

		WinTrigger gate = GenerationTable.Root.GetComponentInChildren<WinTrigger>();
		Engine.Run(1); // the release puts the player at the start
		Player.Position = gate.transform.position; // the player steps into the gate
		// The win leads back to state 0 within 200 frames, and by then the level's root is
		// destroyed.
		for (int i = 0; i < 200 && StateManager.CurrentState != 0; i++) Engine.Step(1f / 30f);
		Assert.True(StateManager.InMainMenu);
		Assert.True(GenerationTable.Root == null);
		// Fifty more frames bring the camera back to the play screen with the level's music
		// swapped for the menu's.
		Engine.Run(50);
		Assert.True(At(C.TransPlay));
		Assert.False(C.EndScreen.active);
		Assert.Equal("menu_music", GameObject.Find("Music").GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void FlowEventsMatchPositionLevelAndExpRatioAndMayFireOnlyOnce()
	{
		FlowEvent e = new FlowEvent { mFlowPosition = FlowPosition.LevelUp, mLevel = 3, mExpRatio = 0.5f };
		// Wrong position, level 2 and ratio 0.4 are each refused, while ratio 0.5 matches a
		// required 0.5.
		Assert.False(e.CheckConditions(FlowPosition.EndScreen, 3, 1f, 4));
		Assert.False(e.CheckConditions(FlowPosition.LevelUp, 2, 1f, 4));
		Assert.False(e.CheckConditions(FlowPosition.LevelUp, 3, 0.4f, 4));
		Assert.True(e.CheckConditions(FlowPosition.LevelUp, 3, 0.5f, 4));
		// A second call with the same last argument is refused, and a new value, 5, fires again,
		// so the once-only rule holds for each value of that argument.
		Assert.False(e.CheckConditions(FlowPosition.LevelUp, 3, 0.5f, 4));
		Assert.True(e.CheckConditions(FlowPosition.LevelUp, 3, 0.5f, 5));

		FlowEvent any = new FlowEvent { mFlowPosition = FlowPosition.LevelUp, mOnce = false, mIfNotPref = "Seen" };
		// With no level or ratio set it fires for any of them and repeats since mOnce is false,
		// until the pref it checks is set.
		Assert.True(any.CheckConditions(FlowPosition.LevelUp, 7, 0f, 6));
		Assert.True(any.CheckConditions(FlowPosition.LevelUp, 1, 0f, 6));
		PlayerPrefs.SetInt("Seen", 1);
		Assert.False(any.CheckConditions(FlowPosition.LevelUp, 1, 0f, 6));
	}

	[Fact]
	public void YesNoPopupsCallTheirOwnAnswersAction()
	{
		Boot();
		MainScene.Tap("OKButton");
		Go("MenuButton", C.TransCenter);
		FlowManager.BossReady();
		// The popup pauses the game; answering No restores time and leaves the camera at the
		// center screen.
		Assert.Equal(0f, Time.timeScale);
		MainScene.Tap("NoButton");
		Engine.Run(30);
		Assert.True(At(C.TransCenter));
		Assert.Equal(1f, Time.timeScale);
		FlowManager.BossReady();
		// Yes runs its own action, which takes the camera to the play screen.
		MainScene.Tap("YesButton");
		Engine.Run(50);
		Assert.True(At(C.TransPlay));

		PlayerPrefs.SetInt("PLevel", 2);
		// Going from PLevel 2 with 2 experience brings the hardcore question; Yes sets the hard
		// difficulty and its radio button and clears the easy pref, then the queued note shows and
		// time runs again.
		GUIAccess.AddExp(2);
		GUIAccess.CommitExp();
		Assert.Equal("Go hardcore?", Text("YesNoMessage"));
		MainScene.Command("tap YesButton");
		Assert.Equal(LevelDifficulties.Hard, GlobalAccess.LevelDifficulty);
		Assert.True(Radio("Hardcore"));
		Assert.Equal(0, PlayerPrefs.GetInt("LevelDiffEasy"));
		Assert.Equal("Level up!", Text("NoteText"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ANoteAheadInTheQueueLetsTheNextEventShow()
	{
		Boot();
		MainScene.Tap("OKButton");
		((FlowManager)Object.FindObjectOfType(typeof(FlowManager))).mFlowEvents[1].mPriority = 2;	// the level-up note before level 3's question
		PlayerPrefs.SetInt("PLevel", 2);
		GUIAccess.AddExp(2);
		GUIAccess.CommitExp();
		// The note placed ahead in the queue does not block the question: the yes/no panel is open
		// at once after the commit.
		Assert.True(C.eZPOP.YesNoPanel.gameObject.active);
		Assert.Equal("Go hardcore?", Text("YesNoMessage"));
	}

	[Fact]
	public void PrefAndLevelStatesShowOrHideTheirObjects()
	{
		Boot();
		Transform play = MainScene.Menu.transform.Find("MainMenu/PlayScreen");
		GameObject story = play.Find("StoryButton").gameObject, sign = play.Find("BossSign").gameObject;
		Assert.False(story.active);
		Assert.False(sign.active);
		PlayerPrefs.SetInt("BossScreenOFF", 1);
		PlayerPrefs.SetInt("PLevel", 5);
		// The boss pref and level 5 show both objects at once, without running a frame.
		PrefStateManager.ForceUpdate();
		Assert.True(story.active);
		Assert.True(sign.active);
	}
}
