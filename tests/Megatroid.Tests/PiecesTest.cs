using UnityEngine;
using Xunit;

public class PiecesTest : GameTest
{
	/// <summary>Holds D, jumping where a step blocks the way, until the player passes x.</summary>
	static void WalkTo(float x)
	{
		Input.SetKeyForHost(KeyCode.D, true);
		int stuck = 0;
		// At most 900 steps of 1/30 s (30 s of game time), so a blocked walk fails the assert
		// below instead of looping. The win screen also ends the walk.
		for (int i = 0; i < 900 && Player.Position.x < x && !Player.Local.mWinGUI; i++)
		{
			float from = Player.Position.x;
			Engine.Step(1f / 30f);
			// Counts steps in a row with less than 0.01 of progress; any progress resets it to 0.
			stuck = Player.Position.x < from + 0.01f ? stuck + 1 : 0;
			// Space is down only on every fourth stuck step (3, 7, 11 and so on), so each jump is
			// a new press.
			Input.SetKeyForHost(KeyCode.Space, stuck % 4 == 3);
		}
		Input.SetKeyForHost(KeyCode.D, false);
		Input.SetKeyForHost(KeyCode.Space, false);
		Engine.Run(1);
		Assert.True(Player.Position.x >= x || Player.Local.mWinGUI);
	}

	static T In<T>(string piece) where T : Component
	{
		// Returns the first T, inactive ones included, of the first spawned piece with that name.
		// It gives null when no such piece is spawned and throws when the piece has no T.
		foreach (Transform t in GenerationTable.Root) if (t.name == piece + "(Clone)") return t.GetComponentsInChildren<T>(true)[0];
		return null;
	}

	[Fact]
	public void LevelEffectsDimLightTintAndFlashAsThePlayerWalksThrough()
	{
		Boot();
		MainScene.Tap("OKButton");
		LevelTest.Play("Beta");
		Light sun = GameObject.Find("Sun").light;
		Assert.Equal(0.8f, sun.intensity, 3);
		Material sky = Camera.main.transform.Find("Sky").renderer.material;
		Assert.Equal(new Color(0.3f, 0.4f, 0.6f, 1f), sky.GetColor("_Color"));

		DarkZone dz = In<DarkZone>("Drop");
		Light lamp = dz.transform.parent.Find("DarkLamp").light;
		WalkTo(dz.transform.position.x - 5f);
		Engine.Run(10); // comes to rest
		Assert.Equal(2f, lamp.intensity, 3);
		Player.Position = dz.transform.position + Vector3.left * 3f; // between its heart (1) and its edge (4): (9 - 1) / (16 - 1) of the light
		Engine.Run(2); // enters, then stays
		// 2 × 8/15 ≈ 1.067, checked to two decimals.
		Assert.Equal(2f * 8f / 15f, lamp.intensity, 2);
		WalkTo(dz.transform.position.x);
		Assert.Equal(0.4f, lamp.intensity, 3);
		Checkpoint cp = In<Checkpoint>("CheckPoint");
		Transform holo = cp.mHologram.mModel;
		Assert.False(holo.renderer.enabled);
		WalkTo(dz.transform.position.x + 5f); // out of its reach, by the checkpoint
		Assert.Equal(2f, lamp.intensity, 3);
		WalkTo(cp.transform.position.x);
		Assert.True(holo.renderer.enabled);
		Assert.NotEqual(Quaternion.identity, holo.localRotation);
		Assert.NotEqual(Vector2.zero, sky.mainTextureOffset);

		float exit = GlobalAccess.WinX;
		AudioSource hum = In<XDistVolume>("End").audio;
		WalkTo(In<BaconAnimation>("Cave B").collider.bounds.min.x - 2f);
		// Space is held for WalkTo's first step only; from then on WalkTo sets it itself.
		Input.SetKeyForHost(KeyCode.Space, true); // a jump at the first step, over the goo's pit
		WalkTo(exit - 6f);
		Assert.InRange(sun.intensity, 0.2f, 0.6f); // the exit's glow outshines the sun
		Light gun = GameObject.Find("GunLight").light;
		Assert.False(gun.enabled);
		WalkTo(exit + 1f);
		Assert.True(Player.Local.mWinGUI);
		Assert.Equal(0f, sun.intensity);
		Assert.True(gun.enabled); // the portal's flash
		Assert.Equal(Color.cyan, gun.color);
		Assert.InRange(gun.intensity, 0.1f, 6f);
		Engine.Run(1);
		Assert.False(hum.isPlaying); // the portal stopped the exit's hum
		Engine.Run(1);
		Assert.False(hum.isPlaying);
		// Thirty frames after the win, the flash is over.
		Engine.Run(28);
		Assert.False(gun.enabled);
	}

