/*
 * Handles a beam weapon shot that charges for a while and then fires all at once along its forward
 * axis, with no travel time. Initiate links the beam to its shooter and makes an optional aim
 * line. Each Activate then calls Begin, which hides the beam, plays the charge sound, shows the
 * aim line and parents the beam to the shooter. When the start delay runs out, Update calls Fire.
 * Fire raycasts for the nearest blocking collider, stretches the beam to that point and applies
 * the hit effect. The beam then fades out over its lifetime and deactivates.
 */
using UnityEngine;

public class ProjectileBeam : BProjectile {

	public float mMaxLength = 10f;
	public float mStartDelay = 0f;
	public int mChargeSoundIndex = -1;
	public int mFireSoundIndex = -1;

	public GameObject mAimLinePrefab;
	public bool mPlayerOwned;

	public GameObject mAimLine;
	
	private float mStartDelayTimer;
	private float mStartLifeTime;
	private float mStartAlpha;
	private Material mMat;

	public WeaponTurret mTurret;
	public Transform mBShooter;
	
	private bool mFired;
	
	private bool mLockRotation;
	private Quaternion mLockedRot;
	private Vector3 mOffset;

	private MeshRenderer mRenderer;
	private Transform mAimLineTrans;
	
	protected override void Awake() {
		base.Awake();
		
		// Reading renderer.material gives this beam its own material instance, so the fade in
		// Update changes only this beam. The alpha read here is the value the fade starts from.
		mMat = renderer.material;
		if( mMat.HasProperty( "_Color" ) ) {
			mStartAlpha = mMat.GetColor( "_Color" ).a;
		} else if( mMat.HasProperty( "_TintCol" ) ) {
			mStartAlpha = mMat.GetColor( "_TintCol" ).a;
		}
		
		mRenderer = GetComponent<MeshRenderer> ();
		mRenderer.enabled = false;
	}

	/// <summary>
	/// Runs on every Activate to reset state from the last use. mStartLifeTime keeps the full
	/// lifetime so Update can work out what fraction is left.
	/// </summary>
	private void Begin() {
		mFired = false;
		mStartDelayTimer = mStartDelay;

		if( mChargeSoundIndex != -1 ) {
			if( mPlayerOwned ) {
				SoundManager.PlayPW( mChargeSoundIndex );
			}
			else {
				SoundManager.PlayEW( mChargeSoundIndex );
			}
		}

		mStartLifeTime = mLifeTime;

		mRenderer.enabled = false;

		// Adds -90 degrees about z to the spawn rotation before any placement, so the aim line and
		// the later ray both use the turned forward axis.
		mTransform.rotation = Quaternion.Euler( mTransform.rotation.eulerAngles + new Vector3( 0f, 0f, -90 ) );
		mLockRotation = false;
		mLockedRot = mTransform.rotation;

		if( mAimLine != null ) {
			if( mAimLineTrans == null ) {
				mAimLineTrans = mAimLine.transform;
			}

			mAimLine.active = true;
			mAimLineTrans.parent = null;
			// Stretches the aim line to the full beam length along z and moves it forward by half
			// that length, detached from the beam so the parent's scale does not affect it.
			mAimLineTrans.localScale = new Vector3( mAimLineTrans.localScale.x, mAimLineTrans.localScale.y, mMaxLength );
			mAimLineTrans.rotation = mTransform.rotation;
			mAimLineTrans.position = mTransform.position + mAimLineTrans.forward * ( mMaxLength / 2 );
			mAimLineTrans.parent = mTransform;
		}
		
		// While charging, the beam rides on the shooter and the turret's follow stays locked; Fire
		// undoes both.
		mTransform.parent = mBShooter;

		// The turret holds a reference to this, no need to hold a referecnce to it.
		if( mTurret != null ) {
			mTurret.LockFollow( true );
		}
	}
	
	/// <summary>
	/// The shooter and aim line set here are read by Begin on each Activate. The aim line is made
	/// once and stays hidden until the first Begin.
	/// </summary>
	public override bool Initiate(WeaponTurret turret) {
		mTurret = turret;
		
		mBShooter = mTurret.transform;
		
		if( mAimLinePrefab != null ) {
			mAimLine = Instantiate( mAimLinePrefab, mTransform.position, mTransform.rotation ) as GameObject;
			mAimLine.AddComponent<BeamAimLine>().Initiate( mStartDelay );
			mAimLineTrans = mAimLine.transform;
			mAimLine.active = false;
		}
		
		return true;
	}

	public override bool Initiate(Transform trans) {
		mBShooter = trans;

		return true;
	}

