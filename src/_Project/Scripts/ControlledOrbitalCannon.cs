/*
 * Moves a beam from mStart toward mEnd along a height curve, and shakes the camera and sets its
 * looping sound's volume by how far the player is in x. It stays hidden until Activate. Its speed
 * rises as the player pulls ahead of it. Past mEnd, or once the player is dead, it shrinks to zero
 * width, marks itself done and hides.
 */
using UnityEngine;

public class ControlledOrbitalCannon : ActivatedPiece {
	
	public Transform mStart;
	public Transform mEnd;
	public AudioSource mSound;

	private Transform mTrans;
	private GameObject mGO;
	private float mBaseXScale;

	public float mTurnOffSpeed = 3f;
	private float mTurnOffTimer;

	public float mEffectDistance = 8f;
	public float mMinVolume = 0.3f;
	public float mMaxVolume = 1f;
	public float mMinShake = 1f;
	public float mMaxShake = 4f;

	private float mX;
	private float mVelocity;
	private float mDist;

	private void Awake()  {
		mTrans = transform;
		mGO = gameObject;
		mBaseXScale = mTrans.localScale.x;
		
		mGO.SetActiveRecursively(false);
	}
	
	public override void Activate() {
		mGO.SetActiveRecursively( true );
		base.Activate();
		
		// The done flag must be cleared here, or the first Update would hide the beam again.
		mBDone = false;
		mTrans.position = mStart.position;
		mX = mTrans.position.x;
		mTrans.localScale = new Vector3( mBaseXScale, mTrans.localScale.y, mTrans.localScale.z );
		// Starting at 1 gives full width in the shrink lerp; at mTurnOffSpeed 3 the shrink lasts
		// about a third of a second.
		mTurnOffTimer = 1.0f;
	}
	
	public override void Deactivate() {
		base.Deactivate();
		mGO.SetActiveRecursively( false );
	}
	
	private void Update() {
		if( !mActivated || mBDone ) {
			mGO.SetActiveRecursively(false);
			return;
		}
		
		if( mSound != null && !mSound.isPlaying ) {
			mSound.Play();
		}
		
		mDist = Mathf.Abs( mX - Player.Position.x );
		
		// Check the distance from player
		//     we want the camera to shake
		if( mDist < mEffectDistance ) {
			// Example: 2 units away with mEffectDistance 8 gives 0.75, so the defaults give shake
			// 3.25 and volume 0.825.
			mDist = 1.0f - mDist / mEffectDistance;
			SmoothFollow2D.Shake( Mathf.Lerp( mMinShake, mMaxShake, mDist ), false );
			if( mSound != null ) {
				mSound.volume = Mathf.Lerp( mMinVolume, mMaxVolume, mDist );
			}
		} else {
			SmoothFollow2D.Shake( mMinShake, false );
			if( mSound != null ) {
				mSound.volume = mMinVolume;
			}
		}
		mDist = Mathf.Abs( Player.Position.x - mX );
		
		// Move the beamer
		mVelocity = Mathf.Lerp( 4.0f, Player.Local.mSpeed * 2.0f, Mathf.Min( mDist, 10.0f ) / 10.0f - 0.45f );
		
		if( mTrans.position.x > mEnd.position.x || Player.Dead ) {
			mTurnOffTimer -= Time.deltaTime * mTurnOffSpeed;
			Vector3 scale = mTrans.localScale;
			scale.x = Mathf.Lerp( 0f, mBaseXScale, mTurnOffTimer );
			mTrans.localScale = scale;
			if( mTurnOffTimer <= 0f ) {
				SetDone( true );
				mGO.SetActiveRecursively( false );
			}
		}
		else {
			mX += Time.deltaTime * mVelocity;
			// Height comes from the curve at the new x, and z is pinned to 0.
			mTrans.position = new Vector3( mX, ZBitHandler.mHCurve.Evaluate( mX ), 0f );
		}
	}

	public override void Restore() {
		base.Restore();
		mGO.SetActiveRecursively( false );
	}

}
