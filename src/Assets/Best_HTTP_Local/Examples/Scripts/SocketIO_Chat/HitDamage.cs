/*
 * Deals a single hit of damage. It acts only when the base Hit accepts the hit, scales the damage
 * by a sibling multiplier when siblings exist, then marks itself done and expires. Damage routes
 * by owner: enemy shots hurt only the player layer, and player shots climb from the hit object to
 * the first Enemy or BossWeakpoint.
 */
using UnityEngine;

public class HitDamage : ProjectileHit {

	public override bool Hit(Vector3 pos, GameObject other, BProjectile proj){
		if(!base.Hit(pos,other,proj)) return false;
		// A hit with no projectile counts as player-owned.
		bool playerOwned = proj == null || !proj.mEnemyProjectile;
		float damage = mRealDamage;
		if(mSiblings != null)
			damage *= SiblingHitMultiplier(playerOwned);
		Damage(other,damage,pos,playerOwned,Source(this));
		mDone = true;
		Expired(pos,!playerOwned);
		return true;
	}

	//Deals damage to what was hit: an enemy (or boss weakpoint) for the player's shots, the player for the enemies'
	public static void Damage(GameObject other, float damage, Vector3 pos, bool playerOwned, string source){
		if(other == null) return;
		if(!playerOwned){
			if(other.layer == GlobalAccess.PlayerLayer)
				Player.Damage(damage,pos,source);
			return;
		}
		if(other.layer != GlobalAccess.EnemyLayer && other.layer != GlobalAccess.EnemyFollowLayer) return;
		// The climb lets a hit on a child collider reach the Enemy on an ancestor. On each level,
		// Enemy is checked before BossWeakpoint.
		for(Transform trans = other.transform; trans != null; trans = trans.parent){
			Enemy enemy = trans.GetComponent<Enemy>();
			if(enemy != null){
				enemy.Damage(damage);
				return;
			}
			BossWeakpoint weakpoint = trans.GetComponent<BossWeakpoint>();
			if(weakpoint != null){
				weakpoint.Damage(damage);
				return;
			}
		}
	}

	public static string Source(ProjectileHit hit){
		// Without a weapon, a clone's object name is cleaned; for example, Mine(Clone) gives Mine.
		return hit.mWeapon != null ? hit.mWeapon.AnalyticName : hit.name.Replace("(Clone)",string.Empty).Trim();
	}
}
