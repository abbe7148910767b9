/*
 * Plays level Zeta through simulated keys and checks movement, jumping, the camera, death in
 * damage zones, respawn at a checkpoint, dash energy, the force field and shield, lives and game
 * over, and refills paid in spacebucks.
 */
using UnityEngine;
using Xunit;

public class PlayTest : GameTest
{
	static void StartLevel()
	{
		Boot();
		MainScene.Tap("OKButton"); // the welcome note
		LevelTest.Play("Zeta");
		Engine.Run(10); // lands on the start's floor
	}

	static void Hold(KeyCode key, int frames)
	{
		Input.SetKeyForHost(key, true);
		Engine.Run(frames);
		Input.SetKeyForHost(key, false);
		// One frame after the release, so the key-up registers.
		Engine.Run(1);
	}

	/// <summary>Walks into the next damage zone until the player dies in it.</summary>
	static void Burn()
	{
		DamageZone zone = null;
		// Picks the nearest zone to the right of the player.
		foreach (DamageZone z in GenerationTable.Root.GetComponentsInChildren<DamageZone>(true))
			if (z.transform.position.x > Player.Position.x && (zone == null || z.transform.position.x < zone.transform.position.x)) zone = z;
		// Walks one frame at a time, for at most 600 frames, until death or 2 units past the zone.
		for (int i = 0; i < 600 && !Player.Dead && Player.Position.x < zone.transform.position.x + 2f; i++) Hold(KeyCode.D, 1);
		Assert.True(zone.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheOnScreenButtonsAreNoFloorForAPlayerWhoRunsOffTheStart()
	{
		StartLevel();
		Hold(KeyCode.A, 20);
		Engine.Run(30);
		// Running left off the start, the player falls more than 1 unit below the right button's
		// collider instead of landing on it.
		Assert.True(Player.Position.y < MainScene.Controller.RightButtonCollider.transform.position.y - 1f, "at " + Player.Position);
	}

	[Fact]
	public void KeysMoveAndJumpDamageKillsAndTheCheckpointRespawns()
	{
		StartLevel();
		Vector3 start = Player.Position;
		Hold(KeyCode.D, 20);
		Assert.True(Player.Position.x > start.x + 1f);
		float x = Player.Position.x;
		Hold(KeyCode.LeftArrow, 10);
		Assert.True(Player.Position.x < x - 0.5f);
		float y = Player.Position.y;
		Hold(KeyCode.None, 1); // stands still, then jumps off the floor
		Hold(KeyCode.Space, 5);
		Assert.True(Player.Position.y > y + 0.5f);

		Checkpoint cp = GenerationTable.Root.GetComponentsInChildren<Checkpoint>(true)[0];
		for (int i = 0; i < 600 && Player.Position.x < cp.transform.position.x; i++) Hold(KeyCode.D, 1);
		Assert.True(cp.gameObject.activeInHierarchy);
		Engine.Run(10); // the camera catches up with the running player
		Assert.InRange(GameObject.Find("GameCamera").transform.position.x - Player.Position.x, 0f, 4f); // the camera follows
		int lives = LivesController.LivesLeft();
		Burn();
		Assert.True(Player.Dead);
		// HPRatio 0 shows that the player died of damage.
		Assert.Equal(0f, Player.HPRatio);
		Assert.Equal(lives - 1, LivesController.LivesLeft());
		Assert.False(MainScene.GamePlayer.gameObject.active);

		Engine.Run(60); // the death's slow motion, then any key jumps back on board
		Hold(KeyCode.Space, 1);
		Assert.False(Player.Dead);
		Assert.Equal(1f, Player.HPRatio);
		// The checkpoint becomes the new start, 1.5 units above it.
		Assert.Equal(cp.transform.position + Vector3.up * 1.5f, Player.StartPosition);
		Assert.True(Vector3.Distance(Player.StartPosition, Player.Position) < 0.5f); // placed there, then the held key's jump
	}

	[Fact]
	public void ADashSpendsEnergyOnlyWhenThereIsEnoughAndItRefills()
	{
		StartLevel();
		Assert.Equal(1f, Player.EnergyRatio);
		float[] energy = new float[3];
		for (int i = 0; i < 3; i++)
		{
			// Two one-frame presses in quick succession make a dash; each iteration records the
			// energy after one.
			Hold(KeyCode.D, 1);
			Hold(KeyCode.D, 1);
			energy[i] = Player.EnergyRatio;
			Engine.Run(3);
		}
		Assert.True(energy[0] < 1f && energy[1] < energy[0]);
		// After two dashes, the energy left is below the cost the third would need.
		Assert.True(energy[1] < 0.5f / MainScene.GamePlayer.mArmorEnergy + 0.05f);
		Assert.True(energy[2] < energy[1] + 0.05f); // not enough left for a third dash: nothing spent, barely refilled
		float low = Player.EnergyRatio;
		Engine.Run(60);
		Assert.True(Player.EnergyRatio > low + 0.1f);
	}

	[Fact]
	public void TheForceFieldThenTheShieldBlockDamage()
	{
		StartLevel();
		float maxHP = Player.mMaxHP, energy = MainScene.GamePlayer.mArmorEnergy;
		Player.Damage(10f, Player.Position, "test");
		Assert.Equal(1f, Player.HPRatio); // the force field is up until the player acts
		Hold(KeyCode.D, 2);
		Player.Damage(10f, Player.Position, "test");
		// The shield absorbs as much damage as there is armor energy: with 4 energy, 10 damage
		// costs 6 HP.
		Assert.Equal(maxHP - (10f - energy), Player.HPRatio * maxHP, 3);
		Assert.Equal(0f, Player.EnergyRatio);
		Player.Damage(10f, Player.Position, "test");
		// With no energy left, the whole 10 is taken, so the loss totals 20 minus the energy.
		Assert.Equal(maxHP - (20f - energy), Player.HPRatio * maxHP, 3);
	}

	static void DieAndTryToRespawn()
	{
		// ScrollLock kills the player at once.
		Hold(KeyCode.ScrollLock, 1);
		Assert.True(Player.Dead);
		Engine.Run(60);
		Hold(KeyCode.Space, 1);
	}

	[Fact]
	public void EveryDeathCostsALifeAndNoLivesLeftIsGameOver()
	{
		StartLevel();
		GameObject gameOver = MainScene.Controller.eZPOP.GOPanel.gameObject;
		// From five lives, each of five deaths still respawns, with 4 down to 0 lives left.
		for (int lives = 4; lives >= 0; lives--)
		{
			DieAndTryToRespawn();
			Assert.Equal(lives, LivesController.LivesLeft());
			Assert.False(Player.Dead);
			Assert.False(gameOver.active);
		}
		// The sixth death, with no lives left, is game over.
		DieAndTryToRespawn();
		Assert.True(LivesController.GameOver());
		Assert.True(Player.Dead);
		Assert.True(gameOver.active);
		Assert.Equal("OUT", GameObject.Find("LivesText").GetComponent<SpriteText>().Text);
	}

	[Fact]
	public void ARefillNeedsTwoSpacebucks()
	{
		StartLevel();
		for (int i = 0; i < 6; i++) DieAndTryToRespawn();
		Assert.True(MainScene.Tap("RefillButton"));
		Engine.Run(2);
		Assert.True(LivesController.GameOver());
		Assert.Equal("INSUFFICIENT SPACEBUCKS", MainScene.Controller.eZPOP.YesNoTitle.Text);
		Assert.True(MainScene.Tap("NoButton"));
		Engine.Run(2);
		Assert.True(MainScene.Controller.eZPOP.GOPanel.gameObject.active);

		// 3 spacebucks cover the refill's 2, leaving 1, and the lives are back at 5.
		GUIAccess.PremiumCash = 3;
		Assert.True(MainScene.Tap("RefillButton"));
		Engine.Run(2);
		Assert.Equal(1, GUIAccess.PremiumCash);
		Assert.Equal(5, LivesController.LivesLeft());
		Assert.False(Player.Dead);
	}

	[Fact]
	public void ARefillPurchaseStaysOpenWhileTheStoreHasTheFocusAndIsCancelledOnComingBack()
	{
		StartLevel();
		for (int i = 0; i < 6; i++) DieAndTryToRespawn();
		Prime31.IABAndroidManager.billingSupportedEvent(true);
		MainScene.Controller.eZPOP.GOPanel.GetComponentInChildren<RefillController>().BuyMore(); // as the popup's YES does
		Assert.True(MegatroidIAPHandler.CurrentlyBuying);
		// The purchase stays open while the app is paused.
		MainScene.Command("pause"); // the store's dialog takes the focus
		Engine.Run(2);
		Assert.True(MegatroidIAPHandler.CurrentlyBuying);
		// Resuming without a purchase result cancels it, and nothing is paid.
		MainScene.Command("resume"); // back with nothing bought
		Assert.False(MegatroidIAPHandler.CurrentlyBuying);
		Assert.Equal(0, GUIAccess.PremiumCash);
	}
}
