/*
 * Pushes a rigidbody toward the player every mUpdateFrequency seconds while it is enabled. Each
 * tick adds the unit direction to the player, scaled per axis by the follow factors. When the
 * body's x velocity points away from the player, the opposite factors are used instead.
 */
using UnityEngine;

public class VelocityTowardsPlayer : MonoBehaviour {
	
	public Vector3 mFollowVelocity = Vector3.one;
	public Vector3 mOppositeVelocity = Vector3.one * 2f;
	
	public float mUpdateFrequency = 0.25f;
	
	private Rigidbody mBody;
	
	private void Awake() {
		mBody = rigidbody;
		// Awake runs once, so this scaling is applied once. With the default 0.25, each follow
		// axis adds 0.25 per tick, about 1 per second.
		mFollowVelocity *= mUpdateFrequency;
		mOppositeVelocity *= mUpdateFrequency;
	}
	
	private void OnEnable() {
		InvokeRepeating( "UpdateVelocity", mUpdateFrequency, mUpdateFrequency );
	}
	
	private void OnDisable() {
		CancelInvoke( "UpdateVelocity" );
	}
	
	private void UpdateVelocity() {
		Vector3 direction = ( Player.Position - mBody.position ).normalized;
		if( ( mBody.velocity.x > 0 && direction.x < 0 ) || ( mBody.velocity.x < 0 && direction.x > 0 ) ) {
			direction.x *= mOppositeVelocity.x;
			direction.y *= mOppositeVelocity.y;
			direction.z *= mOppositeVelocity.z;
		} else {
			direction.x *= mFollowVelocity.x;
			direction.y *= mFollowVelocity.y;
			direction.z *= mFollowVelocity.z;
		}
		mBody.velocity += direction;
	}
}
