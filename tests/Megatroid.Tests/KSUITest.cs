using System;
using System.IO;
using UnityEngine;
using Xunit;

public class KSUITest : GameTest
{
	static void Mouse(bool down, float x, float y = 20f)
	{
		Input.SetMouseForHost(0, down, new Vector3(x, y, 0f));
		Engine.Step(1f / 30f);
	}

	// A press and a drag on the KSGUI layout editor's left half.
	static void MouseDrag(float from, params float[] to)
	{
		Mouse(true, from);
		foreach (float x in to) Mouse(true, x);
		Mouse(false, to[to.Length - 1]);
	}

	[Fact]
	public void EditorDragMovesTheLeftKeyAndARadioPressReachesItsHandler()
	{
		Boot();
		MouseDrag(100f, 80f, 60f);
		Assert.Equal(60f, GlobalAccess.LeftKey);
		Assert.Equal(60f, PlayerPrefs.GetFloat("mLeftKey"));

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			Input.SetTouchesForHost(new Touch { position = new Vector2(120f, Screen.height - 35f), phase = TouchPhase.Began });
			Engine.Run(2);
		}
		finally { Console.SetOut(console); Input.SetTouchesForHost(); }
		Assert.Contains("Button down: 1", log.ToString());
		Assert.DoesNotContain("Button down: 0", log.ToString());

		MainScene.Tap("OKButton"); // the welcome popup had the game paused
		Engine.Run(35);
		TextMesh fps = ((KSText)UnityEngine.Object.FindObjectOfType(typeof(KSText))).mMesh;
		Assert.Equal(30f, float.Parse(fps.text, System.Globalization.CultureInfo.InvariantCulture), 1);
	}
}
