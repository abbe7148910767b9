// Stand-in for Prime31's TwitterAndroid (never signed in here: the login dialog and posts are recorded, never shown or sent).

namespace Prime31
{
	public static class TwitterAndroid
	{
		public static void init(string consumerKey, string consumerSecret) { PluginCalls.Record("TwitterAndroid.init"); }
		public static void showLoginDialog() { PluginCalls.Record("TwitterAndroid.showLoginDialog"); }
		public static void postUpdate(string update) { PluginCalls.Record("TwitterAndroid.postUpdate " + update); }
	}
}
