using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GhostTest : GameTest
{
	[Fact]
	public void ARecordedRunIsSavedListedAndReplayedByAGhost()
	{
		Boot();
		LevelTest.Play("Zeta");
		// the run: the player's position is set each frame (right and up and down), as the level's moves would carry it
		for (int i = 0; i < 60; i++) { Player.Position = new Vector3(i * 0.5f, 1.2f + (i % 10) * 0.1f, 0); Engine.Step(1f / 30f); }
		GhostRecorder.End(); // as Player.Win does first
		float clearTime = Player.mWinTimer;
		GUIAccess.SaveGhost();

		MetaGhost[] list = GUIAccess.GetGhosts();
		Assert.Single(list);
		Assert.Equal("zeta | " + GlobalAccess.LevelDifficulty + ":" + GlobalAccess.LevelLength, list[0].Stage);
		Assert.InRange(list[0].ClearTime - clearTime, 1.9f, 2.1f); // the ghost's clock also ran through the level start's two seconds, the player's did not
		// A saved ghost is one '|'-separated record: field 4 holds the point count and the points
		// follow from field 5 as "x,y".
		string[] data = GhostManager.GetGhost(0).Split('|');
		List<Vector3> points = new List<Vector3>();
		for (int i = 0; i < int.Parse(data[4]); i++) { string[] xy = data[5 + i].Split(','); points.Add(new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0)); }
		Assert.InRange(points[points.Count - 1].x, 28.5f, 29.5f); // the run's last frames

		MainScene.Controller.GoToMainMenu();
		Engine.Run(2);
		MainScene.Tap("PlayButton");
		Engine.Run(60);
		Assert.True(MainScene.Tap("Ghost0"));
		Engine.Step(1f / 30f);
		Ghost ghost = (Ghost)Object.FindObjectOfType(typeof(Ghost));
		Assert.Equal(GenerationTable.Root, ghost.transform.parent);
		Assert.Equal("zeta", GlobalAccess.LevelName);
		List<Vector3> path = new List<Vector3>();
		for (int i = 0; i < 180; i++) { Engine.Step(1f / 30f); path.Add(ghost.transform.position); } // the run and the level start before it
		// the ghost passes each recorded point (within half a frame's move), ends on the last and plays the last animation
		foreach (Vector3 p in points) Assert.Contains(path, q => Vector3.Distance(p, q) < 0.3f);
		// Compared exactly, so the ghost must stop on the last recorded point and not run on past
		// it.
		Assert.Equal(points[points.Count - 1], path[path.Count - 1]);
		// The record ends with '|', so the last field is empty and the one before it holds the
		// last "name,time" animation entry.
		Assert.True(ghost.mAnimation.IsPlaying(data[data.Length - 2].Split(',')[0]));
	}

	/// <summary>
	/// One line per ghost (index, stage header, clear time), so order and contents are checked by
	/// one assert.
	/// </summary>
	static string[] Stages() { return System.Array.ConvertAll(GUIAccess.GetGhosts(), m => m.Index + " " + m.Stage + " " + m.ClearTime); }

	[Fact]
	public void HeadersGiveStageAndTimeAndRemovalShiftsTheLaterGhostsDown()
	{
		Boot();
		Assert.False(GUIAccess.PlayGhost(-1)); // none saved yet
		// Header fields are name, difficulty, length, clear time and point count; as the expected
		// stages show, difficulty 1 reads as Hard and 0 as Easy, and length 0, 1, 2 as Short,
		// Medium, Long.
		GhostManager.AddGhost("alpha|1|0|12.5|2|3,4|5,4|1|1|1|1|1|1|1|Run,1|");
		GhostManager.AddGhost("beta|0|1|7|1|0,0|1|1|1|1|1|1|0|");
		GhostManager.AddGhost("gamma|0|2|30.25|2|0,1|8,1|1.5|1|1|1|1|1|2|Run,0.5|Jump,1|");
		Assert.Equal(new[] { "0 alpha | Hard:Short 12.5", "1 beta | Easy:Medium 7", "2 gamma | Easy:Long 30.25" }, Stages());

		// Indices past either end remove nothing.
		foreach (int outside in new[] { 3, -1 }) GUIAccess.RemoveGhost(outside);
		Assert.Equal(3, Stages().Length);
		GUIAccess.RemoveGhost(0);
		Assert.Equal(new[] { "0 beta | Easy:Medium 7", "1 gamma | Easy:Long 30.25" }, Stages());
		// The removal is stored: the shifted order survives a restart.
		Restart();
		Assert.Equal(new[] { "0 beta | Easy:Medium 7", "1 gamma | Easy:Long 30.25" }, Stages());
		Assert.StartsWith("gamma|", GhostManager.GetGhost(1));

		// Only 0 to count-1 and -1 play; with two ghosts left, 2 and -2 are refused.
		Assert.False(GUIAccess.PlayGhost(2));
		Assert.False(GUIAccess.PlayGhost(-2));
		Assert.True(GUIAccess.PlayGhost(-1)); // the last one: its header sets the level, its speeds the ghost's clips
		Ghost ghost = (Ghost)Object.FindObjectOfType(typeof(Ghost));
		Assert.Equal("gamma", GlobalAccess.LevelName);
		Assert.Equal(LevelDifficulties.Easy, GlobalAccess.LevelDifficulty);
		Assert.Equal(LevelLengths.Long, GlobalAccess.LevelLength);
		Assert.Equal(1.5f, ghost.mAnimation["Run"].speed);
		// 12 frames at 1/30 s is 0.4 s, still inside the first clip's 0.5 s.
		Engine.Run(12);
		Assert.False(ghost.mAnimation.IsPlaying("Jump"));
		Engine.Run(6); // past the first clip's half second
		Assert.True(ghost.mAnimation.IsPlaying("Jump"));
	}
}
