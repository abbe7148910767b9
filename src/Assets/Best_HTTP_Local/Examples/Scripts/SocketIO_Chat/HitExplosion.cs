/*
 * An area explosion. A hit or an expiry detonates it once, stores the position, target and owner,
 * then explodes now or after mDelay. Enemy explosions hurt the local player within mRadius. Player
 * explosions hurt every active Enemy still above 0 HP and every active BossWeakpoint within
 * mRadius, plus the object directly hit.
 */
using UnityEngine;

//Damages everything of the other side within mRadius, mDelay seconds after the hit (or expiry)
public class HitExplosion : ProjectileHit {

	public float mRadius = 1;
	public float mDelay;

	Vector3 mPos;
	bool mPlayerOwned;
	GameObject mOther;

	public override bool Hit(Vector3 pos, GameObject other, BProjectile proj){
		if(mDone) return false;
		if(other != null)
			base.Hit(pos,other,proj);
		// Without a projectile, ownership comes from this object's own layer.
		Detonate(pos,other,proj != null ? !proj.mEnemyProjectile : gameObject.layer == GlobalAccess.PlayerProjectileLayer);
		return true;
	}

	/// <summary>
	/// Expiry also detonates, with no target, so a shot that runs out still explodes.
	/// </summary>
	public override void Expired(Vector3 pos, bool enemyProjectile){
		if(!mDone)
			Detonate(pos,null,!enemyProjectile);
	}

	void Detonate(Vector3 pos, GameObject other, bool playerOwned){
		// mDone is set first, so a second hit or expiry during the delay cannot detonate again.
		mDone = true;
		mPos = pos;
		mOther = other;
		mPlayerOwned = playerOwned;
		if(mDelay > 0)
			Invoke("Explode",mDelay);
		else
			Explode();
	}

	void Explode(){
		base.Expired(mPos,!mPlayerOwned);
		// Distances are compared squared. With mRadius 1, an enemy 1.2 away gives 1.44 > 1 and is
		// missed unless it is the stored target.
		float sqrRadius = mRadius*mRadius;
		string source = mWeapon != null ? mWeapon.AnalyticName : "Explosion";
		if(!mPlayerOwned){
			if(Player.Local != null && (Player.Position-mPos).sqrMagnitude <= sqrRadius)
				Player.Damage(mRealDamage,mPos,source);
			return;
		}
		Object[] enemies = FindObjectsOfType(typeof(Enemy));
		for(int i = 0; i < enemies.Length; i++){
			Enemy enemy = enemies[i] as Enemy;
			// The directly hit object is damaged whatever its distance.
			if(enemy.gameObject.active && enemy.mCurHP > 0 && (enemy.gameObject == mOther || (enemy.transform.position-mPos).sqrMagnitude <= sqrRadius))
				enemy.Damage(mRealDamage);
		}
		Object[] weakpoints = FindObjectsOfType(typeof(BossWeakpoint));
		for(int i = 0; i < weakpoints.Length; i++){
			BossWeakpoint weakpoint = weakpoints[i] as BossWeakpoint;
			if(weakpoint.gameObject.active && (weakpoint.gameObject == mOther || (weakpoint.transform.position-mPos).sqrMagnitude <= sqrRadius))
				weakpoint.Damage(mRealDamage);
		}
	}
}
