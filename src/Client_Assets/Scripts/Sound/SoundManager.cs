/*
 * Plays game sounds as one-shots through an AudioSource that the registered instance adds to
 * itself, with static methods routing each request through that instance. Sounds sit in
 * inspector-filled banks addressed by caller-supplied indices, and mSoundLists groups indices into
 * mSounds for random choice. A persisted mute flag blocks every bank except mUnmutable, and
 * projectile hits are throttled by per-index timers decayed in Update.
 */
using System.Xml.Serialization;

using UnityEngine;

/// <summary>
/// One clip and the volume passed to PlayOneShot with it.
/// </summary>
[System.Serializable]
public class Sound 
{
	public AudioClip mSound = null;
	
	public string id = "Sound";
	
	public float mVolume = 1.0f;

}

/// <summary>
/// Each value in mIndices is an index into SoundManager.mSounds; Play picks one at random.
/// </summary>
[System.Serializable]
public class SoundList
{
	public string id;
	
	public int[] mIndices = null;
}

public class SoundManager : MonoBehaviour 
{
	private AudioSource mSource = null;
	
	public SoundList[] mSoundLists;
	public Sound[] mSounds;
	public Sound[] mPlayerWeapons;
	public Sound[] mEnemyWeapons;
	public Sound[] mProjectileHit;
	public Sound[] mUnmutable;
	public Sound[] mDialogueSounds;
	public Sound[] mGUISounds;
	public float mVolume = 1.0f;

	public Sound mElevatorStart;
	public Sound mElevatorLoop;
	public Sound mElevatorStop;

	public static float[] mTimers;
	public static float[] mTimersHit;

	public bool mMute				= false;

	private static SoundManager Local { get; set; }

	// Use this for initialization
	void Awake () 
	{
		Local = this;

		// A new AudioSource is added rather than an existing one reused; the elevator loop is set
		// as its clip but it starts stopped.
		mSource = gameObject.AddComponent<AudioSource>();
		if( mElevatorLoop != null )
		{
			mSource.clip = mElevatorLoop.mSound;
		}
		mSource.playOnAwake = false;
		mSource.Stop();
		
		mTimers = new float[mSounds.Length];
		mTimersHit = new float[mProjectileHit.Length];
		
		for(int i=0; i<mTimersHit.Length; i++)
		{
			mTimersHit[i] = 0.0f;
		}
		
		// Only mSounds is scaled by the master mVolume, in place: a 0.8 sound with mVolume 0.5
		// plays at 0.4; other banks keep their own volumes.
		for( int i = 0; i < mSounds.Length; ++i )
		{
			mSounds[i].mVolume *= mVolume;
		}
		
		// The stored value overrides whatever mMute was set to in the inspector.
		mMute = PlayerPrefs.GetInt("SMMute", 0) == 1;
		
		SetGS();
	}
	
	public static void SetGS()
	{
		// Only buttons found at this moment get PlayGS as their sound callback; buttons created
		// later need another SetGS call.
		UIButton[] buttons = (UIButton[])GameObject.FindObjectsOfType(typeof(UIButton));
		
		for(int i=0; i<buttons.Length; i++)
		{
			buttons[i].soundCall = new UIButton.SoundCall(SoundManager.PlayGS);
		}	
		
		UIRadioBtn[] rbuttons = (UIRadioBtn[])GameObject.FindObjectsOfType(typeof(UIRadioBtn));
		
		for(int i=0; i<rbuttons.Length; i++)
		{
			rbuttons[i].soundCall = new UIRadioBtn.SoundCall(SoundManager.PlayGS);
		}	
		
		UIStateToggleBtn[] tbuttons = (UIStateToggleBtn[])GameObject.FindObjectsOfType(typeof(UIStateToggleBtn));
		
		for(int i=0; i<tbuttons.Length; i++)
		{
			tbuttons[i].soundCall = new UIStateToggleBtn.SoundCall(SoundManager.PlayGS);
		}	
	}
	
	public static bool GetMute()
	{
		if(Local==null) return false;
		
		return Local.mMute;
	}
	
	public static void SetMute(bool state)
	{
		if(Local!=null) Local.LSetMute(state);
	}
	
	private void LSetMute(bool state)
	{
		// The flag only blocks later play calls; sounds already started keep playing.
		mMute = state;
		PlayerPrefs.SetInt("SMMute", state ? 1 : 0);
	}
	
	// Update is called once per frame
	void Update () 
	{
		for(int i=0; i<mTimersHit.Length; i++)
		{
			if(mTimersHit[i] > 0.0f)
			{
				mTimersHit[i] -= Time.deltaTime;
				if(mTimersHit[i] <= 0.0f) mTimersHit[i] = 0.0f;
			}
		}
	}
	
