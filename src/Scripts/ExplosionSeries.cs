using UnityEngine;

[System.Serializable]
public class ExplosionList {
	public float mTimeToActivate;
	public Explosion[] mExplosions;
	
	public void Activate() {
		for(int i = 0; i < mExplosions.Length; ++i) {
			mExplosions[i].Activate();
		}
	}
}

/// <summary>
/// This scripts controls a series of Explosions, designed for large explosions like bosses.
/// </summary>
public class ExplosionSeries : MonoBehaviour {
	public ExplosionList[] mExplosionLists;
	bool[] mActivated;
	bool mExploding;
	int mNextIndex;
	float mTimer;
	
	public void Activate() {
		mTimer = 0;
		mNextIndex = 0;
		mExploding = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (!mExploding)
			return;
		
		mTimer += Time.deltaTime;
		if (mTimer >= mExplosionLists[mNextIndex].mTimeToActivate) {
			// Activate current subset
			mExplosionLists[mNextIndex].Activate();
			
			// Set new timer
			mTimer -= mExplosionLists[mNextIndex].mTimeToActivate;
			
			// Get next!
			mNextIndex++;
			if (mNextIndex >= mExplosionLists.Length) {
				mExploding = false;
			}
		}
	}
}
