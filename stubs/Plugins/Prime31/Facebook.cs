// Stand-in for Prime31's Facebook plugin: FacebookManager's events and the Facebook graph client (never signed in here).
using System;
using System.Collections.Generic;

// The events fire only when a caller (a test) invokes them.
public static class FacebookManager
{
	public static Action loginSucceededEvent;
	public static Action<string> loginFailedEvent;
	public static Action loggedOutEvent;
	public static Action sessionInvalidatedEvent;
	public static Action dialogCompletedEvent;
	public static Action<string> dialogFailedEvent;
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public void postMessage(string message, Action<string, object> completionHandler)
	{
		PluginCalls.Record("Facebook.postMessage " + message);
		if (completionHandler != null) completionHandler("no valid Facebook session", null);
	}

	public void graphRequest(string path, Prime31.HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		PluginCalls.Record("Facebook.graphRequest " + verb + " " + path);
		if (completionHandler != null) completionHandler("no valid Facebook session", null);
	}
}
