// Stand-in for Prime31's W3i offer-wall plugin for Android (no offers, no balance here).
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class W3iAndroid
	{
		public static void init(int appId, string publisherId, string appName, string packageName, bool enableLogging) { PluginCalls.Record("W3iAndroid.init " + appId); }
		public static void showOfferWall() { PluginCalls.Record("W3iAndroid.showOfferWall"); }
		public static void showFeaturedApp() { PluginCalls.Record("W3iAndroid.showFeaturedApp"); }
		public static void redeemCurrency() { PluginCalls.Record("W3iAndroid.redeemCurrency"); }
		public static void upgradeMyApp(string currencyName, int amount) { PluginCalls.Record("W3iAndroid.upgradeMyApp " + currencyName + " " + amount); }
		public static void rateMyApp(string currencyName, int amount) { PluginCalls.Record("W3iAndroid.rateMyApp " + currencyName + " " + amount); }
	}

	// The events fire only when a caller (a test) invokes them.
	public static class W3iAndroidManager
	{
		public static Action<List<W3iBalance>> onRedeemEvent;
		public static Action<bool> userPerformedActionEvent;
	}

	public class W3iBalance
	{
		public string amount;
		public string displayName;
	}
}
