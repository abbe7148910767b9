// Stand-in for Unity's UnityEngine.Screen (Unity is not rebuilt here).
namespace UnityEngine
{
	public static partial class Screen
	{
		public static int width { get; } = 480;
		public static int height { get; } = 320;
	}
}
