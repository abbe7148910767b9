// Stand-in for Prime31's GameCenterBinding (iOS Game Center; never available here).

public static class GameCenterBinding
{
	/// <summary>
	/// Always false here; Prime31's binding reports the device's Game Center.
	/// </summary>
	public static bool isGameCenterAvailable() { return false; }
	public static bool isPlayerAuthenticated() { return false; }
	public static void authenticateLocalPlayer() { PluginCalls.Record("GameCenter.authenticateLocalPlayer"); }
	public static void showAchievements() { PluginCalls.Record("GameCenter.showAchievements"); }
	public static void reportAchievement(string identifier, float percentComplete) { PluginCalls.Record("GameCenter.reportAchievement " + identifier + " " + percentComplete); }
}
