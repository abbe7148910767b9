// Stand-in for Unity's UnityEngine.Screen (Unity is not rebuilt here).
namespace UnityEngine
{
	public static partial class Screen
	{
		public static int width { get; private set; } = 480;
		public static int height { get; private set; } = 320;

		// Host hook (not Unity API).
		public static void SetSizeForHost(int w, int h) { width = w; height = h; }
	}
}
