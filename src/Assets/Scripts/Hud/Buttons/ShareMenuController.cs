/*
 * Starts sharing the game by Facebook, Twitter, email or SMS, and toggles a two-part field panel.
 * Facebook and Twitter sharing first check the login state. When logged out, they set a want flag
 * and start a login, and the login callbacks finish the share once login succeeds. Start and
 * OnEnable subscribe those callbacks, OnDisable removes them, and eventsadded keeps them from
 * being added twice. A static Local reference, set in Awake, lets static callers reach an
 * instance.
 */
using UnityEngine;
using System.Diagnostics;

using Debug = UnityEngine.Debug;

public class ShareMenuController : MonoBehaviour {

	public string FacebookCaption;
	public string DefaultMessageTwitter;
	public string DefaultMessageEmail;
	public string DefaultMessageSMS;
	public string mEmailSubject = "Yo bro, MEGATROID!";
	public string mEmailContent = "Two bros playing MEGATROID, typing eachother's names as their first stages";
	public string mSMSContent = "MEGATROID WHALE\n\n\n\n\n.____.";
	public UIPanel FieldPanel;
	public UIPanel FieldBlock;
	private bool PanelOut = false;
	/// <summary>
	/// OnEnable runs before Start, so Start only subscribes if OnEnable has not already done so.
	/// OnDisable clears the flag so that re-enabling subscribes again.
	/// </summary>
	private bool eventsadded = false;
	/// <summary>
	/// Awake sets this to the most recently awakened instance. GetPanelOut and PressButtonST
	/// dereference it, so they need such an instance.
	/// </summary>
	private static ShareMenuController Local;

	/// <summary>
	/// Records that a share was asked for while logged out, so a later login callback knows to
	/// continue it. It is cleared once the share dialog or popup is shown.
	/// </summary>
	bool wantFacebook = false;
	bool wantTwitter = false;

	void Awake()
	{
		Local = this;
	}	
	
	void Start()
	{
		this.PanelOut = false;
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
			FacebookManager.loginSucceededEvent -= facebookLogin;
			FacebookManager.loginFailedEvent -= facebookLoginFailed;
			FacebookManager.dialogCompletedEvent -= facebokDialogCompleted;
			FacebookManager.dialogFailedEvent -= facebookDialogFailed;
			TwitterAndroidManager.loginDidSucceedEvent -= loginDidSucceedEvent;
			TwitterAndroidManager.loginDidFailEvent -= loginDidFailEvent;
			eventsadded = false;
		}
	}

	public static bool GetPanelOut () {return Local.PanelOut;}

	public void ShareViaFacebook()
	{	
		wantFacebook = true;
		FunnelFlagAnalytics.InviteFacebook();
		if(MegatroidFacebookHandler.FacebookSessionValid())
		{
			MegatroidFacebookHandler.ShowPostMessageDialogWithOptions("http://game.example/", "MEGATROID", "http://game.example/MEGATROID_icon_rounded_512x512.png", FacebookCaption);
			wantFacebook = false;
		}
		else
		{
			// Sharing resumes in facebookLogin, which checks wantFacebook.
			MegatroidFacebookHandler.LoginWithOurDesiredPermissions();
		}
	}

	public void ShareViaTwitter()
	{
		wantTwitter = true;
		FunnelFlagAnalytics.InviteTwitter();
		if(MegatroidTwitterHandler.GetLoggedIn())
		{
			// Toggles the field panel, dismissing it if it was already out, before the tweet
			// confirmation popup appears.
			PressButton();
			EZGUIPopups.DisplayYesNoPopupST("Invite followers", DefaultMessageTwitter, "TWEET", "CANCEL", ShareViaTwitterNao, nah);
			wantTwitter = false;
		}
		else
		{
			// On success, TwitterAndroidManager raises loginDidSucceedEvent, which opens the
			// composer directly.
			MegatroidTwitterHandler.ShowLoginDialog();
		}

	}

	public void ShareViaTwitterNao()
	{
		MegatroidTwitterHandler.ShowTweetComposer(DefaultMessageTwitter);
	}
	
	public void ShareViaEmail()
	{
		FunnelFlagAnalytics.InviteEmail();
		EtceteraAndroid.showEmailComposer(string.Empty,mEmailSubject,mEmailContent,false);
	}
	
	public void ShareViaSMS()
	{	
		FunnelFlagAnalytics.InviteSMS();
		EtceteraAndroid.showSMSComposer(mSMSContent);
	}
	
	/// <summary>
	/// Brings in or dismisses both panels together. PanelOut records which state they are in, and
	/// GetPanelOut reports it.
	/// </summary>
	public void PressButton(){
		if(!PanelOut){
			FieldPanel.BringIn();
			FieldBlock.BringIn();
			PanelOut = true;
		}else{
			FieldPanel.Dismiss();
			FieldBlock.Dismiss();
			PanelOut = false;
		}
	}
	
	public static void PressButtonST(){
		Local.PressButton();		
	}

	/// <summary>
	/// Empty callback for the popup's CANCEL choice.
	/// </summary>
	public void nah(){}

	#region Facebook section
	void facebookLogin()
	{
		Debug.Log( "Successfully logged in to Facebook" );
		
		if(wantFacebook)
		{
			MegatroidFacebookHandler.ShowPostMessageDialogWithOptions("http://game.example/", "MEGATROID", "http://game.example/MEGATROID_icon_rounded_512x512.png", FacebookCaption);
			wantFacebook = false;
		}
	}
	
	
	void facebookLoginFailed( string error )
	{
		Debug.Log( "Could not login to Facebook" );
		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Could not login to Facebook.");
	}
	
	
	void facebokDialogCompleted()
	{
	}
	
	
	void facebookDialogFailed( string error )
	{
	}
	#endregion
	
	void twitterLogin()
	{
		Debug.Log( "Successfully logged in to Twitter" );
		
		if(wantTwitter)
		{
			PressButton();
			EZGUIPopups.DisplayYesNoPopupST("Invite followers", DefaultMessageTwitter, "TWEET", "CANCEL", ShareViaTwitterNao, nah);
			wantTwitter = false;
		}
	}
	
	void twitterLoginFailed( string error )
	{
		Debug.Log( "Twitter login failed: " + error );
		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Could not login to Twitter.");
	}
	
	void twitterPost()
	{
		Debug.Log( "Successfully posted to Twitter" );
		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Posted to Twitter!");
	}
	
	void twitterPostFailed( string error )
	{
		Debug.Log( "Twitter post failed: " + error );
		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Twitter post failed. Please try again.");
	}
	
	
	/// <summary>
	/// Handles a successful Twitter login by opening the tweet composer with the default message,
	/// skipping the confirmation popup that ShareViaTwitter shows.
	/// </summary>
	void loginDidSucceedEvent( string username )
	{
		Debug.Log( "loginDidSucceedEvent.  username: " + username );
		MegatroidTwitterHandler.ShowTweetComposer(DefaultMessageTwitter);
	}
	
	/// <summary>
	/// Both login-failure paths show the same queued note to the player.
	/// </summary>
	void loginDidFailEvent( string error )
	{
		Debug.Log( "loginDidFailEvent. error: " + error );
		EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Could not login to Twitter.");
	}

}
