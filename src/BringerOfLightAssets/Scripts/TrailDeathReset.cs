/*
 * Sets the trail's lifetime to zero while the player is dead and restores the value read in Awake
 * otherwise.
 */
using UnityEngine;

public class TrailDeathReset : MonoBehaviour
{
	private TrailRenderer mTrail;
	private float mBaseTime;


	private void Awake()
	{
		mTrail = GetComponent<TrailRenderer>();
		mBaseTime = mTrail.time;
	}


	private void Update()
	{
		if (Player.Dead && mTrail.time != 0)
			mTrail.time = 0;
		else if (!Player.Dead && mTrail.time != mBaseTime)
			mTrail.time = mBaseTime;
	}
}
