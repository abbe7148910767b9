// The start's input, what a phone gives the game: a key held for a frame, "tap NAME [N]", "type TEXT", "touch X Y [FRAMES]",
// "drag X1 Y1 X2 Y2 [FRAMES]", "pause", "resume", "frames N". An unknown line is logged and skipped.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	const float FrameTime = 1f / 30f;

	public static void Command(string line)
	{
		if (line.Length == 0) return;
		string[] w = line.Split(new char[] { ' ' }, 2);
		string rest = w.Length > 1 ? w[1].Trim() : "";
		KeyCode key;
		try
		{
			if (w[0] == "frames") Engine.Run(int.Parse(rest));
			else if (w[0] == "tap") { Tap(rest); Engine.Step(FrameTime); }
			else if (w[0] == "type") { TypeText(rest); Engine.Step(FrameTime); }
			else if (w[0] == "touch" || w[0] == "drag") TouchScreen(w[0] == "drag", Array.ConvertAll(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries), float.Parse));
			else if (w[0] == "pause") { Engine.Broadcast("OnApplicationPause", true); Engine.Broadcast("OnApplicationFocus", false); }
			else if (w[0] == "resume") { Engine.Broadcast("OnApplicationPause", false); Engine.Broadcast("OnApplicationFocus", true); Engine.Step(FrameTime); }
			else if (Enum.TryParse(line, true, out key) && Enum.IsDefined(typeof(KeyCode), key))
			{
				Input.SetKeyForHost(key, true);
				Engine.Step(FrameTime);
				Input.SetKeyForHost(key, false);
			}
			else Debug.Log("Unknown line, skipped: " + line);
		}
		catch (Exception e) { Debug.LogException(e); } // as the frame loop logs one; the start goes on
	}

	/// <summary>Delivers a touch to the Nth live EZGUI control of that name ("NAME N"; only a last word that is a number is N),
	/// as EZGUI's UIManager would: PRESS, RELEASE, TAP.</summary>
	public static bool Tap(string name)
	{
		int n, space = name.LastIndexOf(' ');
		if (space > 0 && int.TryParse(name.Substring(space + 1), out n)) name = name.Substring(0, space);
		else n = 1;
		foreach (AutoSpriteControlBase c in (AutoSpriteControlBase[])Object.FindObjectsOfType(typeof(AutoSpriteControlBase)))
		{
			if (c.name != name || !c.gameObject.activeInHierarchy || --n > 0) continue;
			foreach (POINTER_INFO.INPUT_EVENT e in new[] { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.RELEASE, POINTER_INFO.INPUT_EVENT.TAP })
			{
				POINTER_INFO ptr = new POINTER_INFO();
				ptr.evt = e;
				ptr.targetObj = c;
				c.OnInput(ref ptr);
			}
			return true;
		}
		Debug.Log("tap: no live control " + name);
		return false;
	}

	// The phone's keyboard into the live text field: its change handler runs.
	static void TypeText(string text)
	{
		UITextField field = (UITextField)Object.FindObjectOfType(typeof(UITextField));
		if (field == null) { Debug.Log("type: no live text field"); return; }
		field.Text = text;
	}

	// One finger at (X, Y) held for FRAMES frames, or moved from (X1, Y1) to (X2, Y2) over FRAMES frames, then lifted;
	// the mouse and its button 0 follow it, as on a phone.
	static void TouchScreen(bool drag, float[] a)
	{
		int frames = a.Length > (drag ? 4 : 2) ? Math.Max(1, (int)a[drag ? 4 : 2]) : 1;
		Vector2 from = new Vector2(a[0], a[1]), to = drag ? new Vector2(a[2], a[3]) : from, at = from;
		int end = drag ? frames + 1 : frames; // a drag's first frame puts the finger down, then it moves a step a frame
		for (int i = 0; i <= end; i++)
		{
			Vector2 p = from + (to - from) * ((float)Math.Min(i, frames) / frames);
			TouchPhase phase = i == 0 ? TouchPhase.Began : i == end ? TouchPhase.Ended : drag ? TouchPhase.Moved : TouchPhase.Stationary;
			Input.SetTouchesForHost(new UnityEngine.Touch { position = p, deltaPosition = p - at, phase = phase });
			Input.SetMouseForHost(0, i < end, new Vector3(p.x, p.y, 0f));
			at = p;
			Engine.Step(FrameTime);
		}
		Input.SetTouchesForHost();
	}
}
