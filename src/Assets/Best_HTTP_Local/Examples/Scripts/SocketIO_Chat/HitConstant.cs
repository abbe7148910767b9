using UnityEngine;

//Keeps hurting whatever stays in it: mDamage is damage per second
public class HitConstant : ProjectileHit {

	bool mHitSomething;
	public override bool Hit(Vector3 pos, GameObject other, BProjectile proj){
		if(mDone) return false;
		if(!mHitSomething){
			base.Hit(pos,other,proj);
			mHitSomething = true;
		}
		HitDamage.Damage(other,mRealDamage*Time.fixedDeltaTime,pos,proj == null || !proj.mEnemyProjectile,HitDamage.Source(this));
		return false;
	}

	public override void Reset(){
		base.Reset();
		mHitSomething = false;
	}
}
