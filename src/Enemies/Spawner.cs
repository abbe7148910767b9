/*
 * While a living player is within mRange, spawns mSpawnPrefab 1.5 units in front of this object,
 * facing forward, every mSpawnSpeed seconds.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

	public GameObject mSpawnPrefab;
	public float mRange = 10;
	public float mSpawnTimer;
	public float mSpawnSpeed = 3;
	
	void Start ()
	{
		// The range is squared once so it can be compared with SqrMagnitude; for example, 10
		// becomes 100, so Start must run only once.
		mRange *= mRange;
		// A preset timer is kept; otherwise a seed-based offset in [0, mSpawnSpeed) staggers the
		// first spawn.
		if (mSpawnTimer != 0)
			return;
		
		mSpawnTimer = GlobalAccess.GetSeedInt();
		mSpawnTimer = Mathf.Repeat(mSpawnTimer, mSpawnSpeed);
	}
	
	void Update()
	{
		if (Player.Dead)
			return;
		if (Vector3.SqrMagnitude(Player.Position - transform.position) > mRange)
			return;
		SpawnUpdate();
	}
	
	
	void SpawnUpdate () 
	{
		mSpawnTimer -= Time.deltaTime;
		if (mSpawnTimer <= 0)
		{
			Instantiate (mSpawnPrefab, transform.position + transform.forward * 1.5f, Quaternion.LookRotation(transform.forward) );
			
			mSpawnTimer = mSpawnSpeed;
		}
	}
}
