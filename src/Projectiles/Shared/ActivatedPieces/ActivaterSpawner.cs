/*
 * Activation instantiates mSpawns copies of mSpawnObject, each shifted per axis by a random amount
 * within plus or minus mRandomOffset, so the default of one unit gives a 2×2×2 box.
 */
using UnityEngine;

public class ActivaterSpawner : ActivatedPiece {
	public GameObject mSpawnObject;
	public int mSpawns = 10;
	public Vector3 mRandomOffset = Vector3.one;
	
	public override void Activate () {
		base.Activate ();
	
		for(int i = 0; i < mSpawns; ++i) {
			Vector3 pos = transform.position;
			pos.x += Random.Range(-mRandomOffset.x, mRandomOffset.x);
			pos.y += Random.Range(-mRandomOffset.y, mRandomOffset.y);
			pos.z += Random.Range(-mRandomOffset.z, mRandomOffset.z);
			Instantiate(mSpawnObject, pos, Quaternion.identity);
		}
	}
}
