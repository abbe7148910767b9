/*
 * Moves the object straight along its forward axis at mSpeed units per second until it enters a
 * trigger not tagged Player or Projectile. Activate clears the stop so the object can be used
 * again.
 */
using UnityEngine;

public class ProjectileMarker : BProjectile {
	
	public float mSpeed = 15f;
	
	bool mStop;
	
	protected override void Update() {
		base.Update();
		
		if( mStop ) {
			return;
		}
		
		transform.position += transform.forward * mSpeed * Time.deltaTime;
	}
	
	protected override void OnTriggerEnter( Collider other ) {
		if( other.CompareTag( "Player" ) || other.CompareTag( "Projectile" ) ) {
			return;
		}
		
		mStop = true;
	}
	
	public override void Activate( Vector3 pos, Quaternion rot ) {
		base.Activate( pos, rot );
		
		mStop = false;
	}
}
