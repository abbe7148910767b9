using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CombatTest : GameTest
{
	static BProjectile Flying()
	{
		foreach (BProjectile p in Object.FindObjectsOfType(typeof(BProjectile))) if (p.gameObject.active) return p;
		return null;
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
		shot.SendMessage("OnTriggerEnter", drone.collider);
		Assert.False(shot.gameObject.active);
		Assert.Equal(3, drone.mHP);
		Assert.Equal(2, drone.mCurHP);
		for (int i = 0; i < 2; i++)
		{
			Assert.True(drone.gameObject.active);
			Engine.Run(30);
			Shoot();
			Flying().SendMessage("OnTriggerEnter", drone.collider);
		}
		Engine.Run(1);
		Assert.True(drone.mCurHP <= 0);
		Assert.False(drone.gameObject.active);
		Loot loot = drone.mLoot;
		Assert.True(loot.gameObject.active);
		Assert.Equal(drone.transform.position, loot.transform.position);
		loot.SendMessage("OnTriggerEnter", MainScene.GamePlayer.collider);
		Assert.False(loot.gameObject.active);
		Assert.Equal(loot.mLootValue, LootList.ReportWin().Collected);

		Turret turret = null;
		foreach (Enemy e in GenerationTable.Root.GetComponentsInChildren<Enemy>(true)) if (e.IsTurret) { turret = e as Turret; break; }
		Assert.Null(TurretShot());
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
		bullet.SendMessage("OnTriggerEnter", MainScene.GamePlayer.collider);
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
}
