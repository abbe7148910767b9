/*
 * Plays a level-start effect that widens and then narrows its X and Z scale, keeping the player
 * locked until it finishes and destroys itself.
 */
using UnityEngine;

public class LevelStartEffect : MonoBehaviour {
	
	Transform mTrans;
	Vector3 mScale;
	
	public float mSpeed = 2f;
	public float mMaxXScale = 3f;
	float mTime;
	void Update()
	{
		// Runs only on the first Update: it locks the player and places it 1.2 units above the
		// origin.
		if(mTrans == null)
		{
			mTrans = transform;
			Player.Lock(true);
			Player.mLocalTransform.position = Vector3.up * 1.2f;
		}
		mTime += Time.deltaTime*mSpeed;
		// mTime rises to 1 and then falls back. With mSpeed 2, it grows for 0.5 seconds and
		// shrinks for 0.5 seconds before the player is unlocked.
		if(mTime > 1f)
		{
			mTime = 1f;
			mSpeed = -Mathf.Abs(mSpeed);
		} else if(mTime < 0f)
		{
			Player.Lock(false);
			Destroy(gameObject);
		}
		mScale = mTrans.localScale;
		mScale.x = Mathf.Lerp(0, mMaxXScale, mTime);
		mScale.z = Mathf.Lerp(0, mMaxXScale, mTime);
		mTrans.localScale = mScale;
	}
}
