// Stand-in for EZGUI's UIStateToggleBtn (EZGUI is not rebuilt here).

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] stateNames = { "On", "Off" };
	int curStateIndex;

	public string StateName { get { return curStateIndex < stateNames.Length ? stateNames[curStateIndex] : null; } }

	public void SetToggleState(int s)
	{
		if (stateNames.Length == 0) return;
		curStateIndex = ((s % stateNames.Length) + stateNames.Length) % stateNames.Length;
	}

	public void SetToggleState(string stateName)
	{
		int i = System.Array.IndexOf(stateNames, stateName);
		if (i >= 0) SetToggleState(i);
	}

	public int ToggleState()
	{
		SetToggleState(curStateIndex + 1);
		ValueChanged();
		return curStateIndex;
	}

	protected override void Tapped() { ToggleState(); }
}
