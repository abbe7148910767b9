/*
 * Fades the music out once the player enters this object's trigger: Update steps mTimer down by
 * frame time and reports mTimer/mMuteSeconds to MusicManager under the key "MusicMuter". Disabling
 * the component sets the timer back to full and reports full volume.
 */
using UnityEngine;

public class MusicMuter : MonoBehaviour {
	
	private bool  mMute = false;
	public bool  mStartMusicOnEnable = false;
	    
    public float  mMuteSeconds = 1.0f;
    
    public bool   mStartMusicOnDisable = true;
    private bool  mFirstDisable = true;
    
    private float mVolume = 0.0f;
    
    private float mTimer = 1.0f;
    
	
	// Use this for initialization
	void Awake () {
	mVolume = MusicManager.MusicVolume;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == GlobalAccess.PlayerLayer)
		{
			mMute = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
        // Runs only while a fade is unfinished. For example, with mMuteSeconds 2 and mTimer 1, the
        // reported factor is 0.5.
        if( (mMute&&mTimer>0.0f) || (!mMute&&mTimer<mMuteSeconds) )
        {
            mTimer+= mMute? -Time.deltaTime: Time.deltaTime;

            MusicManager.ChangeVolume("MusicMuter", mTimer/mMuteSeconds, false);
        }
			
	}
    
    void OnDisable()
    {
        if(mFirstDisable)
        {
            mTimer = mMuteSeconds;
            
            MusicManager.ChangeVolume("MusicMuter", 1.0f, false);
            mFirstDisable = false;
        }
        if(mStartMusicOnDisable)
        {
            mTimer = mMuteSeconds;
            MusicManager.ChangeVolume("MusicMuter", 1.0f, true);
        }
    }
    
    void OnEnable()
    {
        if(mStartMusicOnEnable)
        {
            mTimer = mMuteSeconds;
        }
    }
}
