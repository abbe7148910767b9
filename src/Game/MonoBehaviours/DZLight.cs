/*
 * Scales a light by the lower of two global dimming factors, XDistVolume.LightIntensity and
 * DarkZone.Intensity, and reapplies it every frame.
 */
using UnityEngine;

public class DZLight : MonoBehaviour {
	
	public Light mLight;
	public float mIntensity;
	public bool mUseSpecifiedIntensity;
	float mBaseIntensity;
	
	float mBeforeUpdateTimer = 0f;
	void Awake()
	{
		if(mLight == null)
		{
			mLight = light;
		}
		if(mLight == null)
		{
			// Removes only this script, not the GameObject, when no Light is assigned or attached.
			Destroy(this);
			return;
		}
		if(mUseSpecifiedIntensity)
		{
			mLight.intensity = 0f;
			mBaseIntensity = mIntensity;
			mBeforeUpdateTimer = 0.1f;
		}
		else
		{
			mBaseIntensity = mLight.intensity;
			mLight.intensity = mBaseIntensity * Mathf.Min(XDistVolume.LightIntensity, DarkZone.Intensity);
		}
	}
	
	void Update()
	{
		if(mBeforeUpdateTimer > 0f)
		{
			mBeforeUpdateTimer -= Time.deltaTime;
		} else {
			mLight.intensity = mBaseIntensity * Mathf.Min(XDistVolume.LightIntensity, DarkZone.Intensity);
		}
	}
}