	protected override void Update() {
		// If the turret is ever unexpectably disabled, we don't want to fire. < now if the turret is not null
		if( LevelRestorer.ClearProjectiles || ( mTurret != null && !(mTurret.gameObject.active) ) ) {
			if( mTurret != null ) {
				mTurret.LockFollow( false );
			}
			
			if( mAimLine != null ) {
				mAimLine.gameObject.active = false;
			}
			mDeact.SetState( false );
			return;
		}

		// After a player-owned beam fires, it keeps its firing rotation but follows the shooter,
		// offset by half its length.
		if( mLockRotation ) {
			mTransform.rotation = mLockedRot;
			if( mPlayerOwned && mBShooter != null ) {
				mTransform.position = mBShooter.position + mOffset;
				mTransform.parent = mBShooter.transform;
			}
		}

		// The lifetime only counts down after the delay. With a delay of 0, the else branch fires
		// on the first Update.
		if( mStartDelayTimer > 0f ) {
			mStartDelayTimer -= Time.deltaTime;
			if( mStartDelayTimer <= 0f ) {
				Fire();
			}
		}
		else {
			if( !mFired ) {
				Fire();
			}
			
			
			mLifeTimer -= Time.deltaTime;
			if( mLifeTimer <= 0f ) {
				mTransform.parent = GenerationTable.Root;
				mDeact.SetState( false );
			}

			Color col = Color.black;
			
			if( mMat.HasProperty( "_TintCol" ) ) {
				col = mMat.GetColor( "_TintCol" );
			}
			
			// Fades linearly: with a start alpha of 0.8 and half the lifetime left, alpha is 0.4.
			// The colour is only written back when _TintCol exists.
			col.a = mLifeTimer / mStartLifeTime * mStartAlpha;
			
			if( mMat.HasProperty( "_TintCol" ) ) {
				mMat.SetColor( "_TintCol", col );
			}
		}
	}
	
	protected override bool HandleCollision(Collider other) {
		// Collision is handled by the raycaster.
		return false;
	}
	
	private void Fire() {
		// The turret holds a reference to this, no need to hold a referecnce to it.
		if( mTurret != null ) {
			mTurret.LockFollow( false );
		}
		
		if( mRenderer != null ) {
			mRenderer.enabled = true;
		}
		
		if( mAimLine != null ) {
			mAimLine.active = false;
		}
		
		// Detaches the beam from the shooter so it stays where it was fired.
		mTransform.parent = ( GenerationTable.Root != null ) ? GenerationTable.Root : DisplayPortController.WeaponRoot;

		mFired = true;
		
		float maxLength = mMaxLength + 1f;
		
		if( mFireSoundIndex != -1 ) {
			if( mPlayerOwned ) {
				SoundManager.PlayPW( mFireSoundIndex );
			}
			else {
				SoundManager.PlayEW( mFireSoundIndex );
			}
		}
		
		GameObject hitGo = null;
		
		// Enemy beams are stopped by the player layer, and player beams by the enemy and
		// enemy-follow layers. Trigger colliders never block.
		int[] blockingLayers = new int[ mEnemyProjectile ? 4 : 5 ];
		blockingLayers[ 0 ] = GlobalAccess.DefaultLayer;
		blockingLayers[ 1 ] = mEnemyProjectile ? GlobalAccess.PlayerLayer : GlobalAccess.EnemyLayer;
		blockingLayers[ 2 ] = GlobalAccess.LethalLayer;
		blockingLayers[ 3 ] = GlobalAccess.LethalLayer;
		if( !mEnemyProjectile ) {
			blockingLayers[ 4 ] = GlobalAccess.EnemyFollowLayer;
		}
		
		if( hitGo == null ) {
			// The ray starts 1 unit behind the beam, so hit distances are 1 more than the distance
			// from the beam. With mMaxLength 10 and a hit at distance 6, maxLength ends as 6, the
			// beam becomes 5 long, and the hit point is 5 ahead. The distance check keeps only the
			// closest blocking hit.
			RaycastHit[] hits = Physics.RaycastAll( new Ray( mTransform.position - (mTransform.forward * 1f), mTransform.forward ), mMaxLength );
			if( hits.Length > 0 ) {
				bool shouldIgnore = false;
				maxLength = mMaxLength + 1f;
				for( int iHit = 0; iHit < hits.Length; iHit++ ) {
					shouldIgnore = true;
					for( int i = 0; i < blockingLayers.Length; i++ ) {
						if( hits[ iHit ].collider.gameObject.layer == blockingLayers[ i ] &&
							!hits[ iHit ].collider.isTrigger ) {
							shouldIgnore = false;
							break;
						}
					}
					if( shouldIgnore ) {
						continue;
					}
					
					if( hits[ iHit ].distance > maxLength ) {
						// This collision is no bueno.
						continue;
					}
					
					// Keep track of the closest blocking item.
					maxLength = hits[ iHit ].distance;
					hitGo = hits[ iHit ].collider.gameObject;
				}
			}
		}

		
		if( hitGo != null ) {
			mHitEffect.Hit( mTransform.position + mTransform.forward * ( maxLength - 1f ), hitGo, this );
		}
		
		maxLength -= 1f;
		// Scales the beam along z to its final length and moves it forward by half, as was done
		// for the aim line. mOffset keeps that shift for Update to re-anchor to the shooter.
		mTransform.localScale = new Vector3( mTransform.localScale.x, mTransform.localScale.y, maxLength );
		mOffset = mTransform.forward * ( maxLength / 2 );
		mTransform.position += mOffset;

		if( mPlayerOwned && mBShooter != null ) {
			mLockRotation = true;
			mLockedRot = mTransform.rotation;
		}

		if( GenerationTable.Root == null ) {
			mTransform.parent = DisplayPortController.WeaponRoot;
		}
	}

	public override void Activate( Vector3 pos, Quaternion rot ) {
		base.Activate( pos, rot );

		Begin();
	}

	/// <summary>
	/// Disabling the beam during its charge also hides the aim line.
	/// </summary>
	private void OnDisable() {
		if( mAimLine != null ) {
			mAimLine.active = false;
		}
	}
}
