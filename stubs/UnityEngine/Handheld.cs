// Stand-in for Unity's UnityEngine.Handheld (Unity is not rebuilt here; the device does not shake).
namespace UnityEngine
{
	public static partial class Handheld
	{
		public static void Vibrate() { }
	}
}
