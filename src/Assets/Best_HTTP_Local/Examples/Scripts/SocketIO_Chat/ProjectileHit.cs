using UnityEngine;

//The script that is to be attached to the hit of every projectile - sets up a clueless template that can later be fitted with more specific functions

public class ProjectileHit : MonoBehaviour {
	
	public int mHitOpponentSound = -1;
	public int mHitOtherSound = -1;
	public Weapon mWeapon;
	
	public float mDamage;
	public int mPenetrationTier;
	public float mExpireScreenShake;
	public GameObject[] mHitEffects;
	Transform[] mHitTrans;
	
	public bool mDone;
	
	public bool mColorCorrect;
	public Color mColorChange;
	
	public bool DealtDamage {
		get;
		set;
	}
	public GameObject mGO {
		get;
		set;
	}
	public float mRealDamage {
		get;
		set;
	}
	
	void Awake(){
		mGO = gameObject;
		DealtDamage = false;
		if(gameObject.layer == GlobalAccess.PlayerProjectileLayer){
			// Scaled once here, so later changes to mDamage or mPenetrationTier don't reach
			// mRealDamage. Only projectiles on the player projectile layer get the tier
			// coefficient.
			mRealDamage = mDamage*Scaling.CalculateDamageCoefficient(mPenetrationTier);
		}else{
			mRealDamage = mDamage;
		}
	}
	
	public virtual bool Hit(Vector3 pos, GameObject other, BProjectile proj){
		//Hit the 'other' and return whether or not to continue for clients
		
		if(mDone) return false;
		
		//Always on hit: dependant on 'other' layer?
		if(mHitOpponentSound != -1 || mHitOtherSound != -1){
			if(other.layer == GlobalAccess.PlayerLayer || other.layer == GlobalAccess.EnemyLayer || other.layer == GlobalAccess.EnemyFollowLayer){
				if(mHitOpponentSound != -1)
					SoundManager.PlayHit(mHitOpponentSound);
			}
			else if(mHitOtherSound != -1)
				SoundManager.PlayHit(mHitOtherSound);
		}
		// A hit already played its sound, so Expired must not play mHitOtherSound again. Reset
		// turns it back on for the next use.
		mSoundOnExpire = false;
		// True tells the caller to continue for clients.
		return true;//Currently all collisions kark projectiles, but later some hits (like a drill) might be perpetual
	}
	
	public virtual void Expired(Vector3 pos, bool enemyProjectile){
		//Called when projectile is expired
		if(mExpireScreenShake > 0){
			SmoothFollow2D.Shake(mExpireScreenShake,mAdditiveShake);
		}
		if(mSoundOnExpire && mHitOtherSound != -1)
			SoundManager.PlayHit(mHitOtherSound);
		if(mHitTrans == null)
			Initiate();
		for(int i = 0; i < mHitEffects.Length; i++){
			if(mHitEffects[i] != null){
				mHitTrans[i].position = pos;
				mHitEffects[i].active = true;
			}
		}
		
	}
	
	public virtual void Reset(){
		mDone = false;
		mSoundOnExpire = true;	
		DealtDamage = false;
	}
	public virtual void Initiate(){
		mHitTrans = new Transform[mHitEffects.Length];
		for(int i = 0; i < mHitEffects.Length; i++){
			if(mHitEffects[i] != null){
				// The prefab reference is replaced by its instance, so Initiate must run only once
				// per component.
				mHitEffects[i] = Instantiate(mHitEffects[i]) as GameObject;
				mHitTrans[i] = mHitEffects[i].transform;
				mHitTrans[i].parent = GenerationTable.Root != null ? GenerationTable.Root : DisplayPortController.WeaponRoot;
				mHitEffects[i].active = false;
				mHitEffects[i].active = true;
				if(mColorCorrect){
					//Correct colors:
					ParticleAnimator anim = mHitEffects[i].GetComponent<ParticleAnimator>();
					if(anim != null){
						Color[] cols = anim.colorAnimation;
						for(int j = 0; j < cols.Length; j++){
							cols[j] *= mColorChange;
						}
						// The array has to be assigned back for the tint to take effect.
						anim.colorAnimation = cols;
					}
				}
				mHitEffects[i].active = false;
			}
		}
	}
	bool mSoundOnExpire;
	public BProjectile[] mSiblings;//Hacky, but since we can change time scale, this is the simplest solution for the Shotgun:
	protected bool mAdditiveShake = true;
	protected float SiblingHitMultiplier(bool isPlayer){
		for(int i = 0; i < mSiblings.Length; i++){
			// Only the first sibling to land marks DealtDamage and gets full damage. Later
			// siblings get 0.75 for players and 0.25 otherwise. Every sibling needs a non-null
			// mHitEffect.
			if(mSiblings[i].mHitEffect != this && mSiblings[i].mHitEffect.DealtDamage){
				return isPlayer ? 0.75f : 0.25f;
			}
		}
		DealtDamage = true;
		return 1.0f;
	}
}
