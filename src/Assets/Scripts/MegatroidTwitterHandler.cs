using UnityEngine;
using Prime31;

// The game's wrapper over the Prime31 Twitter plugin (Android). Logged in follows the plugin's login events;
// this handler subscribes in Awake so that it hears them before the menus that ask it.
public class MegatroidTwitterHandler : MonoBehaviour
{
	public string ConsumerKey;
	public string ConsumerSecret;
	
	private static bool loggedIn = false;
	
	void Awake()
	{
		TwitterAndroidManager.loginDidSucceedEvent += twitterLogin;
		TwitterAndroidManager.loginDidFailEvent += twitterLoginFailed;
	}
	
	void Start()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			TwitterAndroid.init(ConsumerKey, ConsumerSecret);
		}
	}
	
	void OnDestroy()
	{
		TwitterAndroidManager.loginDidSucceedEvent -= twitterLogin;
		TwitterAndroidManager.loginDidFailEvent -= twitterLoginFailed;
	}
	
	public static bool GetLoggedIn()
	{
		return loggedIn;
	}
	
	public static void ShowLoginDialog()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			TwitterAndroid.showLoginDialog();
		}
	}
	
	// Android has no tweet composer: the message, already shown to the player, is posted as it stands.
	public static void ShowTweetComposer(string message)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			TwitterAndroid.postUpdate(message);
		}
	}
	
	public static void PostUpdate(string message)
	{
		if(loggedIn)
		{
			ShowTweetComposer(message);
		}
	}
	
	void twitterLogin(string username)
	{
		Debug.Log("Logged in to Twitter as " + username);
		loggedIn = true;
	}
	
	void twitterLoginFailed(string error)
	{
		Debug.Log("Twitter login failed: " + error);
		loggedIn = false;
	}
}
