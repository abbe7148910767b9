// Stand-in for Unity's UnityEngine.Input and Touch (Unity is not rebuilt here); the host holds keys, buttons and touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static partial class Input
	{
		static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>(), sNow = new HashSet<KeyCode>(), sDown = new HashSet<KeyCode>();
		static readonly bool[] sMouseHeld = new bool[3], sMouseNow = new bool[3], sMouseDown = new bool[3], sMouseUp = new bool[3];
		static Touch[] sTouches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])sTouches.Clone(); } }

		public static bool GetKey(KeyCode key) { return sNow.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		public static bool GetMouseButton(int button) { return sMouseNow[button]; }
		public static bool GetMouseButtonDown(int button) { return sMouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return sMouseUp[button]; }
		public static bool anyKeyDown { get { return sDown.Count > 0 || sMouseDown[0] || sMouseDown[1] || sMouseDown[2]; } }

		// Host hooks (not Unity API).
		public static void SetKeyForHost(KeyCode key, bool down) { if (down) sHeld.Add(key); else sHeld.Remove(key); }
		public static void SetMouseForHost(int button, bool down, Vector3 position) { sMouseHeld[button] = down; mousePosition = position; }
		public static void SetTouchesForHost(params Touch[] touches) { sTouches = touches ?? new Touch[0]; }

		/// <summary>
		/// Not Unity's. The host calls this once per frame, after the Set…ForHost calls. Held keys
		/// and buttons become visible to GetKey, GetMouseButton and the Down/Up checks only here,
		/// and each edge lasts until the next call.
		/// </summary>
		public static void BeginFrameForHost()
		{
			sDown.Clear();
			foreach (KeyCode k in sHeld) if (!sNow.Contains(k)) sDown.Add(k);
			sNow.Clear(); sNow.UnionWith(sHeld);
			for (int i = 0; i < 3; i++)
			{
				sMouseDown[i] = sMouseHeld[i] && !sMouseNow[i];
				sMouseUp[i] = !sMouseHeld[i] && sMouseNow[i];
				sMouseNow[i] = sMouseHeld[i];
			}
		}

		public static void ResetForHost()
		{
			sHeld.Clear(); sNow.Clear(); sDown.Clear();
			for (int i = 0; i < 3; i++) sMouseHeld[i] = sMouseNow[i] = sMouseDown[i] = sMouseUp[i] = false;
			sTouches = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}
}
