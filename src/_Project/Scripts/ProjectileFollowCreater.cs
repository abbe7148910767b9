/*
 * On Awake it spawns one shared marker and mFollowers followers, then destroys itself. Each
 * follower faces a random upward-biased direction in the z=0 plane and gets the marker.
 */
using UnityEngine;

public class ProjectileFollowCreater : MonoBehaviour {

	public ProjectileFollower mFollower;
	public ProjectileMarker mMarker;
	
	public int mFollowers = 3;
	
	private void Awake() {
		Transform marker = ( Instantiate( mMarker.gameObject, transform.position, transform.rotation ) as GameObject ).transform;
		
		for( int i = 0; i < mFollowers; i++ ) {
			// The y range of -0.5 to 1 tilts the start directions upward.
			ProjectileFollower follower = ( Instantiate( mFollower.gameObject, transform.position, Quaternion.LookRotation( new Vector3( Random.Range( -1f, 1f ), Random.Range( -0.5f, 1f ), 0f ).normalized ) ) as GameObject ).GetComponent<ProjectileFollower>();
			
			follower.mMarker = marker;
		}
		
		Destroy( gameObject );
	}
}
