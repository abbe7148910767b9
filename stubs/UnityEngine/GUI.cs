// Stand-in for Unity's immediate-mode GUI, GUISkin and GUIStyle (Unity is not rebuilt here; nothing is drawn).
namespace UnityEngine
{
	public partial class GUIStyle
	{
		public TextAnchor alignment { get; set; }
	}

	public partial class GUISkin : Object
	{
		public GUIStyle label { get; set; } = new GUIStyle();
	}

	public static partial class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color contentColor { get; set; } = Color.white;

		// Clicked when the host's mouse button 0 is released over it (GUI space has y downwards).
		public static bool Button(Rect position, string text)
		{
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static string TextField(Rect position, string text) { return text; }
	}
}
