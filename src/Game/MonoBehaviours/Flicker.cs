/*
 * Blends the material's _Color through mColors over a random span between mMinTime and mMaxTime,
 * then picks a new span and starts again.
 */
using UnityEngine;

public class Flicker : MonoBehaviour {
	
	public Color[] mColors;
	public float mMinTime = 0.1f;
	public float mMaxTime = 1f;
	
	float mTimer;
	float mCalcTimer;
	float mMaxTimer;
	Color mCol;
	float mRatio;
	int mColIndex;
	Material mMaterial;
	
	void Awake()
	{
		mMaterial = renderer.material;
		FReset();
	}
	void Update()
	{
		mTimer += Time.deltaTime;
		mCalcTimer = mTimer;
		mColIndex = 0;
		// Each colour gets an equal slice mRatio of the span. For example, 4 colours over 0.8 s
		// give 0.2 s slices, so at 0.5 s this blends colours[2] halfway to colours[3]. In the last
		// slice there is no next colour, so the colour holds.
		while(mCalcTimer > mRatio)
		{
			mColIndex++;
			mCalcTimer -= mRatio;
		}
		if(mColIndex+1 < mColors.Length)
		{
			mMaterial.SetColor("_Color", Color.Lerp(mColors[mColIndex], mColors[mColIndex+1], mCalcTimer/mRatio));
		}
		if(mTimer > mMaxTimer)
		{
			FReset();
		}
	}
	void FReset()
	{
		mMaxTimer = Random.Range(mMinTime, mMaxTime);
		mTimer = 0f;
		mRatio = mMaxTimer/mColors.Length;
	}
}
