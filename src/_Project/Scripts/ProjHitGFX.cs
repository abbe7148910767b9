/*
 * Plays a pooled hit effect. Each enable resets its timers, shifts its position and fires
 * particles, screen shake, a music mute and a gun-light flash, either at once or after
 * mStartDelay. Update counts down the delay and then the lifetime, and disables the object when
 * time runs out or projectiles are being cleared.
 */
using UnityEngine;

public class ProjHitGFX : MonoBehaviour {

	public float mLifeTime = 0.5f;
	public Vector3 mCenterOffset = Vector3.zero;
	public Vector3 mRandomOffset = Vector3.zero;
	public float mStartDelay;

	public float mScreenShake;
	public bool mMuteMusic;
	
	public float mGLightTime;
	public float mGLightIntensity;
	public Color mGLightColor = Color.white;

	private float mTimer;
	private float mStartTimer;

	private GameObject mGO;
	private ParticleEmitter mEmitter;

	private bool mInitiated;
	
	private Transform mTrans;
	
	private void Awake() {
		mTrans = transform;
	}

	private void Update() {
		if( LevelRestorer.ClearProjectiles ) {
			mTimer = 0f;
			mStartTimer = 0f;
			mGO.active = false;
		}
		
		if( mStartTimer > 0f ) {
			mStartTimer -= Time.deltaTime;
			if( mStartTimer <= 0f ) {
				ShowEffect();
			}
		}
		else {
			// The lifetime only counts down after the delay ends, so the object stays enabled for
			// mStartDelay plus mLifeTime.
			mTimer -= Time.deltaTime;
			if( mTimer <= 0f ) {
				mGO.active = false;
			}
		}
	}

	private void OnEnable() {
		if( !mInitiated ) {
			mGO = gameObject;
			mEmitter = particleEmitter;
			if( mEmitter != null ) {
				// Automatic emission is off, so particles appear only through the Emit call in
				// ShowEffect.
				mEmitter.emit = false;
			}

			mInitiated = true;
		}
		
		if( Player.Local != null && !StateManager.GameOn && !Player.Local.mTest ) {
			mGO.active = false;
			return;
		}

		mTimer = mLifeTime;
		if( mEmitter != null ) {
			mEmitter.ClearParticles();
		}
		
		if( mStartDelay > 0f ) {
			mStartTimer = mStartDelay;
		} else {
			ShowEffect();
		}
		mTrans.position += mCenterOffset;
		// A single random scalar scales the whole vector, so the offset falls on the line between
		// minus and plus mRandomOffset, not inside a box.
		mTrans.position += mRandomOffset * Random.Range( -1f, 1f );
	}
	
	private void ShowEffect() {
		if( mEmitter != null ) {
			mEmitter.Emit();
		}

		if( mScreenShake > 0f ) {
			SmoothFollow2D.Shake( mScreenShake, true );
		}

		if( mMuteMusic ) {
			MusicManager.MuteMusicFor( mLifeTime );
		}
		
		if( mGLightTime != 0f ) {
			GlobalGunLight.Flash( mGLightTime, mGLightIntensity, mGLightColor );
		}
	}
}