	[Fact]
	public void ActivatedPiecesGrowAndShrinkBackAndMoveWithTheirSize()
	{
		Boot();
		MainScene.Tap("OKButton"); // the welcome popup holds the game's time
		ActivatedGrowth grow = MainScene.Add<ActivatedGrowth>("Growth");
		grow.mChainTriggered = new ActivatedPiece[0];
		grow.mTargetScale = Vector3.one * 2f;
		// Ten seconds is far longer than the 35 frames run below, so the shrink comes from
		// Deactivate and not from the reset time.
		grow.mResetTime = 10f;
		ActivatedSize size = MainScene.Add<ActivatedSize>("Size");
		size.mChainTriggered = new ActivatedPiece[0];
		size.mTargetScale = Vector3.one * 2f;
		size.mPositionOffset = Vector3.up;
		Engine.Run(1);
		grow.Activate();
		size.Activate();
		Engine.Run(35);
		Assert.Equal(Vector3.one * 2f, grow.transform.localScale);
		// The size piece also moves by its offset, Vector3.up.
		Assert.Equal(Vector3.up, size.transform.localPosition);
		grow.Deactivate(); // shrinks back at once
		Engine.Run(35);
		Assert.Equal(Vector3.one, grow.transform.localScale);
	}

	[Fact]
	public void BoostersLiftElevatorCarriesLifeareaEndsAndLethalGooKills()
	{
		Boot();
		MainScene.Tap("OKButton");
		LevelTest.Play("Beta");
		Booster booster = In<Booster>("Flat A");
		WalkTo(booster.transform.position.x - 2f);
		float y = Player.Position.y;
		WalkTo(booster.transform.position.x); // onto the pad
		Engine.Run(10);
		Assert.True(Player.Position.y > y + 2f);
		Lifearea crate = In<Lifearea>("Flat A");
		crate.transform.position = booster.transform.position; // pushed onto the pad, thrown up out of its area in that step, it is gone
		Engine.Run(1);
		// Unity's == null is true for a destroyed object.
		Assert.True(crate == null);

		BoosterConstant draft = In<BoosterConstant>("Flat B");
		WalkTo(draft.transform.position.x);
		Assert.True(MainScene.GamePlayer.rigidbody.velocity.y > 0f); // the updraft lifts
		Elevator lift = In<Elevator>("Flat B");
		Vector3 bottom = lift.transform.position;
		WalkTo(bottom.x);
		Engine.Run(30); // lands from the updraft
		Player.Position = bottom + Vector3.up; // steps onto it
		Engine.Run(150);
		// Six units up after 150 frames, and it stays at the top while the player rides.
		Assert.Equal(bottom + Vector3.up * 6f, lift.transform.position);
		Assert.True(Player.Position.y > bottom.y + 5f);
		WalkTo(bottom.x + 2f); // steps off: left alone, it comes back down
		Engine.Run(60);
		Assert.Equal(bottom, lift.transform.position);

		Collider goo = In<BaconAnimation>("Cave B").collider;
		WalkTo(goo.transform.position.x - 2f);
		int lives = LivesController.LivesLeft();
		WalkTo(goo.transform.position.x); // down into its pit
		// Up to 30 fixed steps for the goo to kill.
		for (int i = 0; i < 30 && !Player.Dead; i++) Engine.Step(Time.fixedDeltaTime);
		Assert.True(Player.Dead);
		Assert.Equal(lives - 1, LivesController.LivesLeft());
		Rigidbody[] bones = MainScene.GamePlayer.mRagdoll.mRSH.mBodies;
		Assert.False(bones[1].isKinematic); // the ragdoll takes over, its bones flung but kept at their length
		Engine.Run(20);
		Assert.NotEqual(Vector3.zero, bones[1].velocity);
		float step = (bones[1].velocity - bones[0].velocity).magnitude * Time.fixedDeltaTime; // moved on after the fixed step's pull
		Assert.InRange(Vector3.Distance(bones[0].position, bones[1].position), 0.1f, 0.801f + step);
	}

	[Fact]
	public void FarPiecesDropTheirTexturesAndLowQualityHidesDecorButNotBoosters()
	{
		Boot();
		MainScene.Tap("OKButton");
		// Set before the level is built, so its pieces start at low quality.
		GlobalAccess.LowQuality = true;
		LevelTest.Play("Beta");
		TextureUnloader wall = In<TextureUnloader>("Climb");
		Assert.NotNull(wall.mMaterial.mainTexture);
		Assert.False(In<MyParticles>("Climb").gameObject.active);
		WalkTo(In<Piece>("Climb").transform.position.x + 8f + 16f); // out of the area of interest, by the booster
		Engine.Run(31);
		GameObject glow = In<Booster>("Flat A").transform.Find("BoostGlow").gameObject;
		Assert.True(glow.active);
		// The booster's glow carries no quality disabler, so it stays on at low quality.
		Assert.Null(glow.GetComponent<QualityDisabler>());
		Assert.False(wall.gameObject.active);
		Assert.Null(wall.mMaterial.mainTexture);
		// Back in the area, the wall and its texture return.
		Player.Position = wall.transform.position;
		Engine.Run(31);
		Assert.True(wall.gameObject.active);
		Assert.NotNull(wall.mMaterial.mainTexture);
	}
}
