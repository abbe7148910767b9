/*
 * A spinning carrier for child projectiles. It copies its own lifetime, damage, layer and enemy
 * flag onto each child, moves itself to the ignore-collision layer and drops its own collider. It
 * then travels in a fixed direction while rotating, so the children orbit its path.
 */
using UnityEngine;

public class ProjectileSpinner : BProjectile {
	
	public float mSpeed = 15f;
	public float mSpinnSpeed = 360f;
	
	private Vector3 mForward;
	
	private bool mInitiatedSpinner;
	
	public void Initiate( int layer ) {
		Debug.LogError( "You're using a ProjectileSpinner. This code has not been looked at for months. It might not work as intended." );

		// GetComponentsInChildren includes this component too, which is why it is skipped below.
		BProjectile[] bprojs = transform.GetComponentsInChildren<BProjectile>();
		for( int i = 0; i < bprojs.Length; i++ ) {
			bprojs[ i ].gameObject.layer = layer;
			if( bprojs[ i ] == this )
				continue;
			bprojs[ i ].mLifeTime = mLifeTime;
			// Each child gets a new HitDamage that copies this projectile's damage and hit
			// effects. This requires this spinner's mHitEffect to be a HitDamage.
			bprojs[ i ].mHitEffect= bprojs[ i ].gameObject.AddComponent<HitDamage>();
			( bprojs[ i ].mHitEffect as HitDamage ).mDamage = ( mHitEffect as HitDamage ).mDamage;
			( bprojs[ i ].mHitEffect as HitDamage ).mHitEffects = ( mHitEffect as HitDamage ).mHitEffects;
			bprojs[ i ].mDestroyOnWallHit = true;
			bprojs[ i ].mEnemyProjectile = mEnemyProjectile;
		}
		// With the carrier on this layer, only the children take part in collisions.
		gameObject.layer = GlobalAccess.IgnoreCollisionLayer;
	}
	
	private void Start() {
		if( mInitiatedSpinner ) {
			return;
		}
		// Awake is called here by hand before Initiate, which uses the projectile's own fields.
		base.Awake();
		Initiate( gameObject.layer );
		Destroy( collider );
		
		mForward = mTransform.forward;
		BProjectile[] bproj = transform.GetComponentsInChildren<BProjectile>();
		for( int i = 0; i < bproj.Length; i++ ) {
			if( bproj[ i ] == this )
				continue;
			bproj[ i ].gameObject.active = true;
		}
		mInitiatedSpinner = true;
	}
	
	protected override void Update() {
		base.Update();

		// It moves along the stored mForward rather than its current facing, so the spin does not
		// change its path.
		mTransform.position += ( mForward * mSpeed * Time.deltaTime );
		mTransform.Rotate( Vector3.left, mSpinnSpeed * Time.deltaTime );
	}
	
	public override void Activate( Vector3 pos, Quaternion rot ) {
		base.Activate( pos, rot );
		
		// The direction is captured at activation and stays fixed for the whole flight.
		mForward = mTransform.forward;
	}
}
