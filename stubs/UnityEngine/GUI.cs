// Stand-in for Unity's immediate-mode GUI, GUISkin and GUIStyle (Unity is not rebuilt here; nothing is drawn, no button is ever clicked).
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

		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static string TextField(Rect position, string text) { return text; }
	}
}
