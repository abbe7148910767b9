/*
 * Runs the Facebook and Twitter buttons for a cleared level. Each Want method either shows a
 * confirm popup with the result text or starts a login. A successful login shows the same popup.
 * Confirming calls ShareViaTwitter or ShareViaFacebook, which post the text. The first share of
 * each kind per result also grants credits, emits particles and hides that button. The static
 * shared flags govern this and are reset only by NewResultToShare. Manager events are added once
 * and removed on disable, with the eventsadded flag guarding them.
 */
using UnityEngine;
using System.Diagnostics;

using Debug = UnityEngine.Debug;

public class SharingController : MonoBehaviour {

	/// <summary>
	/// Credits granted on the first share of a result. They stay 0 unless set on the component.
	/// </summary>
	public int creditsGetForFacebook = 0;
	public int creditsGetForTwitter = 0;
	public ParticleEmitter creditsEmitter;
	public GameObject mFacebookButton;
	public GameObject mTwitterButton;
	
	/// <summary>
	/// OnEnable runs before Start on the first enable, so without this flag both would add the
	/// handlers and each event would fire twice.
	/// </summary>
	private bool eventsadded = false;
	/// <summary>
	/// Static, so they hold across instances and scenes until NewResultToShare clears them.
	/// </summary>
	private static bool sharedToFacebook = false;
	private static bool sharedToTwitter = false;
	
	/// <summary>
	/// The most recent instance to run Awake, used by the static NoSharePls.
	/// </summary>
	private static SharingController Local;
	
	void Awake()
	{
		Local = this;
	}	
	
	void Start()
	{
		if(!eventsadded)
		{
			FacebookManager.loginSucceededEvent += facebookLogin;
			FacebookManager.loginFailedEvent += facebookLoginFailed;
			FacebookManager.dialogCompletedEvent += facebokDialogCompleted;
			FacebookManager.dialogFailedEvent += facebookDialogFailed;
			TwitterAndroidManager.loginDidSucceedEvent += loginDidSucceedEvent;
			TwitterAndroidManager.loginDidFailEvent += loginDidFailEvent;
			eventsadded = true;
		}
	}
	
	void OnEnable()
	{
		if(!eventsadded)
		{
			FacebookManager.loginSucceededEvent += facebookLogin;
			FacebookManager.loginFailedEvent += facebookLoginFailed;
			FacebookManager.dialogCompletedEvent += facebokDialogCompleted;
			FacebookManager.dialogFailedEvent += facebookDialogFailed;
			TwitterAndroidManager.loginDidSucceedEvent += loginDidSucceedEvent;
			TwitterAndroidManager.loginDidFailEvent += loginDidFailEvent;
			eventsadded = true;
		}
	}
	
	void OnDisable()
	{
		if(eventsadded)
		{
			// Removed here so the static manager events stop calling into a disabled object. The
			// flag is cleared so the next OnEnable adds them again.
			FacebookManager.loginSucceededEvent -= facebookLogin;
			FacebookManager.loginFailedEvent -= facebookLoginFailed;
			FacebookManager.dialogCompletedEvent -= facebokDialogCompleted;
			FacebookManager.dialogFailedEvent -= facebookDialogFailed;
			TwitterAndroidManager.loginDidSucceedEvent -= loginDidSucceedEvent;
			TwitterAndroidManager.loginDidFailEvent -= loginDidFailEvent;
			eventsadded = false;
		}
	}
	
	#region static functions
	/// <summary>
	/// Clears only the flags: a button hidden after an earlier share is not turned back on here.
	/// </summary>
	public static void NewResultToShare()
	{
		sharedToFacebook = false;
		sharedToTwitter = false;
	}
	#endregion
	
