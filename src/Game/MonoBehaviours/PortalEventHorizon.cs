/*
 * Crossfades two renderers. This renderer's alpha ping-pongs between 0 and 1 at mChangeSpeed per
 * second, while the connected renderer gets one minus that value.
 */
using UnityEngine;

public class PortalEventHorizon : MonoBehaviour {
	
	public Renderer mConnected;
	
	Material mMaterial;
	Material mCMaterial;
	
	public float mAlpha = 1f;
	public float mChangeSpeed = 1f;
	public string mColorName = "_Color";
	
	void Awake()
	{
		mMaterial = renderer.material;
		if(mConnected != null)
			mCMaterial = mConnected.material;
	}
	void Update()
	{
		if(mConnected == null)
			return;
		// The direction flips only after alpha has passed a bound, so alpha can overshoot by one
		// frame's step before turning back.
		if(mAlpha >= 1f)
		{
			mChangeSpeed = -Mathf.Abs(mChangeSpeed);
		}
		if(mAlpha <= 0f)
		{
			mChangeSpeed = Mathf.Abs(mChangeSpeed);
		}
		mAlpha += Time.deltaTime*mChangeSpeed;
		Color lCol = mMaterial.GetColor(mColorName);
		lCol.a = mAlpha;
		mMaterial.SetColor(mColorName, lCol);
		lCol = mCMaterial.GetColor(mColorName);
		lCol.a = 1f - mAlpha;
		mCMaterial.SetColor(mColorName, lCol);
	}
}
