/*
 * Requests PlayHaven daily content once each time the flag is armed and saves the request time.
 * Awake arms the first check and attaches RewardReceiver to the requester's GameObject.
 */
using System;
using UnityEngine;

public class PlayHavenHandler : MonoBehaviour {
	
	static PlayHavenHandler Local;
	
	public PlayHavenContentRequester mDailyCReq;
	
	void Awake()
	{
		Local				= this;
		mDoDailyCheck		= true;
		mDailyCReq.gameObject.AddComponent<RewardReceiver>();
	}
	
	static bool mDoDailyCheck;
	
	public static void CheckDaily()
	{
		if( Local == null ) return;
		if( Local.mDailyCReq == null ) return;
		
		if( mDoDailyCheck )
		{
			mDoDailyCheck	= false;
		
			PlayerPrefs.SetString("PrevDailyPH",System.DateTime.Now.ToString());
		
			Local.mDailyCReq.Request();
		}
	}
	
	void OnApplicationPause( bool pause )
	{
		if( !pause )
		{
			if( !PlayerPrefs.HasKey("PrevDailyPH") )
			{
				mDoDailyCheck	= true;
			}
			else
			{
				// On resume the check is armed again only when more than 24 hours have passed
				// since the stored request time.
				if( (DateTime.Now-DateTime.Parse(PlayerPrefs.GetString("PrevDailyPH"))).TotalHours > 24 )
				{
					mDoDailyCheck	= true;
				}
			}
			
			if( StateManager.InMainMenu )
			{
				CheckDaily();
			}
		}
	}
}
