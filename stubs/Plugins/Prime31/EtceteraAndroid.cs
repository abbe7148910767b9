// Stand-in for Prime31's EtceteraAndroid (native Android dialogs and composers: recorded, never shown).

public static class EtceteraAndroid
{
	/// <summary>
	/// Records only the title; Prime31's version shows a rating prompt.
	/// </summary>
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, string packageName, bool isAmazonAppStore)
	{
		PluginCalls.Record("EtceteraAndroid.askForReview " + title);
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML) { PluginCalls.Record("EtceteraAndroid.showEmailComposer " + subject); }
	public static void showSMSComposer(string body) { PluginCalls.Record("EtceteraAndroid.showSMSComposer " + body); }
}
