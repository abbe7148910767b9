/*
 * Runs a store front with an offer wall, a one-time reward for liking a page, and regular currency
 * redemption through MegatroidW3iHandler. Redemption runs every RedeemTime seconds while the
 * object is active and again on each resume or focus gain. LikeOnFacebook opens LikePage and sets
 * a pending flag; the next resume awards LikeAward, saves a positive preference and swaps
 * FacebookGO for WispGO. Once the page is liked, the same button opens the page for the current
 * platform instead.
 */
using UnityEngine;

public class StoreFrontController : MonoBehaviour {
	
	public string LikePage;
	public int LikeAward;
	public GameObject FacebookGO;
	public GameObject WispGO;
	public string WispPageiOS;
	public string WispPageAndroid;
	private bool PlayerLikedUsOnFacebook;
	private bool PlayerTryingToLikeUsOnFacebook = false;
	private float RedeemTimer = 0f;
	public float RedeemTime = 5f;
	
	//------------------------------------
	void Start(){
		
		// Any positive stored value counts as liked.
		PlayerLikedUsOnFacebook = PlayerPrefs.GetInt("PlayerLikedUsOnFacebook", 0) > 0;
		ToggleWispFacebook();
	}
	
	void ToggleWispFacebook()
	{
		if(PlayerLikedUsOnFacebook)
		{
			if(WispGO != null)
			{
				WispGO.SetActiveRecursively(true);
			}
			if(FacebookGO != null)
			{
				FacebookGO.SetActiveRecursively(false);
			}
		}
        else
		{
            if(WispGO != null)
			{
				WispGO.SetActiveRecursively(false);
			}
			if(FacebookGO != null)
			{
				FacebookGO.SetActiveRecursively(true);
			}
        }
	}
	
	//------------------------------------
	void Update()
	{
		if(gameObject.active)
		{
			// With RedeemTime 5, frame times add up until the total reaches 5, then one redemption
			// runs and the timer resets, so the gap is at least 5 seconds plus a frame.
			if(RedeemTimer < RedeemTime)
			{
	            RedeemTimer += Time.deltaTime;
	        }
			else
			{
	            MegatroidW3iHandler.RedeemW3iCurrency();
	            RedeemTimer = 0f;
	        }
		}
	}
	
	void OnEnable()
	{
		ToggleWispFacebook();
	}
	
	public void OfferWall()
	{
		FunnelFlagAnalytics.ReportOfferWallVisit();
        MegatroidW3iHandler.ShowW3iOfferWall();
	}
	
	public void LikeOnFacebook()
	{
		if(!PlayerLikedUsOnFacebook){
			Application.OpenURL(LikePage);
			PlayerTryingToLikeUsOnFacebook = true;
		} 
		else{
		    if(Application.platform == RuntimePlatform.IPhonePlayer){
		        Application.OpenURL(WispPageiOS);
	        }
	    
	        if(Application.platform == RuntimePlatform.Android){
		        Application.OpenURL(WispPageAndroid);
	        }
		}
		
		ToggleWispFacebook();
	}
	
	void OnApplicationPause(bool pause) 
	{
	    if(!pause)
		{   
		    MegatroidW3iHandler.RedeemW3iCurrency();
			
			// Pause and focus handlers both award the reward, but each clears the pending flag, so
			// only the first to run pays LikeAward.
			if(PlayerTryingToLikeUsOnFacebook)
			{
			    MoneySyncer.AddEarnedSpacebucks(LikeAward);
				
		        GUIAccess.PremiumCash += LikeAward;
				
				PlayerTryingToLikeUsOnFacebook = false;
				
				PlayerPrefs.SetInt("PlayerLikedUsOnFacebook", 8888);
				
				EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_2, "Thanks! We like you too!");
				
				PlayerLikedUsOnFacebook = true;
				
				FunnelFlagAnalytics.ReportPressLikeUs();
				
				ToggleWispFacebook();
			}
	    }
	}
	
	void OnApplicationFocus(bool focus)
	{
		if(focus)
		{
		    MegatroidW3iHandler.RedeemW3iCurrency();
			
			if(PlayerTryingToLikeUsOnFacebook)
			{
			    MoneySyncer.AddEarnedSpacebucks(LikeAward);
				
		        GUIAccess.PremiumCash += LikeAward;
				
				PlayerTryingToLikeUsOnFacebook = false;
				
				PlayerPrefs.SetInt("PlayerLikedUsOnFacebook", 8888);
				
				EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_2, "Thanks! We like you too!");
				
				PlayerLikedUsOnFacebook = true;
				
				FunnelFlagAnalytics.ReportPressLikeUs();
				
				ToggleWispFacebook();
			}
	    }
	}
}
