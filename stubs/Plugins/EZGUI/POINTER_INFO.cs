// Stand-in for EZGUI's POINTER_INFO, IUIObject and input/value delegates (EZGUI is not rebuilt here).

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public interface IUIObject
{
	void OnInput(POINTER_INFO ptr);
	void OnInput(ref POINTER_INFO ptr);
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);
