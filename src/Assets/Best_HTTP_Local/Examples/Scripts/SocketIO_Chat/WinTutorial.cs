/*
 * Tutorial finish: when the timer runs out, it resets state and goes straight to the play menu.
 */
using UnityEngine;

public class WinTutorial : WinTransition {
	protected override void Done(){
		SmoothFollow2D.Reset();
		StateManager.SetState(0, 0);
		EZGUIController.InstantToPlayMenu();
	}
}
