/*
 * Checks weapons, projectiles, enemies, loot and the helper drone inside a booted game, mostly in
 * the Zeta level. Arm clones the wardrobe's weapon into the player's hand with chosen settings.
 * The tests then either fire the weapon and let its shots fly through engine steps, or send
 * OnTriggerEnter and OnTriggerStay straight to a shot. Sending the messages directly pins each hit
 * to one target and makes the damage numbers exact. Drones supplies the level's non-turret enemies
 * as targets.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CombatTest : GameTest
{
	static BProjectile Flying()
	{
		List<BProjectile> all = Flights();
		return all.Count > 0 ? all[0] : null;
	}

	static List<BProjectile> Flights()
	{
		List<BProjectile> all = new List<BProjectile>();
		// Only active objects count, so a shot that has hit or expired drops out once its object
		// is switched off.
		foreach (BProjectile p in Object.FindObjectsOfType(typeof(BProjectile))) if (p.gameObject.active) all.Add(p);
		return all;
	}

	// A copy of the starting weapon with other settings, in the player's hand.
	static Weapon Arm(ProjectileHitType hit, ProjectileDispersal dispersal, float damage, System.Action<Weapon> more = null)
	{
		Weapon w = Object.Instantiate(MainScene.Wardrobe.mWeapon) as Weapon;
		// The caller's tweaks run before the fixed settings below, so they cannot change hit type,
		// dispersal, damage, shot count, radius or nozzle. They also run before Initiate, which
		// lets mType and mUseColor shape the shots it builds.
		if (more != null) more(w);
		w.mHitType = hit;
		w.mDispersal = dispersal;
		w.mDamage = damage;
		w.mSpreadShots = 4;
		w.mExplosionRadius = 3;
		w.mNuzzle = MainScene.GamePlayer.mNuzzle;
		// The player's collider goes in as the shooter; a shot later sent that collider stays in
		// flight.
		w.Initiate(null, MainScene.GamePlayer.collider);
		return w;
	}

	static List<Enemy> Drones(bool sleeping = false)
	{
		List<Enemy> all = new List<Enemy>();
		foreach (Enemy e in GenerationTable.Root.GetComponentsInChildren<Enemy>(sleeping)) if (!e.IsTurret) all.Add(e);
		return all;
	}

	/// <summary>Puts the shot into the target's box for a step.</summary>
	static void Into(Component shot, Component target)
	{
		// Moves the shot onto the target's centre and runs one step so the trigger check finds the
		// overlap.
		shot.transform.position = target.transform.position;
		Engine.Run(1);
	}

	static void Shoot()
	{
		Input.SetKeyForHost(KeyCode.J, true);
		Engine.Run(5);
		Input.SetKeyForHost(KeyCode.J, false);
	}

	[Fact]
	public void ShotsFlyHitsKillAndTurretsFireBack()
	{
		Boot();
		// Hard difficulty gives a drone with 3 HP, which one shot takes to 2.
		GlobalAccess.SetLevelDifficulty(LevelDifficulties.Hard);
		LevelTest.Play("Zeta");
		Engine.Run(10);
		Assert.Null(Flying());
		Shoot();
		BProjectile shot = Flying();
		Assert.NotNull(shot);
		float x = shot.transform.position.x;
		Engine.Run(3);
		Assert.True(shot.transform.position.x > x);

		Enemy drone = null;
		foreach (Enemy e in GenerationTable.Root.GetComponentsInChildren<Enemy>()) if (!e.IsTurret) { drone = e; break; }
		Assert.NotNull(drone.mLoot);
		Assert.False(drone.mLoot.gameObject.active);
		Into(shot, drone);
		Assert.False(shot.gameObject.active);
		Assert.Equal(3, drone.mHP);
		Assert.Equal(2, drone.mCurHP);
		for (int i = 0; i < 2; i++)
		{
			Assert.True(drone.gameObject.active);
			Engine.Run(30);
			Shoot();
			Into(Flying(), drone);
		}
		Assert.True(drone.mCurHP <= 0);
		Assert.False(drone.gameObject.active);
		// The death effect sits at the drone's position moved by Vector3.back, one unit along −z.
		Assert.Contains(Object.FindObjectsOfType(typeof(EnemyDeathEffect)), f => ((EnemyDeathEffect)f).transform.position == drone.transform.position + Vector3.back);
		Loot loot = drone.mLoot;
		Assert.True(loot.gameObject.active);
		Assert.Equal(drone.transform.position, loot.transform.position);
		// Running the player into the dropped loot collects it, and the level's win report counts
		// its value.
		Into(MainScene.GamePlayer, loot);
		Assert.False(loot.gameObject.active);
		Assert.Equal(loot.mLootValue, LootList.ReportWin().Collected);

		Turret turret = null;
		foreach (Enemy e in GenerationTable.Root.GetComponentsInChildren<Enemy>(true)) if (e.IsTurret) { turret = e as Turret; break; }
		Assert.Null(TurretShot());
		// A spot 4 left of and 5 below the turret, reset every step so the player cannot drift off
		// before the turret fires; up to 200 steps are allowed.
		Vector3 stand = turret.transform.position + new Vector3(-4, -5, 0);
		Projectile bullet = null;
		for (int i = 0; i < 200 && bullet == null; i++)
		{
			Player.Position = stand;
			Engine.Step(1f / 30f);
			bullet = TurretShot();
		}
		Assert.NotNull(bullet);
		Vector3 start = bullet.transform.position;
		Engine.Run(3);
		Assert.True(Vector3.Distance(bullet.transform.position, Player.Position) < Vector3.Distance(start, Player.Position));
		float hp = Player.HPRatio;
		for (int i = 0; i < 60 && bullet.gameObject.active; i++) Engine.Step(1f / 30f); // flies into the player
		Assert.False(bullet.gameObject.active);
		Assert.True(Player.HPRatio < hp);
	}

	// A turret's shot in flight, headed at the player.
	static Projectile TurretShot()
	{
		foreach (Projectile p in Object.FindObjectsOfType(typeof(Projectile)))
			if (p.gameObject.active && Vector3.Dot(p.transform.forward, (Player.Position - p.transform.position).normalized) > 0.9f) return p;
		return null;
	}

	[Fact]
	public void EachHitTypeDealsItsDamageWithinItsReach()
	{
		Boot();
		GlobalAccess.SetLevelDifficulty(LevelDifficulties.Hard);
		LevelTest.Play("Zeta");
		Player.Position = new Vector3(16, 1, 0);
		InterestSystem.Force();
		List<Enemy> d = Drones();
		Assert.True(d.Count >= 3);

		Arm(ProjectileHitType.Damage, ProjectileDispersal.Single, 0.5f).Shoot();
		BProjectile shot = Flying();
		// The shooter's own collider does not stop the shot. The first drone hit takes 0.5 off its
		// 3 and ends the shot, so the second enter changes nothing and 2.5 remains.
		shot.SendMessage("OnTriggerEnter", MainScene.GamePlayer.collider);
		Assert.True(shot.gameObject.active);
		shot.SendMessage("OnTriggerEnter", d[0].collider);
		shot.SendMessage("OnTriggerEnter", d[0].collider);
		Assert.Equal(2.5f, d[0].mCurHP);
		Assert.False(shot.gameObject.active);

		Arm(ProjectileHitType.Explosion, ProjectileDispersal.Single, 1).Shoot();
		shot = Flying();
		Vector3 at = shot.transform.position;
		// The struck drone d[0] is 10 away yet still takes the full 1 (2.5 to 1.5). d[1], 2.9 from
		// the blast and inside the radius of 3, drops from 3 to 2, and d[2] at 3.1 is untouched.
		d[0].transform.position = at + Vector3.right * 10;
		d[1].transform.position = at + Vector3.up * 2.9f;
		d[2].transform.position = at + Vector3.right * 3.1f;
		shot.SendMessage("OnTriggerEnter", d[0].collider);
		Assert.Equal(new float[] { 1.5f, 2, 3 }, new float[] { d[0].mCurHP, d[1].mCurHP, d[2].mCurHP });
		// With a 0.3 s explosion delay, nothing has landed after 8 steps, and d[1]'s 2 drops to 1
		// by the tenth.
		Arm(ProjectileHitType.Explosion, ProjectileDispersal.Single, 1, w => w.mExplosionDelay = 0.3f).Shoot();
		Flying().SendMessage("OnTriggerEnter", d[1].collider);
		Engine.Run(8);
		Assert.Equal(2, d[1].mCurHP);
		Engine.Run(2);
		Assert.Equal(1, d[1].mCurHP);

		Arm(ProjectileHitType.Constant, ProjectileDispersal.Single, 30).Shoot();
		shot = Flying();
		// A constant shot deals damage times the fixed time step on each stay call and is not used
		// up: 3 calls of 30 take 3 × 30 × fixedDeltaTime off d[2]'s 3.
		for (int i = 0; i < 3; i++) shot.SendMessage("OnTriggerStay", d[2].collider);
		Assert.Equal(3 - 3 * 30 * Time.fixedDeltaTime, d[2].mCurHP, 3);
		Assert.True(shot.gameObject.active);
	}

	[Fact]
	public void SingleFiresOneSpreadFiresAFanAtOnceBurstFiresOverTime()
	{
		Boot();
		LevelTest.Play("Zeta");
		Weapon single = Arm(ProjectileHitType.Damage, ProjectileDispersal.Single, 1);
		Assert.True(single.Shoot());
		Assert.False(single.Shoot());
		Assert.Single(Flights());
		Engine.Run(40);
		Assert.Empty(Flights());

		Arm(ProjectileHitType.Damage, ProjectileDispersal.Spread, 1).Shoot();
		List<BProjectile> fan = Flights();
		Assert.Equal(4, fan.Count);
		HashSet<string> aims = new HashSet<string>();
		foreach (BProjectile p in fan) aims.Add(p.transform.forward.ToString());
		Assert.Equal(4, aims.Count);
		Enemy drone = Drones()[0];
		fan[0].SendMessage("OnTriggerEnter", drone.collider);
		fan[1].SendMessage("OnTriggerEnter", drone.collider);
		// Two shots of one fan on a drone with 2 HP: the first takes 1 and the second only 0.75,
		// leaving 0.25.
		Assert.Equal(2 - 1 - 0.75f, drone.mCurHP, 3);
		Engine.Run(40);

		Weapon burst = Arm(ProjectileHitType.Damage, ProjectileDispersal.Burst, 1);
		burst.mBurstDelay = 0.1f;
		burst.mSpread = 0f; // straight ahead: no shot meets the floor
		burst.Shoot();
		Engine.Step(0.01f);
		// With a 0.1 s gap, the four shots leave at about 0, 0.1, 0.2 and 0.3 s: one is out after
		// the first 0.01 s step, three by 0.21 s and all four by 0.41 s.
		Assert.Single(Flights());
		Engine.Run(4, 0.05f);
		Assert.Equal(3, Flights().Count);
		Engine.Run(4, 0.05f);
		Assert.Equal(4, Flights().Count);
	}

	[Fact]
	public void DamageScalesWithTheStageLevelAgainstTheWeaponTier()
	{
		Boot();
		PlayerPrefs.SetInt("PLevel", 5);
		LevelTest.Play("Zeta");
		Assert.Equal(5, Progression.StageLevel);
		List<Enemy> d = Drones(true);
		float[] dealt = new float[3];
		int[] tiers = { 1, 8, 20 };
		for (int i = 0; i < 3; i++)
		{
			// The lambda captures the loop variable, but Arm calls it before the loop moves on, so
			// each weapon gets its own tier.
			Arm(ProjectileHitType.Damage, ProjectileDispersal.Single, 0.5f, w => w.mPenetrationTier = tiers[i]).Shoot();
			Flying().SendMessage("OnTriggerEnter", d[i].collider);
			dealt[i] = 2 - d[i].mCurHP;
		}
		// Tier 1 deals 0.5 × (2 − 5^0.32) ≈ 0.163, tier 8 deals 0.5 × 1.1³ ≈ 0.666, and tier 20
		// deals 1, double the base 0.5; a coefficient input of −40 gives 0.1.
		Assert.Equal(0.5f * (2 - Mathf.Pow(5, 0.08f * 4)), dealt[0], 3);
		Assert.Equal(0.5f * 1.1f * 1.1f * 1.1f, dealt[1], 3);
		Assert.Equal(1, dealt[2], 3);
		Assert.Equal(0.1f, Scaling.CalculateDamageCoefficient(-40), 3);
	}

	[Fact]
	public void LootComesFromTheStageLevelsTableInItsRatios()
	{
		Boot();
		LootList level = MainScene.Game.GetComponentsInChildren<LootList>(true)[0];
		LootTableGroup table = level.mLootTables[0];
		LootTableGroup group = new LootTableGroup { mLoot = table.mLoot, mRatios = new int[] { 3, 1 } };
		group.Initialize();
		int[] picks = new int[2];
		// 4000 picks at a 3:1 ratio should give entry 1 about 1000 times, a quarter; the range of
		// 850 to 1150 allows for chance.
		for (int i = 0; i < 4000; i++) picks[group.GetLoot(0)]++;
		Assert.InRange(picks[1], 850, 1150);
		// An argument of 10 gives the last entry, and −10 the first.
		Assert.Equal(1, group.GetLoot(10));
		Assert.Equal(0, group.GetLoot(-10));

		// Two one-item tables: level 0 holds the first loot, level 3 the second.
		level.mLootTables = new LootTableGroup[] {
			new LootTableGroup { mLevel = 0, mLoot = new Loot[] { table.mLoot[0] }, mRatios = new int[] { 1 } },
			new LootTableGroup { mLevel = 3, mLoot = new Loot[] { table.mLoot[1] }, mRatios = new int[] { 1 } } };
		foreach (int stage in new int[] { 2, 3 })
		{
			PlayerPrefs.SetInt("PLevel", stage);
			LevelTest.Play("Zeta");
			HashSet<string> dropped = new HashSet<string>();
			foreach (Enemy e in GenerationTable.Root.GetComponentsInChildren<Enemy>(true)) if (e.mLoot != null) dropped.Add(e.mLoot.name);
			// At stage 2 the level-3 table is out of reach, so only Troid drops; at stage 3 only
			// Big Troid does.
			Assert.Equal(new string[] { (stage < 3 ? "Troid" : "Big Troid") + "(Clone)" }, dropped);
			MainScene.Controller.GoToMainMenu();
		}
	}

	[Fact]
	public void TheDroneFromLevelFiveFiresAtAnEnemyNearIt()
	{
		Boot();
		PlayerPrefs.SetInt("PLevel", 5);
		Restart();
		LevelTest.Play("Zeta");
		Drone spakk = (Drone)Object.FindObjectOfType(typeof(Drone));
		Assert.NotNull(spakk);
		Input.SetKeyForHost(KeyCode.D, true);
		Engine.Run(2);
		Input.SetKeyForHost(KeyCode.D, false);
		Assert.False(Player.ForceFieldUp);
		// Gives the calm mood a second face, so a face picked anew each step would show up as a
		// change.
		spakk.mFaces[(int)DroneMood.Normal].mFaces = new Material[] { spakk.mFace.sharedMaterial, new Material() };
		HashSet<Material> faces = new HashSet<Material>();
		for (int i = 0; i < 20; i++) { Engine.Step(1f / 30f); faces.Add(spakk.mFace.sharedMaterial); }
		Assert.Single(faces); // a calm face is kept, not drawn anew each frame
		Enemy target = Drones()[0];
		BProjectile shot = null;
		for (int i = 0; i < 30 && shot == null; i++)
		{
			// Holds the player 3 below the target each step, for up to 30 steps, until a shot is
			// in flight.
			Player.Position = target.transform.position - new Vector3(0, 3, 0);
			Engine.Step(1f / 30f);
			shot = Flying();
		}
		Assert.NotNull(shot);
		Assert.True(Vector3.Dot(shot.transform.forward, (target.transform.position - shot.transform.position).normalized) > 0.9f);
		Assert.Same(spakk.mFaces[(int)DroneMood.Angry].mFaces[0], spakk.mFace.sharedMaterial);
		for (int i = 0; i < 30 && target.mCurHP == target.mHP; i++) Engine.Step(1f / 30f); // flies into it
		Assert.True(target.mCurHP < target.mHP);
	}

	[Fact]
	public void ASpawnerWithNoIntensityForTheStageSpawnsAsAPlainOne()
	{
		Boot();
		LevelTest.Play("Zeta");
		// The enemy prefab of the first pool (inactive ones included) under the fourth entry of
		// PremadeLevels.mBosses.
		EnemyFollower drone = ((PremadeLevels)Object.FindObjectOfType(typeof(PremadeLevels))).mBosses[3].GetComponentsInChildren<EnemyPool>(true)[0].mEnemyPrefab;
		SpawnerVaryingIntensity spawner = MainScene.Add<SpawnerVaryingIntensity>("Spawner");
		spawner.mEnemyPrefabs = new EnemyFollower[] { drone };
		spawner.mEnemyRatios = new float[] { 1 };
		// The only intensity starts at stage 50, above the stage played, so none applies, and the
		// spawner must still spawn with its plain settings.
		spawner.mIntensities = new SpawnIntensity[] { new SpawnIntensity { mStartLevel = 50 } };
		spawner.mIntensity = new AnimationCurve();
		spawner.mSpawnCurve = new AnimationCurve(); // a curve field the editor left unset
		spawner.mSpawnSpeed = 1;
		Engine.Run(40);
		Assert.NotEmpty(spawner.GetComponentsInChildren<EnemyFollower>());
	}

	[Fact]
	public void AChaserSwitchedOffAndOnSteersOnceAQuarterSecond()
	{
		Boot();
		LevelTest.Play("Zeta");
		GameObject go = MainScene.Go("Chaser");
		go.AddComponent<Rigidbody>().useGravity = false;
		VelocityTowardsPlayer chaser = go.AddComponent<VelocityTowardsPlayer>();
		chaser.enabled = false;
		chaser.enabled = true;
		Engine.Run(8);
		Assert.Equal(0.25f, go.rigidbody.velocity.magnitude, 3);
	}

	[Fact]
	public void EveryProjectileTypeBuildsItsPoolAndFires()
	{
		Boot();
		LevelTest.Play("Zeta");
		// For each type in turn, one shot must be in flight two steps after firing and none 60
		// steps later, before the next type is armed.
		foreach (ProjectileType type in System.Enum.GetValues(typeof(ProjectileType)))
		{
			if (type == ProjectileType.Spinner) continue; // its own code warns it is unmaintained
			Weapon w = Arm(ProjectileHitType.Damage, ProjectileDispersal.Single, 1, x => x.mType = type);
			Assert.True(w.Shoot());
			Engine.Run(2);
			Assert.Single(Flights());
			Engine.Run(60);
			Assert.Empty(Flights());
		}
	}

	[Fact]
	public void TintedFlashlessAndSpinningWeaponsBuildAndFireTheirOwnShots()
	{
		Boot();
		LevelTest.Play("Zeta");
		Arm(ProjectileHitType.Damage, ProjectileDispersal.Single, 1, w => w.mUseColor = true);
		Arm(ProjectileHitType.Damage, ProjectileDispersal.Single, 1, w => { w.mUseColor = true; w.mType = ProjectileType.Beam; }); // no Flicker to tint
		Assert.Empty(Flights()); // the tinted templates stay hidden
		Weapon bare = Arm(ProjectileHitType.Damage, ProjectileDispersal.Single, 1, w => w.mShootEffect = null); // a flash point, no flash
		Assert.True(bare.Shoot());
		Assert.Single(Flights());
		Arm(ProjectileHitType.Damage, ProjectileDispersal.Single, 1, w => w.mType = ProjectileType.Spinner).Shoot();
		ProjectileSpinner spinner = (ProjectileSpinner)Object.FindObjectOfType(typeof(ProjectileSpinner));
		Assert.Same(MainScene.GamePlayer.collider, spinner.mShooter);
	}

	[Fact]
	public void AMarkerStoppedByAWallFliesAgainWhenFiredAgain()
	{
		Boot();
		MainScene.Tap("OKButton"); // the welcome popup holds the game's time
		ProjectileMarker marker = MainScene.Add<HitDamage>("Marker").gameObject.AddComponent<ProjectileMarker>();
		marker.mHitEffect = marker.GetComponent<HitDamage>();
		marker.mHitEffect.mHitEffects = new GameObject[0];
		marker.Activate(Vector3.zero, Quaternion.identity);
		marker.SendMessage("OnTriggerEnter", MainScene.Go("Wall").AddComponent<BoxCollider>());
		// Firing the marker again must undo the wall's stop: two steps later it has moved to z >
		// 0.
		marker.Activate(Vector3.zero, Quaternion.identity);
		Engine.Run(2);
		Assert.True(marker.transform.position.z > 0f);
	}
}
