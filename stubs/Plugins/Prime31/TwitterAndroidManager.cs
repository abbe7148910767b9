// Stand-in for Prime31's TwitterAndroidManager events (never signed in here).
using System;

// The events fire only when a caller (a test) invokes them.
public static class TwitterAndroidManager
{
	public static Action<string> loginDidSucceedEvent;
	public static Action<string> loginDidFailEvent;
}
