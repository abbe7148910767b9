/*
 * After the base hit handling, solidifies the projectile for mLifetime and reports false.
 */
using UnityEngine;

public class HitSolid : ProjectileHit {
	
	public float mLifetime;
	public override bool Hit(Vector3 pos, GameObject other, BProjectile proj){
		base.Hit(pos,other,proj);
		proj.Solidify(mLifetime);
		return false;
	}
}
