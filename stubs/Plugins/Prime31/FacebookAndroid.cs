// Stand-in for Prime31's FacebookAndroid and its HTTPVerb (never signed in here: no token, dialogs recorded, never shown).

namespace Prime31
{
	public enum HTTPVerb { GET, POST, PUT, DELETE }

	public static class FacebookAndroid
	{
		public static void init() { PluginCalls.Record("FacebookAndroid.init"); }
		public static string getAccessToken() { return string.Empty; }
		public static void loginWithRequestedPermissions(string[] permissions) { PluginCalls.Record("FacebookAndroid.loginWithRequestedPermissions " + string.Join(",", permissions)); }

		public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption)
		{
			PluginCalls.Record("FacebookAndroid.showPostMessageDialogWithOptions " + link + " " + caption);
		}
	}
}
