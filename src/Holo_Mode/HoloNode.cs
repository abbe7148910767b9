/*
 * Describes a waypoint for HoloHali: the animations played while leaving it, their timing, the
 * travel time to the next node and a height curve. Awake caches the world pose, so the path
 * HoloHali follows uses the pose from load time.
 */
using UnityEngine;

[System.Serializable]
public class HoloAnimation
{
	public string mAnimName = "Idle";
	public float mAnimSpeed = 1.0f;
	public float mFadeIntoTime = 1.0f;
	public float mPlayTime = 1.0f;
}

public class HoloNode : MonoBehaviour
{
	public HoloAnimation[] mAnims = null;
	public float mTravelTime = 1.0f;
	public AnimationCurve mYOffset = null;

	public Vector3 Pos { get; private set; }
	public Quaternion Rot { get; private set; }

	void Awake()
	{
		Pos = transform.position;
		Rot = transform.rotation;
	}
}
