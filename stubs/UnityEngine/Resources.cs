// Stand-in for Unity's UnityEngine.Resources (Unity is not rebuilt here): art that is not here loads as a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Resources
	{
		static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (path != null && sAssets.TryGetValue(path, out asset) && asset != null) return asset;
			GameObject go = new GameObject(path == null ? "" : path.Substring(path.LastIndexOf('/') + 1));
			Engine.MakeAsset(go);
			return go;
		}

		public static void UnloadUnusedAssets() { }

		// Host hook (not Unity API): what Load returns for this path (a prefab made with Engine.MakeAsset, a Texture2D, an AudioClip, ...).
		public static void AddForHost(string path, Object asset) { sAssets[path] = asset; }
	}
}
