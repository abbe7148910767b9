/*
 * Plays the player's action sounds as one-shots on the object's AudioSource, picking a random
 * variant from that action's Sound list. Each capped action gets a cooldown equal to the chosen
 * clip's length, counted down in Update, and is ignored until it runs out. Ragdoll impacts use a
 * static entry point on the most recently awoken instance with a shared one-second cap. Nothing
 * plays while GUIAccess.MuteSFX is set.
 */
using UnityEngine;

public class PlayerSFX : MonoBehaviour
{
	private AudioSource mSource = null;
	
	public Sound[] mJump;
	public Sound[] mAirJump;
	public Sound[] mLanding;
	public Sound[] mWallLanding;
	public Sound[] mDie;
	public Sound[] mRespawn;
	public Sound[] mRagdollImpact;
	public AudioClip mClimb;
	public Sound[] mBoost;
	
	public Sound[] mJetpack;
	
	private static float mImpactCap = 0;
	private float[] mCapTimers;
	private static PlayerSFX Local { get; set; }
	// Use this for initialization
	void Awake () 
	{
		Local = this;
		
		mSource = audio;
		// The climb clip becomes the source's own clip; the one-shots in Play do not use or
		// replace it.
		mSource.clip = mClimb;
		
		// One slot per action, in switch order: 0 Jump, 1 AirJump, 2 Landing, 3 WallLanding, 4
		// Die, 5 Respawn, 6 Boost, 7 Jetpack; a new action needs its own index and a larger array.
		mCapTimers = new float[8];
		for(int i=0; i<mCapTimers.Length; i++)
		{
			mCapTimers[i] = 0.0f;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		for(int i=0; i<mCapTimers.Length; i++)
		{
			if(mCapTimers[i] > 0.0f)
			{
				// Timers may dip slightly below zero; only a value above zero blocks a sound.
				mCapTimers[i] -= Time.deltaTime;
			}
		}
		
		if(mImpactCap > 0.0f) mImpactCap -= Time.deltaTime;
	}
	
	public void Play(PSFX soundEffect)
	{
		if(GUIAccess.MuteSFX) return;
		
		switch(soundEffect)
		{
		case PSFX.Jump:
			if(mJump.Length == 0 || mCapTimers[0]>0.0f)
			{
				return;
			}
			
			// The int overload of Random.Range excludes its upper bound, so the index is a valid
			// entry. Example: a 0.4 s jump clip makes further Jump calls return for 0.4 s.
			int randomNumber = UnityEngine.Random.Range(0, mJump.Length);
			
			mSource.PlayOneShot(mJump[randomNumber].mSound, mJump[randomNumber].mVolume);
			
			mCapTimers[0] = mJump[randomNumber].mSound.length;
			break;
		case PSFX.AirJump:
			if(mAirJump.Length == 0 || mCapTimers[1]>0.0f)
			{
				return;
			}
			
			randomNumber = UnityEngine.Random.Range(0, mAirJump.Length);
			
			mSource.PlayOneShot(mAirJump[randomNumber].mSound, mAirJump[randomNumber].mVolume);
			
			mCapTimers[1] = mAirJump[randomNumber].mSound.length;
			break;
		case PSFX.Landing:
			if(mLanding.Length == 0 || mCapTimers[2]>0.0f)
			{
				return;
			}
			
			randomNumber = UnityEngine.Random.Range(0, mLanding.Length);
			
			mSource.PlayOneShot(mLanding[randomNumber].mSound, mLanding[randomNumber].mVolume);
			
			mCapTimers[2] = mLanding[randomNumber].mSound.length;
			break;
		case PSFX.WallLanding:
			if(mWallLanding.Length == 0 || mCapTimers[3]>0.0f)
			{
				return;
			}
			
			randomNumber = UnityEngine.Random.Range(0, mWallLanding.Length);
			
			mSource.PlayOneShot(mWallLanding[randomNumber].mSound, mWallLanding[randomNumber].mVolume);
			
			mCapTimers[3] = mWallLanding[randomNumber].mSound.length;
			break;
		case PSFX.Die:
			if(mDie.Length == 0 || mCapTimers[4]>0.0f)
			{
				return;
			}
			
			randomNumber = UnityEngine.Random.Range(0, mDie.Length);
			
			mSource.PlayOneShot(mDie[randomNumber].mSound, mDie[randomNumber].mVolume);
			
			mCapTimers[4] = mDie[randomNumber].mSound.length;
			break;
		case PSFX.Respawn:
			if(mRespawn.Length == 0 || mCapTimers[5]>0.0f)
			{
				return;
			}
			
			randomNumber = UnityEngine.Random.Range(0, mRespawn.Length);
			
			mSource.PlayOneShot(mRespawn[randomNumber].mSound, mRespawn[randomNumber].mVolume);
			
			mCapTimers[5] = mRespawn[randomNumber].mSound.length;
			break;
		case PSFX.Boost:
			// Boost is gated only by an empty list, so it can play again while slot 6 is still
			// counting down.
			if(mBoost.Length == 0)
			{
				return;
			}
			
			randomNumber = UnityEngine.Random.Range(0, mBoost.Length);
			
			mSource.PlayOneShot(mBoost[randomNumber].mSound, mBoost[randomNumber].mVolume);
			
			mCapTimers[6] = mBoost[randomNumber].mSound.length;
			break;
		case PSFX.Jetpack:
			if(mJetpack.Length == 0 || mCapTimers[7]>0.0f)
			{
				return;
			}
			
			randomNumber = UnityEngine.Random.Range(0, mJetpack.Length);
			
			mSource.PlayOneShot(mJetpack[randomNumber].mSound, mJetpack[randomNumber].mVolume);
			
			mCapTimers[7] = mJetpack[randomNumber].mSound.length;
			break;
		default:
		break;
		}
	}
	
	public static void RagdollImpact()
	{
		if(GUIAccess.MuteSFX) return;
		
		if(Local == null) return;
		
		if (Local.mRagdollImpact.Length <= 0 || Local.mSource == null || mImpactCap > 0.0f)
		{
			return;
		}
		
		// The cap is static and lasts one second whatever the clip length, so at most one impact
		// sound starts per second.
		mImpactCap = 1.0f;
		
		int randomNumber = UnityEngine.Random.Range(0, Local.mRagdollImpact.Length);
		Local.mSource.PlayOneShot(Local.mRagdollImpact[randomNumber].mSound, Local.mRagdollImpact[randomNumber].mVolume);
		
	}
}
