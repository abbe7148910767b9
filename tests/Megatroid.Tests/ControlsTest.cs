/*
 * Tests the touch-controls editor that opens from the pause menu, covering dragged buttons, preset
 * resets, saving across a restart and the first-start choice of preset. EditControls opens the
 * editor, and Drag feeds finger movement to a button as screen touches. Placed maps a preset's 0–1
 * position into the box between SMALL_BOTTOM_LEFT and SMALL_TOP_RIGHT, so expected positions come
 * from the presets themselves. Each test calls Boot before anything else. Restart is expected to
 * rebuild the scene from saved prefs.
 */
using UnityEngine;
using Xunit;

public class ControlsTest : GameTest
{
	/// <summary>
	/// This is looked up again on each use, because Restart builds a new editor and a held
	/// reference would point at the old one.
	/// </summary>
	static ControlsConfigController Editor { get { return (ControlsConfigController)Object.FindObjectOfType(typeof(ControlsConfigController)); } }

	// With the in-game buttons up (as GoToGame shows them in a level), pause and open the controls editor from the pause menu.
	static void EditControls()
	{
		MainScene.Controller.InGameInterface.SetActiveRecursively(true);
		PauseController.TogglePause();
		Assert.True(MainScene.Tap("EditControls"));
		Engine.Step(1f / 30f);
		Assert.True(GameObject.Find("ControlsMenu").active);
	}

	static void TapAndRun(string name)
	{
		Assert.True(MainScene.Tap(name));
		Engine.Run(15);
	}

	// A finger put on the button at world point 'at' and moved by 'step' pixels a frame, as the touch screen reports it.
	static void Drag(Vector3 at, Vector2 step, int frames)
	{
		Camera cam = MainScene.Controller.OrthoGUI;
		// Converts world to screen pixels for the orthographic GUI camera: x over the half-width
		// (orthographicSize * aspect) gives -1..1, then +1 and /2 give 0..1. For example, at.x = 0
		// gives Screen.width / 2, and at.x = orthographicSize * aspect gives Screen.width.
		Vector2 p = new Vector2((at.x / (cam.orthographicSize * cam.aspect) + 1f) / 2f * Screen.width, (at.y / cam.orthographicSize + 1f) / 2f * Screen.height);
		for (int i = 1; i <= frames; i++)
		{
			// The finger is already one step along on frame 1, while deltaPosition stays the same
			// each frame.
			Input.SetTouchesForHost(new Touch { position = p + step * i, deltaPosition = step, phase = TouchPhase.Moved });
			Engine.Step(1f / 30f);
		}
		// Passing no touches lifts the finger and ends the drag.
		Input.SetTouchesForHost();
	}

	static Vector3 Placed(ControlsConfigController cc, Vector3 pos)
	{
		Vector3 a = cc.SMALL_BOTTOM_LEFT.position, b = cc.SMALL_TOP_RIGHT.position;
		// For example, pos (0.5, 0.5) gives the centre of the box; z always comes from the
		// bottom-left marker.
		return new Vector3(Mathf.Lerp(a.x, b.x, pos.x), Mathf.Lerp(a.y, b.y, pos.y), a.z);
	}

	static void AssertNear(Vector3 want, Vector3 got)
	{
		Assert.True(Vector3.Distance(want, got) < 1e-3f, "want " + want + ", got " + got);
	}

	[Fact]
	public void DraggedButtonKeepsItsPlaceAfterARestart()
	{
		Boot();
		EditControls();
		Transform left = MainScene.Controller.LeftButtonCollider.transform;
		Vector3 start = left.position;
		// Three frames of (6, 8) pixels move the finger 18 by 24 pixels, which the assert expects
		// to be more than one world unit on each axis.
		Drag(start, new Vector2(6f, 8f), 3);
		TapAndRun("ControlsDone");
		Vector3 moved = left.position;
		Assert.True(moved.x - start.x > 1f && moved.y - start.y > 1f, "moved to " + moved);

		Restart();
		AssertNear(moved, MainScene.Controller.LeftButtonCollider.transform.position);
	}

	[Fact]
	public void ResetMovesAllFourToThePresetOfTheChosenSize()
	{
		Boot();
		EditControls();
		ControlsConfigController cc = Editor;
		TapAndRun("ControlsTablet");
		TapAndRun("ControlsReset");
		ControlsConfig t = cc.tabletConfig;
		AssertNear(Placed(cc, t.goLeftPos), cc.goLeft.Button.transform.position);
		AssertNear(Placed(cc, t.goRightPos), cc.goRight.Button.transform.position);
		AssertNear(Placed(cc, t.jumpPos), cc.jump.Button.transform.position);
		AssertNear(Placed(cc, t.shootPos), cc.shoot.Button.transform.position);
		Assert.Equal(0.7f, cc.shoot.Button.transform.localScale.x, 4);

		TapAndRun("ControlsPhone");
		TapAndRun("ControlsReset");
		AssertNear(Placed(cc, cc.phoneConfig.jumpPos), cc.jump.Button.transform.position);
		Assert.Equal(1f, cc.jump.Button.transform.localScale.x, 4);
	}

	[Fact]
	public void DraggedButtonsStayApartAndAreKeptInsideTheBox()
	{
		Boot();
		EditControls();
		ControlsConfigController cc = Editor;
		Transform left = cc.goLeft.Button.transform, right = cc.goRight.Button.transform;
		Vector3 leftAt = left.position;
		Drag(right.position, new Vector2(-20f, 0f), 2);
		// Buttons keep at least two collider radii apart, so dragging the right button 40 pixels
		// left pushes the left one away instead of overlapping it.
		Assert.True(Vector3.Distance(left.position, right.position) >= 2f * cc.colliderRadius - 1e-3f);
		Assert.True(left.position.x < leftAt.x, "the left button was not pushed away");

		// While editing, the button may go past the box's corner; once saved and reloaded, it is
		// expected back on SMALL_BOTTOM_LEFT.
		Drag(left.position, new Vector2(-8f, -8f), 3);
		Assert.True(left.position.x < cc.SMALL_BOTTOM_LEFT.position.x && left.position.y < cc.SMALL_BOTTOM_LEFT.position.y);
		TapAndRun("ControlsDone");
		Restart();
		cc = Editor;
		AssertNear(cc.SMALL_BOTTOM_LEFT.position, cc.goLeft.Button.transform.position);
	}

	[Fact]
	public void FirstStartTakesThePresetFromTheOldPhoneControlsSettingThenTheSavedLayoutWins()
	{
		// Set before the first Boot, so no layout is saved yet. The value 2 is expected to pick
		// the tablet preset and store ControlsLarge as 0.
		PlayerPrefs.SetInt("PhoneControls", 2);
		Boot();
		ControlsConfigController cc = Editor;
		AssertNear(Placed(cc, cc.tabletConfig.shootPos), cc.shoot.Button.transform.position);
		Assert.Equal(0.7f, cc.shoot.Button.transform.localScale.x, 4);
		Assert.Equal(0, PlayerPrefs.GetInt("ControlsLarge", -1));

		// Once a layout is saved, a changed old setting is ignored on restart.
		PlayerPrefs.SetInt("PhoneControls", 7);
		Restart();
		cc = Editor;
		AssertNear(Placed(cc, cc.tabletConfig.shootPos), cc.shoot.Button.transform.position);
		Assert.Equal(0.7f, cc.shoot.Button.transform.localScale.x, 4);
	}
}
