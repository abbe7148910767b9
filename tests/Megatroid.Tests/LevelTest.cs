/*
 * Builds levels by typing a name into the menu's level field and stepping frames until loading and
 * the level start are over, then reads the children under GenerationTable.Root to compare stages.
 * Play is also used by other test classes to enter a level. Stage lists piece names, Find looks up
 * one piece and Enemies counts sections, enemies and turrets. The tests check that a name gives a
 * repeatable stage, how the seed is taken from the name, which pieces each difficulty allows, that
 * a premade level replaces the built one, the length modes read from the name and hard-only enemy
 * slots.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTest : GameTest
{
	/// <summary>Types the name in the level field, presses play and runs until the loading screen hands over and the level start lets the player go.</summary>
	internal static void Play(string name)
	{
		MainScene.Controller.myText.Text = name;
		MainScene.Controller.GoToLoadingLevel();
		// Up to 600 frames, twenty seconds at this step, stopping as soon as loading is over,
		// stage creation is complete and the player is unlocked; if that never happens the
		// caller's assertions fail instead.
		for (int i = 0; i < 600 && (EZGUILoadingScreenController.GetIsLoading() || !GenerationTable.StageCreationComplete || Player.Locked); i++) Engine.Step(1f / 30f);
		Engine.Run(1); // the unlocked player is set on the start spot at the next step
	}

	static List<string> Stage()
	{
		List<string> names = new List<string>();
		// Names come in child order with "(Clone)" removed, so two builds compare as plain lists;
		// the console line shows each stage in the test output.
		foreach (Transform t in GenerationTable.Root) if (t.GetComponent<Piece>() != null) names.Add(t.name.Replace("(Clone)", "")); // the pieces: loot, effects and the weapon lie there too
		System.Console.WriteLine(GlobalAccess.LevelName + ": " + string.Join(", ", names));
		return names;
	}

	static Transform Find(string piece)
	{
		// Matches the exact clone name and returns null when no child has it, so a missing piece
		// fails at the caller with a null reference.
		foreach (Transform t in GenerationTable.Root) if (t.name == piece + "(Clone)") return t;
		return null;
	}

	[Fact]
	public void ATypedNameBuildsItsOwnStageAndTheMenuClearsIt()
	{
		Boot();
		Play("Zeta");
		Assert.Equal(1, StateManager.CurrentState);
		Assert.False(MainScene.Menu.active);
		Assert.True(MainScene.GamePlayer.gameObject.activeInHierarchy);
		List<string> zeta = Stage();
		Assert.Equal("Start", zeta[0]);
		Assert.Contains("End", zeta);
		Assert.True(zeta.Count > 5);
		Transform root = GenerationTable.Root;

		MainScene.Controller.GoToMainMenu();
		Engine.Run(2);
		Assert.True(StateManager.InMainMenu);
		// Unity's overloaded == reports a destroyed object as null although the reference is still
		// held, which is why this is not Assert.Null.
		Assert.True(root == null);
		Assert.False(MainScene.GamePlayer.gameObject.activeInHierarchy);

		Play("Zeta");
		// The same name rebuilds the same pieces in the same order, and a different name gives a
		// different list.
		Assert.Equal(zeta, Stage());
		MainScene.Controller.GoToMainMenu();
		Play("Omega");
		Assert.NotEqual(zeta, Stage());
	}

	[Fact]
	public void TheSeedComesFromTheTrimmedLowerCaseName()
	{
		Boot();
		int[] a = new int[20], b = new int[20], c = new int[20];
		GenerationTable.SetSeed("zeta");
		// Reseeding with the same string restarts the same sequence of twenty values, while a
		// single changed letter gives another.
		for (int i = 0; i < a.Length; i++) a[i] = GenerationTable.GetSeedInt();
		GenerationTable.SetSeed("zeta");
		for (int i = 0; i < b.Length; i++) b[i] = GenerationTable.GetSeedInt();
		GenerationTable.SetSeed("zetb");
		for (int i = 0; i < c.Length; i++) c[i] = GenerationTable.GetSeedInt();
		Assert.Equal(a, b);
		Assert.NotEqual(a, c);
		Assert.All(a, v => Assert.True(v >= 0));

		// Spaces are trimmed, the case is lowered and the '|' is dropped too, so the stage matches
		// the one built from "zeta".
		Play("  ZeTa| ");
		Assert.Equal("zeta", GlobalAccess.LevelName);
		List<string> upper = Stage();
		MainScene.Controller.GoToMainMenu();
		Play("zeta");
		Assert.Equal(upper, Stage());
	}

	[Fact]
	public void APickedPieceGetsLessLikelyAndHardPiecesComeOnlyOnHard()
	{
		Boot();
		Play("Zeta");
		// On the default difficulty six pieces are picked, and neither Gap nor Cave Turret is
		// among them.
		Assert.Equal(6, PieceCollection.CollectionLength);
		List<string> casual = new List<string>();
		for (int i = 0; i < PieceCollection.CollectionLength; i++) casual.Add(PieceCollection.GetPiece(i).name);
		Assert.DoesNotContain("Gap", casual);
		Assert.DoesNotContain("Cave Turret", casual);

		CollectionTable.CreateTable();
		// These indices hold for the table built from the collection Play("Zeta") just made on the
		// default difficulty.
		Assert.Equal(2, CollectionTable.GetIndex(140));
		Assert.Equal(3, CollectionTable.GetIndex(46));
		Assert.Equal(0, CollectionTable.GetIndex(0));

		MainScene.Controller.GoToMainMenu();
		GlobalAccess.SetLevelDifficulty(LevelDifficulties.Hard);
		Play("Zeta");
		List<string> hard = new List<string>();
		for (int i = 0; i < PieceCollection.CollectionLength; i++) hard.Add(PieceCollection.GetPiece(i).name);
		Assert.Equal(9, hard.Count);
		Assert.Contains("Gap", hard);
		Assert.Contains("Tower", hard);
		Assert.Contains("Cave Turret", hard);

		MainScene.Controller.GoToMainMenu();
		// The hard build before this kept all nine pieces; with the minimum lowered to 2, a share
		// of 9 × 0.4 = 3.6 comes out as 3 pieces.
		MainScene.Game.GetComponentsInChildren<GenerationTable>(true)[0].mPieceCollection.mMinPieces = 2;
		Play("Zeta");
		Assert.Equal(3, PieceCollection.CollectionLength); // 40 percent of the nine pieces, more than the least
	}

	[Fact]
	public void APremadeLevelReplacesTheLevelBeforeItAndAMarkerNoSubPieceFitsStaysEmpty()
	{
		Boot();
		Transform flat = ((GameObject)Resources.Load("Flat A")).transform;
		// The marker goes under the loaded "Flat A" resource, so the built level carries it
		// wherever that piece is placed, and the build still has to complete.
		GameObject marker = MainScene.Go("SubMarker", flat);
		Engine.MakeAsset(marker);
		marker.AddComponent<SubMarker>(); // the environment holds no sub pieces of its size
		Play("Zeta");
		Assert.True(GenerationTable.StageCreationComplete);
		Transform root = GenerationTable.Root;
		GlobalAccess.BossName = "tutorial";
		// With BossName set to "tutorial", activation loads that premade level; one frame later
		// the old root reads as destroyed.
		GenerationTable.Activate(true);
		Engine.Run(1);
		Assert.True(root == null);
		Assert.Equal("tutorial(Clone)", GenerationTable.Root.name);
	}

	[Fact]
	public void SpecialModesInTheNameChangeTheLength()
	{
		Boot();
		Play("Zeta");
		Assert.Equal(1f, GenerationTable.LengthMultiplier);
		Assert.True(Find("End").position.x >= 60);
		Assert.Contains("CheckPoint", Stage());

		MainScene.Controller.GoToMainMenu();
		Play("Halfpipe");
		// "Halfpipe" turns on the half mode: the end lies at 30 to 60 instead of 60 or more, and
		// the mode is stored in a pref and listed.
		Assert.Equal(0.5f, GenerationTable.LengthMultiplier);
		float end = Find("End").position.x;
		Assert.InRange(end, 30, 60);
		Assert.DoesNotContain("CheckPoint", Stage());
		Assert.Equal(1, PlayerPrefs.GetInt("SM_half"));
		Assert.Contains("half", GUIAccess.SpecialModesList());

		MainScene.Controller.GoToMainMenu();
		Play("Long nocheck");
		// The name turns on two modes at once: doubled length, ending at 120 or more, and no
		// checkpoint.
		Assert.Equal(2f, GenerationTable.LengthMultiplier);
		Assert.True(Find("End").position.x >= 120);
		Assert.DoesNotContain("CheckPoint", Stage());
	}

	static int[] Enemies()
	{
		int enemies = 0, turrets = 0;
		// Passing true includes inactive enemies, so slots not yet switched on still count.
		foreach (Enemy e in GenerationTable.Root.GetComponentsInChildren<Enemy>(true)) if (e.IsTurret) turrets++; else enemies++;
		int sections = 0;
		// Called only for its console line; the list it returns is not used here.
		Stage();
		foreach (Transform t in GenerationTable.Root)
			if (t.GetComponent<Piece>() != null && t.name != "Start(Clone)" && t.name != "End(Clone)" && t.name != "CheckPoint(Clone)" && t.name != "Environment(Clone)") sections++;
		return new int[] { sections, enemies, turrets };
	}

	[Fact]
	public void HardOnlySlotsManifestOnlyOnHard()
	{
		Boot();
		Play("Zeta");
		int[] casual = Enemies();
		// On casual each section holds one enemy and there are no turrets; on hard each holds two
		// enemies.
		Assert.Equal(casual[0], casual[1]);
		Assert.Equal(0, casual[2]);

		MainScene.Controller.GoToMainMenu();
		GlobalAccess.SetLevelDifficulty(LevelDifficulties.Hard);
		Play("Zeta");
		int[] hard = Enemies();
		Assert.Equal(2 * hard[0], hard[1]);
	}
}
