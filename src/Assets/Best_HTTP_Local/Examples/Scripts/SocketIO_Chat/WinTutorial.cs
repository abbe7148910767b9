using UnityEngine;

public class WinTutorial : WinTransition {
	protected override void Done(){
		SmoothFollow2D.Reset();
		StateManager.SetState(StateManager.Access.MainGame,StateManager.MainGameSubStates.Shop);
		EZGUIController.InstantToPlayMenu();
	}
}
