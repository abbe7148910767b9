/*
 * Steers a physics projectile toward its marker. Each frame it turns toward the marker and pushes
 * with a force blended from the marker direction and its own facing.
 */
using UnityEngine;

public class ProjectileFollower : BProjectile {
	
	private Rigidbody mBody;
	
	public Transform mMarker;
	public float mAdjustmentForce = 1f;
	public float mAdjustmentSpeed = 5f;
	public float mAdjustmentRatio = 0.3f;

	protected override void Awake () {
		base.Awake();
		mBody = rigidbody;
		mTransform = transform;
	}
	
	protected override void Update () {
		base.Update();
		if( mMarker == null ) {
			return;
		}
		// The turn step is mAdjustmentSpeed degrees per frame, not per second.
		mTransform.rotation = Quaternion.RotateTowards( mTransform.rotation, Quaternion.LookRotation( mMarker.position - mTransform.position ), mAdjustmentSpeed );
		// With ratio 0.3, 30% of the force goes toward the marker and grows with distance, since
		// that vector is not normalized; 70% goes along the facing.
		mBody.AddForce( ( mMarker.position - mTransform.position ) * Time.deltaTime * mAdjustmentForce * mAdjustmentRatio + (mTransform.forward * Time.deltaTime * mAdjustmentForce * (1f - mAdjustmentRatio ) ) );
	}
}
