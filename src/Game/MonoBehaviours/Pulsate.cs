/*
 * Makes a light pulse by moving its intensity back and forth between mMin and mMax.
 */
using UnityEngine;

public class Pulsate : MonoBehaviour {
	
	public float mMin;
	public float mMax;
	public float mSpeed;
	
	float mTimer;
	
	Light mLight;
	
	void Awake()
	{
		mLight = GetComponent<Light>();
	}
	
	void Update()
	{
		// The timer is clamped to 0..1 and reverses direction at each end. A speed of 0.5 takes 2
		// seconds per sweep.
		if(mTimer > 1f)
		{
			mTimer = 1f;
			mSpeed = -Mathf.Abs(mSpeed);
		} else if(mTimer < 0f)
		{
			mTimer = 0f;
			mSpeed = Mathf.Abs(mSpeed);
		}
		mTimer += Time.deltaTime*mSpeed;
		mLight.intensity = Mathf.Lerp(mMin, mMax, mTimer);
		
	}
}
