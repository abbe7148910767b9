/*
 * Keeps an audio source's mute in line with the SFX or music mute setting in GUIAccess, chosen by
 * mIsMusic: once in Awake, then by polling every mCheckMuteRate seconds.
 */
using UnityEngine;

public class MuteAudioSource : MonoBehaviour 
{
	public AudioSource mAudioSource = null;
	public float mCheckMuteRate = 0.0f;
	public bool mIsMusic = false;

	void Awake()
	{
		if( (!mIsMusic && GUIAccess.MuteSFX) ||
			(mIsMusic && GUIAccess.MuteMusic))
			mAudioSource.mute = true;

		InvokeRepeating("CheckMute", 0.0f, mCheckMuteRate);
	}

	void CheckMute()
	{
		// Mute is written only when it differs from the setting that applies to this source.
		if( (!mIsMusic &&  GUIAccess.MuteSFX && !mAudioSource.mute) ||
			(mIsMusic && GUIAccess.MuteMusic && !mAudioSource.mute))
			mAudioSource.mute = true;
		else if((!mIsMusic && !GUIAccess.MuteSFX && mAudioSource.mute) ||
				(mIsMusic && !GUIAccess.MuteMusic && mAudioSource.mute))
			mAudioSource.mute = false;
	}
}
