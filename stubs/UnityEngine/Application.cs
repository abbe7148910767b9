// Stand-in for Unity's UnityEngine.Application and AsyncOperation (Unity is not rebuilt here).
using System.IO;

namespace UnityEngine
{
	public partial class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	public static partial class Application
	{
		public static RuntimePlatform platform { get; } = RuntimePlatform.Android; // a phone: the game's editor-only paths (free purchases) stay out of reach
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
		public static bool genuine { get { return false; } }
		public static bool genuineCheckAvailable { get { return true; } }
		public static int loadedLevel { get; private set; }

		// What the game asked for, for the host (not Unity API).
		public static string LastOpenedURLForHost;
		public static bool QuitCalledForHost;
		public static System.Action<string> LoadSceneForHost; // builds a scene the game loads (by name, or by index as LoadLevel asks)

		public static void OpenURL(string url) { LastOpenedURLForHost = url; Debug.Log("OpenURL " + url); }
		public static void Quit() { QuitCalledForHost = true; }
		public static void LoadLevel(int index) // as Unity: the loaded scenes' objects end, then the host builds the level
		{
			loadedLevel = index;
			foreach (GameObject go in Engine.sObjects.ToArray())
				if (go.transform.parent == null) Engine.DestroyNow(go);
			if (LoadSceneForHost != null) LoadSceneForHost(index.ToString());
		}
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { if (LoadSceneForHost != null) LoadSceneForHost(levelName); return new AsyncOperation(); }
	}
}