	#region ShareStuff
	public void WantToTweet(){
		if(MegatroidTwitterHandler.GetLoggedIn())
		{
			// The text joins the boss or level name, "hardcore" or "casual", and the last time,
			// for example "Just cleared <level>/hardcore/<time> in #MEGATROID …". TWEET leads on
			// to ShareViaTwitter and CANCEL calls nah.
			EZGUIPopups.DisplayYesNoPopupST(
				"Share on Twitter!", 
				"Just cleared "
				+ ((GUIAccess.WasBoss)?GlobalAccess.BossName:(GUIAccess.LevelName))
				+ "/"
				+ ((GlobalAccess.LevelDifficulty == LevelDifficulties.Hard) ? "hardcore" : "casual")
				+ "/"
				+ EZGUIEndScreenController.lastTime
				+ " in #MEGATROID Get it for FREE: http://bit.ly/MlpDW1",
				"TWEET", "CANCEL", ShareViaTwitter, nah);
		}
		else
		{
			// After login, loginDidSucceedEvent shows this same popup.
			MegatroidTwitterHandler.ShowLoginDialog();
		}
	}
	
	
	public void ShareViaTwitter(){
		
		if(MegatroidTwitterHandler.GetLoggedIn())
		{
			MegatroidTwitterHandler.PostUpdate(
					"Just cleared "
					+ ((GUIAccess.WasBoss)?GlobalAccess.BossName:(GUIAccess.LevelName))
					+ "/"
					+ ((GlobalAccess.LevelDifficulty == LevelDifficulties.Hard) ? "hardcore" : "casual")
					+ "/"
					+ EZGUIEndScreenController.lastTime
					+ " in #MEGATROID Get it for FREE: http://bit.ly/MlpDW1"
					);
			
			// This note and the reward come straight after the PostUpdate call, not from a post
			// callback.
			EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Shared result on Twitter!");
			// Example: with creditsGetForTwitter at 50, the first tweet for a result adds 50 to
			// SpaceDollars and to MoneySyncer. Later tweets post without any reward.
			if(!sharedToTwitter)
			{
				FunnelFlagAnalytics.TwitterShare();
				EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Twitter post earned you some credits!");
				MoneySyncer.AddEarnedCredits(creditsGetForTwitter);
				GUIAccess.SpaceDollars += creditsGetForTwitter;
				creditsEmitter.Emit();
				sharedToTwitter = true;
				mTwitterButton.SetActiveRecursively(false);
			}
		}
		
	}
	
	
	public void WantToFacebook(){
		if(MegatroidFacebookHandler.FacebookSessionValid())
		{
			EZGUIPopups.DisplayYesNoPopupST(
				"Share on Facebook!", 
				"Just cleared "
				+ ((GUIAccess.WasBoss)?GlobalAccess.BossName:(GUIAccess.LevelName))
				+ "/"
				+ ((GlobalAccess.LevelDifficulty == LevelDifficulties.Hard) ? "hardcore" : "casual")
				+ "/"
				+ EZGUIEndScreenController.lastTime
				+ " in MEGATROID. Haven't got it yet? Get it for FREE: http://bit.ly/MlpDW1",
				"SHARE", "CANCEL", ShareViaFacebook, nah);
		}
		else
		{
			MegatroidFacebookHandler.LoginWithOurDesiredPermissions();
		}
	}
	
	
	public void ShareViaFacebook(){
		if(MegatroidFacebookHandler.FacebookSessionValid())
		{
			Debug.Log("NU POSTAR VI TILL FACEBOOK GRABBAR");
			
			// The reward logic lives in the callback, so credits depend on the post result and not
			// on the call itself.
			Facebook.instance.postMessage(
				"Just cleared "
				+ ((GUIAccess.WasBoss)?GlobalAccess.BossName:(GUIAccess.LevelName))
				+ "/"
				+ ((GlobalAccess.LevelDifficulty == LevelDifficulties.Hard) ? "hardcore" : "casual")
				+ "/"
				+ EZGUIEndScreenController.lastTime
				+ " in MEGATROID. Haven't got it yet? Get it for FREE: http://bit.ly/MlpDW1",
				delegate( string error, object result){
					Debug.Log(error + " + " + result);
					// The first argument is the post's error: only a post that went through is shared and earns credits.
					if( error != null )
					{
						EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Facebook post failed. Please try again.");
						return;
					}
					EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Posted to Facebook!");
					if(!sharedToFacebook)
					{
						FunnelFlagAnalytics.FacebookShare();
						EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Facebook post earned you some credits!");
						MoneySyncer.AddEarnedCredits(creditsGetForFacebook);
						GUIAccess.SpaceDollars += creditsGetForFacebook;
						creditsEmitter.Emit();
						sharedToFacebook = true;
						mFacebookButton.SetActiveRecursively(false);
					}
				}
			);
			
		}
		else
		{
			// Reached when there is no valid session: nothing is posted.
			EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Facebook post failed. Please try again.");
		}
	}
	#endregion
	
