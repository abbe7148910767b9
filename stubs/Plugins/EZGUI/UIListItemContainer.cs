// Stand-in for EZGUI's UIListItemContainer (EZGUI is not rebuilt here).
using UnityEngine;

public class UIListItemContainer : MonoBehaviour
{
	string mText = "";

	// As EZGUI: the text of the container's first SpriteText, if it has one.
	public string Text
	{
		get { SpriteText st = GetComponentInChildren<SpriteText>(); return st != null ? st.Text : mText; }
		set { SpriteText st = GetComponentInChildren<SpriteText>(); if (st != null) st.Text = value; else mText = value ?? ""; }
	}
}
