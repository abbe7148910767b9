// Stand-in for EZGUI's UITextField (EZGUI is not rebuilt here).

public class UITextField : AutoSpriteControlBase
{
	public override string Text
	{
		get { return base.Text; }
		set
		{
			string v = value ?? "";
			if (v == base.Text) return;
			base.Text = v;
			ValueChanged();
		}
	}
}
