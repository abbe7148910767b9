// Stand-in for Unity's UnityEngine.Random (Unity is not rebuilt here).
namespace UnityEngine
{
	public static partial class Random
	{
		static System.Random sRng = new System.Random();

		public static int seed { set { sRng = new System.Random(value); } }
		/// <summary>
		/// Never reaches 1 here, while Unity's value can.
		/// </summary>
		public static float value { get { return (float)sRng.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * (float)sRng.NextDouble(); }
		public static int Range(int min, int max) { return max > min ? sRng.Next(min, max) : min; }
	}
}
