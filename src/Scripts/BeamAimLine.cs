/*
 * Fades a material's alpha from 0 up to 0.5 over a charge time each time the object is enabled.
 */
using UnityEngine;

public class BeamAimLine : MonoBehaviour {
	
	float mMaxAlpha = 0.5f;
	float mMinAlpha = 0f;
	float mChargeSpeed = -1f;
	bool mInitialized = false;
	/// <summary>
	/// Starting at 1 keeps Update idle until OnEnable resets the fade.
	/// </summary>
	float mTimer = 1f;
	Material mMaterial;
	Color mColor;
	
	public void Initiate(float chargeTime) {
		// For a charge time of 2, the speed is 0.5, so the timer reaches 1 and alpha reaches 0.5
		// after two seconds.
		mChargeSpeed = 1f / chargeTime;
		mMaterial = renderer.material;
		mInitialized = mMaterial != null;
		if(mInitialized) {
			mColor = mMaterial.GetColor("_Color");
		}
	}
	
	void OnEnable() {
		if(!mInitialized)
			return;
		mTimer = 0f;
		mColor.a = Mathf.Lerp(mMinAlpha, mMaxAlpha, mTimer);
		mMaterial.SetColor("_Color", mColor);
	}
	
	void Update() {
		// Mathf.Lerp clamps the timer, so an overshoot past 1 on the last frame still gives 0.5.
		if(!mInitialized || mTimer >= 1f)
			return;
		mTimer += Time.deltaTime * mChargeSpeed;
		mColor.a = Mathf.Lerp(mMinAlpha, mMaxAlpha, mTimer);
		mMaterial.SetColor("_Color", mColor);
	}
}
