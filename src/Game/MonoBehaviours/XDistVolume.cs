/*
 * Ties the player's x position to a sound, a music crossfade, a global light intensity and a
 * camera offset, and publishes them through static properties for other code to read. Awake turns
 * the inspector distances into world x positions, Update recomputes everything each frame, and
 * OnDisable restores full light and music. StopSound reaches only the most recently awoken
 * instance.
 */
using UnityEngine;

public class XDistVolume : MonoBehaviour {
	
	public float mMaxVolume = 1f;
	public float mLeft = 10f;
	public float mRight = 2f;
	public float mCamLeft = 5f;
	
	AudioSource mAS;
	float mX;
	float mLength;
	float mCamLength;
	
	public Vector3 mTargetCamRot;
	public Vector3 mTargetCamOffset;
	bool mStopSound;
	
	static XDistVolume Local;
	static float mIntensity = 1f;
	public static float LightIntensity
	{
		get
		{
			return mIntensity;
		}
		private set
		{
			mIntensity = value;
		}
	}
	public static float XRatio{get; private set;}
	public static bool UseCamOffset{get; private set;}
	public static Vector3 CamPos{get; private set;}
	public static Quaternion CamRot{get; private set;}
	
	void Awake()
	{
		Local = this;
		UseCamOffset = false;
		mAS = audio;
		mX = transform.position.x;
		if(mRight > mLeft)
		{
			Debug.Log("Right is larger than Left, that can't be good.");
		}
		// Distances are measured leftward from this object. At x=100 with mLeft 10 and mRight 2,
		// the fade runs from 90 to 98, so mLength is 8.
		mLeft = mX - mLeft;
		mRight = mX - mRight;
		
		mCamLength = mCamLeft;
		mCamLeft = mX - mCamLeft;
		
		mLength = mRight - mLeft;
		
		GlobalAccess.WinX = transform.position.x;
		
		XRatio = 0f;
	}
	float mRatio;
	void Update()
	{
		if(Player.Position.x > mCamLeft)
		{
			// The camera blend starts mCamLeft units before this object and reaches 1 at its x.
			// Vector3.Lerp clamps, so the offset stays at its target beyond that point.
			XRatio = (Player.Position.x - mCamLeft)/mCamLength;
			UseCamOffset = true;
			CamPos = Vector3.Lerp(Vector3.zero, mTargetCamOffset, XRatio);
			CamRot = Quaternion.Euler(Vector3.Lerp(SmoothFollow2D.StartRot, mTargetCamRot, XRatio));
		} else
		{
			UseCamOffset = false;
			XRatio = 0f;
		}
		if(mAS.isPlaying && mStopSound)
		{
			mAS.Stop();
		} else if(!mAS.isPlaying && !GUIAccess.MuteSFX && !mStopSound)
		{
			mAS.Play();
		}
		if(Player.Position.x < mLeft)
		{
			mAS.volume = 0f;
			ChangeIntensity(1f);
		} else if(Player.Position.x > mRight)
		{
			mAS.volume = mMaxVolume;
			ChangeIntensity(0f);
		} else
		{
			// In the example above, a player at 94 gives a ratio of 0.5, which means half volume
			// and half light.
			mRatio = (Player.Position.x-mLeft)/mLength;
			mAS.volume = mMaxVolume*mRatio;
			ChangeIntensity(1f - mRatio);
		}
		if(mStopSound)
		{
			MusicManager.ChangeVolume("XDist", 0f, true);
		} else
		{
			// The music is faded opposite to this source so that the two crossfade.
			MusicManager.ChangeVolume("XDist", 1f-mAS.volume, true);
		}
	}
	
	public static void StopSound()
	{
		Local.mStopSound = true;
	}
	
	void OnDisable()
	{
		ChangeIntensity(1f);
		MusicManager.ChangeVolume("XDist", 1f, true);
		UseCamOffset = false;
	}
	
	private static void ChangeIntensity(float intense)
	{
		LightIntensity = intense;
	}
}
