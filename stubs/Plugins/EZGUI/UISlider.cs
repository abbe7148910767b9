// Stand-in for EZGUI's UISlider (EZGUI is not rebuilt here).
using UnityEngine;

public class UISlider : AutoSpriteControlBase
{
	float mValue;

	public float Value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			ValueChanged();
		}
	}
}
