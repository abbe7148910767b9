/*
 * Deals mDamage to the player on activation unless the player's position lies inside the bounds of
 * any safe-spot collider.
 */
using System;
using UnityEngine;

public class BossScreenDamage : BossResource
{
	public float mDamage = 1f;

	public Collider[] mSafeSpots;

	public override void Activate()
	{
		for (int i = 0; i < this.mSafeSpots.Length; i++)
		{
			if (this.mSafeSpots[i].bounds.Contains(Player.Position))
			{
				return;
			}
		}
		Player.Damage(this.mDamage, Player.Position, "ScreenWipe_" + base.name);
	}
}
