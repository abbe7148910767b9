/*
 * Keeps the game's Facebook session and profile in static fields, so menus can ask without holding
 * a reference. A successful login fetches the "me" profile, and gotMe fills the name, gender,
 * country and age that the getters return. A logout, an invalidated session or a failed login
 * clears all of them. Static calls that need Permissions or AppNamespace go through the instance
 * in Local. Native calls run only on Android; on other platforms these calls do nothing or return
 * empty results.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Prime31;

// The game's wrapper over the Prime31 Facebook plugin. The session follows the plugin's login events;
// this handler subscribes in Awake so that it hears them before the menus that ask it.
public class MegatroidFacebookHandler : MonoBehaviour
{
	public string[] Permissions = new string[] { "email", "user_birthday", "user_location", "publish_actions" };
	public string AppNamespace = "megatroid";
	
	/// <summary>
	/// Set by Awake; the last handler to awaken answers the static calls.
	/// </summary>
	private static MegatroidFacebookHandler Local;
	private static bool sessionValid = false;
	private static string userName = string.Empty;
	private static string firstName = string.Empty;
	private static string userGender = string.Empty;
	private static string userCountry = string.Empty;
	private static int userAge = 0;
	
	void Awake()
	{
		Local = this;
		FacebookManager.loginSucceededEvent += facebookLogin;
		FacebookManager.loginFailedEvent += facebookLoginFailed;
		FacebookManager.loggedOutEvent += facebookLoggedOut;
		// An invalidated session is handled the same way as a logout.
		FacebookManager.sessionInvalidatedEvent += facebookLoggedOut;
	}
	
	void Start()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			FacebookAndroid.init();
		}
	}
	
	void OnDestroy()
	{
		FacebookManager.loginSucceededEvent -= facebookLogin;
		FacebookManager.loginFailedEvent -= facebookLoginFailed;
		FacebookManager.loggedOutEvent -= facebookLoggedOut;
		FacebookManager.sessionInvalidatedEvent -= facebookLoggedOut;
	}
	
	public static bool FacebookSessionValid()
	{
		return sessionValid;
	}
	
	public static string FacebookAccessToken()
	{
		// No token before login completes or off Android.
		if(!sessionValid || Application.platform != RuntimePlatform.Android)
		{
			return string.Empty;
		}
		return FacebookAndroid.getAccessToken();
	}
	
	public static void LoginWithOurDesiredPermissions()
	{
		if(Local != null && Application.platform == RuntimePlatform.Android)
		{
			FacebookAndroid.loginWithRequestedPermissions(Local.Permissions);
		}
	}
	
	public static void ShowPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			FacebookAndroid.showPostMessageDialogWithOptions(link, linkName, linkToImage, caption);
		}
	}
	
	// Posts an Open Graph action (namespace:action on an object); false when there is no session to post with.
	public static bool OpenGraphAction(string actionType, string objectType, string objectURL)
	{
		if(!sessionValid || Local == null || string.IsNullOrEmpty(actionType) || string.IsNullOrEmpty(objectType))
		{
			return false;
		}
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The object type becomes the parameter name and the URL its value; for example,
		// objectType "level" sends level=objectURL.
		parameters[objectType] = objectURL;
		// The path becomes me/namespace:action, for example me/megatroid:beat. Errors are only
		// logged, so true means the request was sent, not that it succeeded.
		Facebook.instance.graphRequest("me/" + Local.AppNamespace + ":" + actionType, HTTPVerb.POST, parameters, delegate(string error, object result)
		{
			if(error != null)
			{
				Debug.Log("OpenGraph " + actionType + " failed: " + error);
			}
		});
		return true;
	}
	
	public static string GetUserName(bool fullName)
	{
		return fullName ? userName : firstName;
	}
	
	public static string GetUserGender()
	{
		return userGender;
	}
	
	public static int GetUserAge()
	{
		return userAge;
	}
	
	public static string GetUserCountry()
	{
		return userCountry;
	}
	
	void facebookLogin()
	{
		// The session counts as valid before the profile arrives, so the getters can return empty
		// strings until gotMe runs.
		sessionValid = true;
		Facebook.instance.graphRequest("me", HTTPVerb.GET, new Dictionary<string, object>(), gotMe);
	}
	
	void facebookLoginFailed(string error)
	{
		Debug.Log("Facebook login failed: " + error);
		facebookLoggedOut();
	}
	
	void facebookLoggedOut()
	{
		sessionValid = false;
		userName = firstName = userGender = userCountry = string.Empty;
		userAge = 0;
	}
	
	void gotMe(string error, object result)
	{
		IDictionary me = result as IDictionary;
		// On failure, every profile field keeps what it held, and sessionValid stays true.
		if(error != null || me == null)
		{
			Debug.Log("Facebook could not get the user: " + error);
			return;
		}
		userName = Field(me, "name");
		firstName = Field(me, "first_name");
		userGender = Field(me, "gender");
		string locale = Field(me, "locale");
		// The country is the part after the first underscore of the locale, so "en_US" gives "US";
		// a locale with no underscore is kept whole.
		userCountry = locale.IndexOf('_') >= 0 ? locale.Substring(locale.IndexOf('_') + 1) : locale;
		DateTime birthday;
		// Only a birthday in exact MM/dd/yyyy form sets the age; any other value leaves userAge
		// unchanged.
		if(DateTime.TryParseExact(Field(me, "birthday"), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday))
		{
			DateTime today = DateTime.Today;
			// One is subtracted if this year's birthday has not come yet. Born on day 15 of month
			// 6 in year Y, on day 1 of month 3 in year Y+34 the age is 34 − 1 = 33.
			userAge = today.Year - birthday.Year - ((today.Month < birthday.Month || (today.Month == birthday.Month && today.Day < birthday.Day)) ? 1 : 0);
		}
	}
	
	static string Field(IDictionary dict, string key)
	{
		// A missing or null key becomes an empty string, so no profile field is ever null.
		return (dict.Contains(key) && dict[key] != null) ? dict[key].ToString() : string.Empty;
	}
}
