using UnityEngine;

/// <summary>
/// This scripts controls the light generate by gunfire in the game.
/// </summary>
public class GlobalGunLight : MonoBehaviour {
	public Light mLight;
	static GlobalGunLight Local;
	float mSetTime;
	float mBaseIntensity = 8;
	float mTimer;
	
	void Awake() {
		Local = this;
		mLight.enabled = false;
	}
	
	void Update() {
		// If Level is ending, turn off all particles
		if (LevelRestorer.ClearProjectiles) {
			mTimer = 0;
			mLight.enabled = false;
		}
		
		// Fade light intensity
		if (mTimer > 0) {
			mTimer -= Time.deltaTime;
			mLight.intensity = mTimer/mSetTime * mBaseIntensity;
			
			if (mTimer <= 0)
				mLight.enabled = false;
		}
	}
	
	/// <summary>
	/// Activates a Flash light, used for shooting guns.
	/// </summary>
	/// <param name='time'>
	/// Displays for X amount of seconds.
	/// </param>
	/// <param name='intensity'>
	/// Light bulb intensity.
	/// </param>
	/// <param name='color'>
	/// Color to emit as.
	/// </param>
	/// <remarks>
	/// It fades away with intensity as it's lifetime goes on.
	/// </remarks>
	public static void Flash(float time, float intensity, Color color) {
		if (time == 0)
			return;
		Local.mSetTime = time;
		Local.mTimer = time;
		Local.mLight.color = color;
		Local.mBaseIntensity = intensity;
		Local.mLight.enabled = true;
	}
}
