/*
 * Adds fade-plane, colour, cached transform and material fields on top of WinTransition's timed
 * win sequence.
 */
using UnityEngine;

public class WinBoss : WinTransition {

	public GameObject mFadePlane;
	public Color mStartColor;
	public Color mEndColor;
	Transform mFadeTrans;
	Transform mCamTrans;
	Material mMaterial;
}
