// Stand-in for Unity's UnityEngine.Time (Unity is not rebuilt here).
namespace UnityEngine
{
	public static partial class Time
	{
		static float sTimeScale = 1f;

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get { return sTimeScale; } set { sTimeScale = value < 0f ? 0f : value; } }

		// Host hooks (not Unity API), called by Engine.
		public static void AdvanceForHost(float dt)
		{
			deltaTime = dt * sTimeScale;
			time += deltaTime;
			// realtimeSinceStartup grows only by the host's steps, unlike Unity, where it follows
			// the wall clock.
			realtimeSinceStartup += dt;
			frameCount++;
		}

		public static void SetDeltaForHost(float dt) { deltaTime = dt; }

		public static void ResetForHost()
		{
			deltaTime = 0f; time = 0f; realtimeSinceStartup = 0f; frameCount = 0;
			sTimeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}
}
