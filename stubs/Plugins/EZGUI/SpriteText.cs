// Stand-in for EZGUI's SpriteText (EZGUI is not rebuilt here).
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	public string Text { get { return text; } set { text = value ?? ""; } }
	public Color Color { get { return color; } set { color = value; } }

	public void SetColor(Color c) { color = c; }
}