	/// <summary>
	/// Empty handler given as the CANCEL action of the confirm popups.
	/// </summary>
	public void nah(){}
	
	#region Facebook section
	/// <summary>
	/// Runs on Facebook login success. It shows the share confirmation, then passes the user's
	/// gender, age, country and name to analytics.
	/// </summary>
	void facebookLogin()
	{
		Debug.Log( "Successfully logged in to Facebook" );
		
		EZGUIPopups.DisplayYesNoPopupST(
			"Share on Facebook!", 
			"Just cleared "
			+ ((GUIAccess.WasBoss)?GlobalAccess.BossName:(GUIAccess.LevelName))
			+ "/"
			+ ((GlobalAccess.LevelDifficulty == LevelDifficulties.Hard) ? "hardcore" : "casual")
			+ "/"
			+ EZGUIEndScreenController.lastTime
			+ " in MEGATROID. Haven't got it yet? Get it for FREE: http://bit.ly/MlpDW1",
			"SHARE", "CANCEL", ShareViaFacebook, nah);
		
		FunnelFlagAnalytics.SetUserInfo(
			MegatroidFacebookHandler.GetUserGender(),
			MegatroidFacebookHandler.GetUserAge(),
			MegatroidFacebookHandler.GetUserCountry(),
			MegatroidFacebookHandler.GetUserName(true)
		);
	}
	
	
	void facebookLoginFailed( string error )
	{
		Debug.Log( "Could not login to Facebook" );
		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Could not login to Facebook.");
	}
	
	
	/// <summary>
	/// Subscribed but empty, so a completed or failed dialog has no effect.
	/// </summary>
	void facebokDialogCompleted()
	{
	}
	
	
	void facebookDialogFailed( string error )
	{
	}
	#endregion
	
	/// <summary>
	/// Twitter handlers that are not subscribed in Start or OnEnable; only loginDidSucceedEvent and
	/// loginDidFailEvent are.
	/// </summary>
	void twitterLogin()
	{
		Debug.Log( "Successfully logged in to Twitter" );
		EZGUIPopups.DisplayYesNoPopupST(
			"Share on Twitter!", 
			"Just cleared "
			+ ((GUIAccess.WasBoss)?GlobalAccess.BossName:(GUIAccess.LevelName))
			+ "/"
			+ ((GlobalAccess.LevelDifficulty == LevelDifficulties.Hard) ? "hardcore" : "casual")
			+ "/"
			+ EZGUIEndScreenController.lastTime
			+ " in #MEGATROID Get it for FREE: http://bit.ly/MlpDW1",
			"TWEET", "CANCEL", ShareViaTwitter, nah);
	}
	
	void twitterLoginFailed( string error )
	{
		Debug.Log( "Twitter login failed: " + error );
		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Could not login to Twitter.");
	}
	
	void twitterPost()
	{
		Debug.Log( "Successfully posted to Twitter" );
	}
	
	void twitterPostFailed( string error )
	{
		Debug.Log( "Twitter post failed: " + error );
		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Twitter post failed. Please try again.");
	}
	
	
	/// <summary>
	/// Twitter login success shows the tweet confirmation. The username is only logged.
	/// </summary>
	void loginDidSucceedEvent( string username )
	{
		Debug.Log( "loginDidSucceedEvent.  username: " + username );
		EZGUIPopups.DisplayYesNoPopupST(
			"Share on Twitter!", 
			"Just cleared "
			+ ((GUIAccess.WasBoss)?GlobalAccess.BossName:(GUIAccess.LevelName))
			+ "/"
			+ ((GlobalAccess.LevelDifficulty == LevelDifficulties.Hard) ? "hardcore" : "casual")
			+ "/"
			+ EZGUIEndScreenController.lastTime
			+ " in #MEGATROID Get it for FREE: http://bit.ly/MlpDW1",
			"TWEET", "CANCEL", ShareViaTwitter, nah);
	}
	
	void loginDidFailEvent( string error )
	{
		Debug.Log( "loginDidFailEvent. error: " + error );
		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Could not login to Twitter.");
	}
	
	
	/**
	 * If Twitter or Facebook for some reason won't let us post,
	 * this thing turns off the sharing buttons
	 */
	public static void NoSharePls(){
		// Requires some instance to have run Awake, since Local would otherwise be null. It hides
		// this object's parent and all its children.
		Local.transform.parent.gameObject.SetActiveRecursively(false);
	}
}
