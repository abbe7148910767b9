// The start's input: a key held for a frame, "tap NAME" as a touch on that EZGUI control, "frames N".
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	public static void Command(string line)
	{
		if (line.Length == 0) return;
		string[] w = line.Split(new char[] { ' ' }, 2);
		if (w[0] == "frames") { Engine.Run(int.Parse(w[1])); return; }
		if (w[0] == "tap") { Tap(w[1]); Engine.Step(1f / 30f); return; }
		KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), line, true);
		Input.SetKeyForHost(key, true);
		Engine.Step(1f / 30f);
		Input.SetKeyForHost(key, false);
	}

	/// <summary>Delivers a tap to the live EZGUI control of that name, as EZGUI's UIManager would.</summary>
	public static bool Tap(string name)
	{
		foreach (AutoSpriteControlBase c in (AutoSpriteControlBase[])Object.FindObjectsOfType(typeof(AutoSpriteControlBase)))
		{
			if (c.name != name || !c.gameObject.activeInHierarchy) continue;
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
			ptr.targetObj = c;
			c.OnInput(ref ptr);
			return true;
		}
		Debug.Log("tap: no control named " + name);
		return false;
	}
}
