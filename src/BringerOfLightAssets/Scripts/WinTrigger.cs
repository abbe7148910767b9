/*
 * When an object tagged Player enters this trigger, counts up to mDelay seconds, fading to black
 * 0.4 seconds before the end, then calls Player.Local.Win.
 */
using UnityEngine;

public class WinTrigger : MonoBehaviour
{
	#region Fields

	public float mDelay = 2.0f;

	private float mTimer = 0.0f;
	private bool mActivated = false;

	#endregion

	private void Update()
	{
		if (mActivated)
		{
			mTimer += Time.deltaTime;
			
			// The second test holds only on the frame the timer crosses mDelay - 0.4, so the fade
			// starts once; with mDelay 2 that is the frame passing 1.6 seconds.
			if (mTimer >= mDelay - 0.4f && mTimer - Time.deltaTime < mDelay - 0.4f)
				EZGUIFade.FadeTo(Color.black, 5.0f);
			
			if (mTimer >= mDelay)
			{
				Player.Local.Win();
				mActivated = false;
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player")) mActivated = true;
	}
}
