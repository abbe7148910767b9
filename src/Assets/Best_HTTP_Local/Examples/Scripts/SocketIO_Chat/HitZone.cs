/*
 * Damages enemies and enemy followers that enter or stay inside this trigger, at a rate of mDPS
 * per second.
 */
using UnityEngine;

public class HitZone : MonoBehaviour {
	public float mDPS = 10;
	public int mPenetrationTier = 10;
	GameObject mOther; 
	protected virtual void OnTriggerEnter(Collider other){
		HandleCollision(other);
	}
	protected virtual void OnTriggerStay(Collider other){
		HandleCollision(other);
	}
	protected virtual void HandleCollision(Collider other){
		mOther = other.gameObject;
		if(mOther.layer == GlobalAccess.EnemyLayer){
			// Scaling by fixedDeltaTime turns mDPS into a per-step amount, because OnTriggerStay
			// fires once per physics step; for example, 10 DPS at a 0.02 s step gives 0.2 per
			// step.
			if(other.GetComponent<Enemy>() != null)
				mOther.GetComponent<Enemy>().Damage(mDPS*Time.fixedDeltaTime);
		}else if(mOther.layer == GlobalAccess.EnemyFollowLayer){
			mOther.GetComponent<EnemyFollower>().Damage(mDPS*Time.fixedDeltaTime);
		}
	}
}
