/*
 * Plays one background track through an AudioSource held in static state, so every method is
 * static and depends on an instance's Awake having copied its inspector source and volume into
 * those statics. Callers load a clip, start it, and may fade, duck, re-pitch or mute it. Update
 * advances the duck and fade timers each frame and writes the resulting volume.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    private static AudioSource mSource = null;
	
	public AudioSource mAudioSource = null;

	public static float MusicVolume { get; private set; }
	
	public float mMusicVolume;
	
	private static float mMusicRatio = 0.0f;
    private static float mMuteTimer = 0.0f;
	private static bool mMute = false;
	private static bool mAllowMuteTimer = false;
	
	//Fade in options
	private static bool mFadeInMusic = false;
	private static bool mFadeIn = false;
	private static float mFadeTimer = 0.0f;
	private static float mTotalFadeTime = 0.0f;
	
	
	void Start ()
	{
        mMuteTimer = 0.0f;	
	}
	
	void Awake()
    {
		// Any stored value above zero counts as muted; SetMute writes 1 or 0.
		mMute = PlayerPrefs.GetInt("EnvMute", 0) > 0;
		
        mSource = mAudioSource;
		MusicVolume = mMusicVolume;
		
		mAllowMuteTimer		= false;
		mFadeInMusic 		= false;
		mFadeIn		 		= false;
		mFadeTimer 			= 0.0f;
		mTotalFadeTime 		= 0.0f;
		mMusicRatio			= 0.0f;
    }
    
    public static void LoadMusic(string musicName)
    {	
		AudioClip clip = Resources.Load(musicName) as AudioClip;
		if(clip == null) 
		{
    		Debug.LogError("Could not find Music: "+musicName);
			return;
		}
		
        // The new clip is stopped rather than started, so a following PlayMusic call is needed to
        // hear it; a missing clip returns above and leaves the old one in place.
        mSource.clip = clip;
        mSource.Stop();
		
		Debug.Log("Loaded music track: "+musicName);
    }

    public static void PlayMusic()
    {
        // Volume is set even while muted, so a later unmute through SetMute plays at MusicVolume.
        mSource.volume = MusicVolume;
		if(!mMute)
		{
        	mSource.Play();
		}
    }
	
	public static void PlayMusic(bool StartAsMute)
    {
		if(StartAsMute)
		{
			// Starting silent leaves the volume to be raised later, for example by FadeMusic or
			// ResetMusicVolume.
			mSource.volume = 0;
		}
		else
		{
        	mSource.volume = MusicVolume;
		}
		if(!mMute)
		{
        	mSource.Play();
		}
    }
	
	public static void FadeMusic(float seconds, bool FadeIn)
	{
		// Both directions start from zero here; for a fade out the first Update sets the volume
		// close to MusicVolume and it then falls. A seconds value of 0 ends the fade on the first
		// Update without dividing.
		mSource.volume 	= 0.0f;
		mFadeTimer 		= seconds;
		mTotalFadeTime 	= seconds;
		mFadeInMusic 	= true;
		mFadeIn			= FadeIn;
	}

    public static void StopMusic()
    {
        if(mSource != null)
        {
            Debug.Log("Stopping music");
            mSource.Stop();
        }
    }
    
    public static void StopMusicAndUnload()
    {
        if(mSource != null)
        {
            Debug.Log("Unloading music track");
            mSource.Stop();
            mSource.clip = null;
        }
    }
	
	public static void MuteMusicFor(float time)
	{
		mMuteTimer = time;
	}
	
	public static void ResetMusicVolume()
	{
		mSource.volume = MusicVolume;
	}
	
	public static void SetMusicVolume(float Volume)
	{
		mSource.volume = Volume;
	}
	
	public static void ChangeVolume(string callName, float ratio, bool doAutomaticReset)
	{
		if (mSource != null && !mMute && mSource.isPlaying)
		{
			// The ratio scales MusicVolume and, when doAutomaticReset is true, Update's ducking
			// logic takes it over afterwards.
			mMusicRatio = ratio;
			mSource.volume = MusicVolume*mMusicRatio;
			mAllowMuteTimer	= doAutomaticReset;
		}
	}
	
	public static bool GetMute()
	{
		return mMute;
	}
	
	public static void SetMute(bool state)
	{
		mMute = state;
		PlayerPrefs.SetInt("EnvMute", state ? 1 : 0);
		
		if(mSource != null && !mMute && !mSource.isPlaying)
		{
			mSource.Play();
			Debug.Log("Started playing");
		}
		else if (mSource != null && mMute && mSource.isPlaying)
		{
			mSource.Stop();
			Debug.Log("Stopped playing");
		}
	}
	
	private void UpdateMuteState()
	{
	}

	public static void SetPitch(float newPitch)
	{
		if (mSource != null)
		{
			mSource.pitch = newPitch;
		}
	}
	
	void Update()
    {
		
        // While mMuteTimer runs, the ratio falls by 5 per second (1 to 0 in 0.2 s); once it runs
        // out, the ratio climbs by 3 per second back to 1 (about 0.33 s from silence).
        if(mAllowMuteTimer)
		{
	        if(mMuteTimer > 0.0f)
			{
	            mMuteTimer-= Time.deltaTime;
				if(mMusicRatio>0.0f)
				{
					mMusicRatio-=5.0f*Time.deltaTime;
				}
				else
				{
					mMusicRatio = 0.0f;
				}
				
				if (mSource != null)
				{
					mSource.volume = MusicVolume*mMusicRatio;
				}
	        }
	        else
	        {
				if(mMusicRatio<1.0f)
				{
					mMusicRatio+=3.0f*Time.deltaTime;
					if(mMusicRatio>1.0f)
					{
						mMusicRatio = 1.0f;
					}
					
					if (mSource != null)
					{
						mSource.volume = MusicVolume*mMusicRatio;
					}
				}
	        }
		}
		
		// This block runs after the ducking above, so during a fade its volume is the one that
		// stays for the frame.
		if(mFadeInMusic)
		{	
			if(mFadeIn) {
			//Fade in
			if(mFadeTimer > 0.0f)
			{
				mFadeTimer -= Time.deltaTime;
				
				// Example: a 2 s fade after 0.5 s leaves mFadeTimer at 1.5, so the volume is 0.25
				// of MusicVolume.
				mSource.volume 	= Mathf.Lerp(0.0f, MusicVolume, 1-(mFadeTimer/mTotalFadeTime));
			}
			else
			{
				mFadeInMusic = false;	
				mSource.volume 	 = MusicVolume;
			}
			}
			else {
			//Fade out
			if(mFadeTimer > 0.0f)
			{
				mFadeTimer -= Time.deltaTime;
				
				mSource.volume 	= Mathf.Lerp(0.0f, MusicVolume, (mFadeTimer/mTotalFadeTime));
			}
			else
			{
				mFadeInMusic = false;	
				mSource.volume 	 = 0.0f;
			}
				
			}
		}
    }
	
}
