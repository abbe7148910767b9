/*
 * Each frame, scales a light's starting intensity by XDistVolume.LightIntensity.
 */
using UnityEngine;

public class LightResetter : MonoBehaviour {
	
	public Light mLight;
	
	float mBaseIntensity;
	
	void Awake()
	{
		mBaseIntensity = mLight.intensity;
	}
	
	void Update()
	{
		mLight.intensity = XDistVolume.LightIntensity * mBaseIntensity;
	}
}
