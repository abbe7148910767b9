using UnityEngine;

// Change the color of an object based on the player's Y position,
// parse a low color the closer to the ground, and a high the closer
// we are to the roof.
public class BackgroundColorHeight : MonoBehaviour {
	public Color mLowest = Color.white;
	public Color mHighest = Color.black;
	Material mMat;
	float mLowY;
	float mHighY;
	float mTotalY;
	float mHRatio;
	
	public BaconAnimation mScrolling;
	public Background mBGScroll;
	
	public float mFlatHeight = 100f;
	bool mFlat;
	Color mCol;
	public Color mFlatColor;
	
	public float mFlatXScroll = 0.4f;
	
	void Awake() {
		mMat = renderer.material;
		mLowY = GlobalAccess.LowestY + 150f;
		mHighY = GlobalAccess.HighestY;
		mTotalY = mHighY - mLowY;

		if(mTotalY < mFlatHeight)
			mFlat = true;
		
		if (mFlat) {
			mScrolling.mOffsetDir.x = mFlatXScroll;
			mBGScroll.mScrollDirection.y = 1;
			mBGScroll.mSpeedScale = 0.01f;
			mMat.SetColor("_Color", mFlatColor);
		}
		
	}
	
	void Update() {
		if(!mFlat)
			mHRatio = (Player.Position.y - mLowY) / mTotalY;
		
		mCol = (mFlat ? mFlatColor : Color.Lerp(mLowest, mHighest, mHRatio));
		
		if(XDistVolume.XRatio > 0)
			mCol.a *= Mathf.Max(0, 1f - 2f * XDistVolume.XRatio);
		
		mMat.SetColor("_Color", mCol);
	}
}
