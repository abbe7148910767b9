/*
 * Drives the KSGUI layout editor and several game components through the host's mouse and touch
 * hooks, stepping one thirtieth of a second per input so each press, move and release lands in its
 * own frame. Mouse is the single input step and MouseDrag chains a press, held moves and a release
 * on top of it. The tests then read the global settings, prefs, component fields or captured
 * console output to check key clamping, layout cycling, text wrapping, a state machine's priority
 * switch and a shop list's wrap-around.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class KSUITest : GameTest
{
	static void Mouse(bool down, float x, float y = 20f)
	{
		// Sets the first mouse button's state and position, then steps one frame so the game reads
		// it; y defaults to 20 for every drag here.
		Input.SetMouseForHost(0, down, new Vector3(x, y, 0f));
		Engine.Step(1f / 30f);
	}

	// A press and a drag on the KSGUI layout editor's left half.
	static void MouseDrag(float from, params float[] to)
	{
		// The press comes at from, each x in to is a held move, and the release comes at the last
		// x; to needs at least one value or reading its last element throws.
		Mouse(true, from);
		foreach (float x in to) Mouse(true, x);
		Mouse(false, to[to.Length - 1]);
	}

	[Fact]
	public void EditorDragMovesTheLeftKeyAndARadioPressReachesItsHandler()
	{
		Boot();
		MouseDrag(100f, 80f, 60f);
		// The drag through 80 to 60 leaves the key where the mouse stopped, and the pref is
		// already written without a restart.
		Assert.Equal(60f, GlobalAccess.LeftKey);
		Assert.Equal(60f, PlayerPrefs.GetFloat("mLeftKey"));

		// The console is swapped for a string writer so the handler's printed line can be read;
		// the finally block restores the writer and clears the touches even if a step throws.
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
	}

	[Fact]
	public void LeftAndRightKeysStayInTheirClampAndNeverCross()
	{
		Boot();
		// Screen.width is an int, so these divide as integers: on a 480-wide screen the range is
		// 48 to 192.
		float min = Screen.width / 10, max = Screen.width / 2 - Screen.width / 10;
		MouseDrag(100f, 5f);
		Assert.Equal(min, GlobalAccess.LeftKey);
		// Dragging the left key past the right one pushes both to the maximum, so they end equal
		// and never cross.
		MouseDrag(40f, 230f);
		Assert.Equal(max, GlobalAccess.LeftKey);
		Assert.Equal(max, GlobalAccess.RightKey);
		// A press at 200 takes the right key, and dragging it down to 100 pulls the left key with
		// it.
		MouseDrag(200f, 100f);
		Assert.Equal(100f, GlobalAccess.RightKey);
		Assert.Equal(100f, GlobalAccess.LeftKey);
		MouseDrag(90f, 300f);
		Assert.Equal(100f, GlobalAccess.LeftKey);
	}

	[Fact]
	public void PressesAtTheBottomRightCycleTheJumpAndShootLayouts()
	{
		Boot();
		Assert.True(GlobalAccess.JSLeft && GlobalAccess.JSHorizontal);
		// Each press and release at x 400 steps the layout: left and horizontal, then right and
		// horizontal, then left and vertical.
		MouseDrag(400f, 400f);
		Assert.False(GlobalAccess.JSLeft);
		Assert.True(GlobalAccess.JSHorizontal);
		MouseDrag(400f, 400f);
		Assert.True(GlobalAccess.JSLeft);
		Assert.False(GlobalAccess.JSHorizontal);
		// A press at height 300 lies outside the strip that cycles the layout, so nothing changes.
		Mouse(true, 400f, 300f);
		Assert.True(GlobalAccess.JSLeft);
	}

	[Fact]
	public void CappedTextBreaksEveryTenLettersKeepingThemAll()
	{
		Boot();
		KSText text = (KSText)KSGUI.GetButton(KSGUI.CreateText(new Rect(20, 60, 200, 30), 40));
		text.SetText("SHIELDS RECHARGING", true);
		// "SHIELDS RE" is exactly ten characters, space included, so the break comes after them
		// and no letter is dropped.
		Assert.Equal("SHIELDS RE\nCHARGING", text.mMesh.text);
	}

	[Fact]
	public void AHigherStateEndsTheRunningOneAndItsTimeLineBeginsWithItsFirstAction()
	{
		Boot();
		GameObject walker = new GameObject("Walker");
		// The walker stays inactive until every component and the machine's arrays are set, so
		// nothing runs on a half-built object.
		walker.active = false;
		// Far from the scene so the sensor finds nothing until the cube is placed; without gravity
		// the vertical velocity checked later comes only from the jump.
		walker.transform.position = new Vector3(500f, 500f, 0f);
		walker.AddComponent<Rigidbody>().useGravity = false;
		WeaponTurret gun = walker.AddComponent<WeaponTurret>();
		ActionTurn turn = walker.AddComponent<ActionTurn>();
		turn.mTurretToDisable = gun;
		turn.mTurnTime = 5f;
		ActionTimeLine jump = walker.AddComponent<ActionTimeLine>();
		jump.mActions = new[] { new ATLEvent { mAction = walker.AddComponent<ActionJump>(), mWaitUntilDone = true } };
		SensorSphere ahead = walker.AddComponent<SensorSphere>();
		ahead.mLayers = new LayerMask { value = -1 };
		NeoStateMachine machine = walker.AddComponent<NeoStateMachine>();
		machine.mSensors = new Sensor[] { ahead };
		machine.mActions = new NeoAction[] { turn, jump };
		// "Turn" always holds; "Jump" holds only while sensor 0 fires. The test expects Jump, with
		// the lower mPriority value, to take over once both hold.
		machine.mStates = new[] {
			new NeoState { mName = "Turn", mPriority = 1, mCondition = SensorGroupCondition.AlwaysTrue, mActionIndices = new[] { 0 } },
			new NeoState { mName = "Jump", mPriority = 0, mSensorIndices = new[] { 0 }, mActionIndices = new[] { 1 } } };
		walker.active = true;
		Engine.Run(2);
		Assert.Equal("Turn", machine.mCurrentStateName);
		Assert.False(gun.IsShooting); // the turn holds the gun's fire

		// The cube lies about 1.4 units from the walker, and the mask of -1 has every layer bit
		// set, so the sensor sees it on any layer.
		GameObject.CreatePrimitive(PrimitiveType.Cube).transform.position = new Vector3(499f, 499f, 0f); // something in the sensor's sphere
		Engine.Run(1);
		Assert.Equal("Jump", machine.mCurrentStateName);
		Assert.True(gun.IsShooting); // the turn's end gives it back
		Assert.Equal(7f, walker.rigidbody.velocity.y, 3); // the timeline's first action, the jump, began
	}

	[Fact]
	public void AShopListScrolledAFullRoundShowsItsFirstButtonsAgain()
	{
		Boot();
		KSShopList list = new KSShopList();
		KSButton[] buttons = new KSButton[3];
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i] = new GameObject("ShopButton" + i).AddComponent<KSButton>();
			buttons[i].Create(i);
			list.AddButton(buttons[i]);
		}
		list.Initiate(new Vector3[] { new Vector3(0, 0, 1), new Vector3(100, 0, 1), new Vector3(200, 0, 1) }, null);
		// Moving by 300 scrolls through one full spacing of the three buttons.
		list.Move(300f); // three buttons a hundred apart
		list.ListUpdate();
		// After the full round the list shows buttons 0 and 2 and hides button 1.
		Assert.True(buttons[0].mGameObject.active && buttons[2].mGameObject.active);
		Assert.False(buttons[1].mGameObject.active);
	}
}