	public static void Play (int index) 
	{	
		if(Local==null) return;
		
		if(Local.mMute) return;
		
		if(index < 0 || index >= Local.mSoundLists.Length) return;
		
		// Two-step lookup: a random entry of the chosen list becomes an index into mSounds, and a
		// value past its end is logged and skipped.
		int soundIndex = Local.mSoundLists[index].mIndices[UnityEngine.Random.Range(0, Local.mSoundLists[index].mIndices.Length)];
		
		if(soundIndex >= Local.mSounds.Length)
		{
			Debug.Log("MEN HUR JÄVLA FULL ÄR DU, KOLLA PÅ INDEX "+index.ToString()+" LISTAN.");
			return;
		}
		
		Local.mSource.PlayOneShot(Local.mSounds[soundIndex].mSound, Local.mSounds[soundIndex].mVolume);
		
	}
	
	public static void PlayPW(int index)
	{
		if(Local==null) return;
		
		if(Local.mMute) return;
		
		if(index>=Local.mPlayerWeapons.Length) 
		{
			Debug.Log("Naej, det där player weapon indexet finns inte: "+index.ToString());
			return;
		}
		
		// Player weapon sounds play at half volume while StateManager.GameOn is false.
		Local.mSource.PlayOneShot(Local.mPlayerWeapons[index].mSound, Local.mPlayerWeapons[index].mVolume * (StateManager.GameOn ? 1.0f : 0.5f));
	}	
	public static void PlayEW(int index)
	{
		if(Local == null) return;
		
		if(Local.mMute) return;
		
		if(index>=Local.mEnemyWeapons.Length) 
		{
			Debug.Log("Naej, det där enemy weapon indexet finns inte: "+index.ToString());
			return;
		}
		
		Local.mSource.PlayOneShot(Local.mEnemyWeapons[index].mSound, Local.mEnemyWeapons[index].mVolume);
	}
	
	public static void PlayHit(int index) 
	{	
		if(Local==null) return;
		
		if(Local.mMute) return;
		
		if(index >= Local.mProjectileHit.Length) 
		{
			Debug.Log(Time.frameCount+": Hit index does not exist: "+index.ToString());
			return;
		}
		
		// Each play adds one clip length, and a play is refused while more than one length is
		// pending. Example with a 0.3 s clip: the first call plays and sets the timer to 0.3, an
		// immediate second plays and reaches 0.6, a third is refused until Update brings it back
		// to 0.3.
		if(mTimersHit[index] > Local.mProjectileHit[index].mSound.length)
		{
			return;
		}
		
		mTimersHit[index] += Local.mProjectileHit[index].mSound.length;
		
		Local.mSource.PlayOneShot(Local.mProjectileHit[index].mSound, Local.mProjectileHit[index].mVolume);
		
	}
	
	public static void PlayElevatorStart()
	{
		// These read Local without a null check, so an instance must have awoken before they are
		// called.
		if(Local.mMute) return;
		
		if( Local.mElevatorStart != null )
		{
			Local.mSource.PlayOneShot(Local.mElevatorStart.mSound, Local.mElevatorStart.mVolume);
		}
	}
	
	public static void PlayElevatorStop()
	{
		if(Local.mMute) return;
		
		if( Local.mElevatorStop != null )
		{
			Local.mSource.PlayOneShot(Local.mElevatorStop.mSound, Local.mElevatorStop.mVolume);
		}
	}
	
	public static void PlayUnmutable (int index) 
	{	
		// No mute check here, so these sounds play even when SoundManager is muted.
		if(Local==null) return;
		
		if(index >= Local.mUnmutable.Length) 
		{
			Debug.Log(Time.frameCount+": Unmutable index does not exist: "+index.ToString());
			return;
		}
		
		Local.mSource.PlayOneShot(Local.mUnmutable[index].mSound, Local.mUnmutable[index].mVolume);
		
	}
	
	public static void PlayDS(int index)
	{
		if(Local==null) return;
		
		if(Local.mMute) return;
		
		if(index>=Local.mDialogueSounds.Length) 
		{
			Debug.Log("Naej, det där indexet finns inte: "+index.ToString());
			return;
		}
		
		Local.mSource.PlayOneShot(Local.mDialogueSounds[index].mSound, Local.mDialogueSounds[index].mVolume);
	}
	
	public static void PlayGS(int index) 
	{	
		if(Local==null) return;
		
		if(Local.mMute) return;
		
		if(index>=Local.mGUISounds.Length) 
		{
			Debug.Log("Naej, det där indexet finns inte: "+index.ToString());
			return;
		}
		
		Local.mSource.PlayOneShot(Local.mGUISounds[index].mSound, Local.mGUISounds[index].mVolume);
		
	}
}
