/*
 * Locks and hides the player, fires the turret group after mLockTime, then unlocks the player 0.5
 * seconds later and removes itself.
 */
using UnityEngine;

public class StartLazor : MonoBehaviour {
	
	public TurretGroup mLazor;
	
	public float mLockTime = 1.5f;
	bool mInitiated;
	bool mFired;
	void Update()
	{
		if(!mInitiated)
		{
			Player.Lock(true);
			PlayerGFX.Hide();
			mInitiated = true;
			
		}
		mLockTime -= Time.deltaTime;
		if(mLockTime <= 0f)
		{
			if(!mFired)
			{
				mLazor.Activate();
				PlayerGFX.Show();
				mFired = true;
				mLockTime = 0.5f;
			}
			else
			{
				Player.Lock(false);
				Destroy(gameObject);
			}
		}
	}
}
