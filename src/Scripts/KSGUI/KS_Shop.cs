/*
 * Scrolls a ring of shop buttons along a path of visible positions, where x and y place a button
 * and z scales its size. Move drags the scroll value mPos and AddVelocity flings it. ListUpdate,
 * called each frame, turns a finished drag into velocity, damps it, snaps to whole slots and wraps
 * mPos; ActivesUpdate then shows the buttons around the current slot and interpolates their rects.
 * Initiate allocates mActives, so it has to run before ListUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

public class KSShopList {
	private List<KSButton> mButtons = new List<KSButton>();
	private Vector3[] mVisiblePositions;
	private Rect mTempRect;
	private float mWidth, mHeight;
	private float mPos, mVelocity;
	private float mMaxVelocity = 500;
	private float mDamping = 1000;
	private float mButtonDist = 100;
	private float mTotalLength = 1;
	private bool mPrevAboveZero;
	private int mPrevTop;
	private int[] mActives;
	private bool mViable = false;
	private bool mMoved = false;
	private bool mAdjusted = false;
	private float mMovedDistSec = 0, mMoveTime = 0;
	
	public void Initiate(Vector3[] visiblePositions, Shop shop) {
		// Integer division: a 1024-pixel-wide screen gives a width of 204 and a height of 102
		// before the z scale is applied.
		mWidth = Screen.width / 5;
		mHeight = mWidth / 2;
		mVisiblePositions = visiblePositions;
		mActives = new int[visiblePositions.Length - 1];
		Reset();
		ActivesUpdate();
	}
	
	public void Reset() {
		if(mButtons.Count == 0 || mVisiblePositions.Length <= 1) {
			mViable = false;
			return;
		}
		mViable = true;
		for(int i = mButtons.Count - 1; i >= 0; i--) {
			mButtons[i].mGameObject.active = false;
		}
		// Fills mActives with 0 and then descending indices that wrap to the end, for example 0,
		// 3, 2 for four buttons and three slots.
		int itr = 0, offset = 0;
		while(itr < mActives.Length) {
			if(offset < 0) {
				offset = mButtons.Count - 1;
			}
			mActives[itr] = offset;
			offset--;
			itr++;
		}
		for(int i = 0; i < mVisiblePositions.Length && i < mButtons.Count; i++) {
			mTempRect.x		= mVisiblePositions[i].x;
			mTempRect.y		= mVisiblePositions[i].y;
			mTempRect.width	= mWidth * mVisiblePositions[i].z;
			mTempRect.height= mHeight * mVisiblePositions[i].z;
			mButtons[i].SetRect(mTempRect, null);
		}
		for(int i = 0; i < mActives.Length; i++) {
			mButtons[mActives[i]].mGameObject.active = true;
		}
	}
	
	public void AddButton(KSButton button) {
		mButtons.Add(button);
		mViable = true;
		mTotalLength = mButtons.Count * mButtonDist;
		
	}
	
	public void AddVelocity(float vel) {
		mVelocity += vel;
		mVelocity = Mathf.Clamp(mVelocity, -mMaxVelocity, mMaxVelocity);
	}
	
	public void Move(float move) {
		mPos += move;
		// A drag that reverses direction restarts the timer, so the fling speed reflects only the
		// latest stroke.
		if((mMovedDistSec > 0 && mMovedDistSec + move < 0) ||
		   (mMovedDistSec < 0 && mMovedDistSec + move > 0)) {
			mMoveTime = 0;
		}
		mMovedDistSec += move;
		mMoveTime += Time.deltaTime;
		mVelocity = 0;
		mMoved = true;
		mAdjusted = false;
	}
	
	public void ListUpdate() {
		if(!mViable) {
			return;
		}
		// Above 100 units per second, speed falls by mDamping per second: 500 drops to 480 over a
		// 0.02 s frame.
		if(Mathf.Abs(mVelocity) > 100) {
			mPrevAboveZero = mVelocity > 0;
			mVelocity += (mPrevAboveZero ? -1 : 1) * mDamping * Time.deltaTime;
			if((mPrevAboveZero && mVelocity <= 0) || (!mPrevAboveZero && mVelocity >= 0)) {
				mVelocity = 0;
			}
			mPos += mVelocity * Time.deltaTime;
			mAdjusted = false;
		} else if(!mMoved && mMovedDistSec != 0) {
			if(mMoveTime != 0) {
				mVelocity = mMovedDistSec / mMoveTime;
			}
			mMovedDistSec = 0;
			mMoveTime = 0;
		} else if(!mMoved && !mAdjusted) {
			mVelocity = 0;
			float distance = mPos % mButtonDist;
			mPos += Mathf.Clamp(distance * (distance > mButtonDist / 2 ? 1 : -1), -5, 5);
			if(mPos % mButtonDist == 0) {
				mAdjusted = true;
			}
		}
		// Move sets mMoved only for the current frame, so a drag must call it every frame to hold
		// off the fling and snap steps.
		mMoved = false;
		while(mPos >= mTotalLength) {
			mPos -= mTotalLength;
		}
		while(mPos < 0) {
			mPos += mTotalLength;
		}
		ActivesUpdate();
		ButtonUpdate();
	}
	
	private void ButtonUpdate() {
	}
	
	private void ActivesUpdate() {
		if(!mViable) {
			return;
		}
		// An mPos of 250 gives top slot 2 and a 0.5 blend between each pair of visible positions.
		float lerpPercent = mPos / mButtonDist;
		int top = Mathf.FloorToInt(lerpPercent);
		lerpPercent -= top;
		if(top != mPrevTop) {
			for(int i = mButtons.Count - 1; i >= 0; i--) {
				mButtons[i].mGameObject.active = false;
			}
			// The active buttons are top, top - 1 and so on, wrapping to the last button once the
			// index drops below zero.
			int itr = 0, offset = top;
			while(itr < mActives.Length) {
				if(offset < 0) {
					offset = mButtons.Count - 1;
				}
				mActives[itr] = offset;
				offset--;
				itr++;
			}
			for(int i = 0; i < mActives.Length; i++) {
				mButtons[mActives[i]].mGameObject.active = true;
			}
		}
		for(int i = 0; i < mActives.Length; i++) {
			mTempRect.x = Mathf.Lerp(mVisiblePositions[i].x, mVisiblePositions[i + 1].x, lerpPercent);
			mTempRect.y = Mathf.Lerp(mVisiblePositions[i].y, mVisiblePositions[i + 1].y, lerpPercent);
			mTempRect.width = mWidth * Mathf.Lerp(mVisiblePositions[i].z, mVisiblePositions[i + 1].z, lerpPercent);
			mTempRect.height = mHeight * Mathf.Lerp(mVisiblePositions[i].z, mVisiblePositions[i + 1].z, lerpPercent);
			mButtons[mActives[i]].SetRect(mTempRect, null);
			mButtons[mActives[i]].SetZ(-50);
		}
		mPrevTop = top;
	}
	
	public void ActiveState(bool state) {
		if(!state) {
			for(int i = mButtons.Count - 1; i >= 0; i--) {
				mButtons[i].mGameObject.active = false;
			}
		} else {
			Reset();
		}
	}
}
