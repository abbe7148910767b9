/*
 * On application pause, focus or quit, the game is paused through PauseController, all under the
 * same check. The game must be on, with no loading underway or loading screen shown and the player
 * not locked. The isPaused test stops an already paused game from being paused again.
 */
using UnityEngine;

public class GamePauser : MonoBehaviour {
	public PauseController Control;
	public EZGUILoadingScreenController Loading;
	
	Player mPlayer;

	private void OnApplicationPause() {
		if (StateManager.GameOn && 
			!Loading.isLoading && 
			!Loading.gameObject.active && 
			!Player.Locked && 
			!Control.isPaused)
		{
			Control.Pause();
		}
	}
	
	private void OnApplicationFocus() {
		if (StateManager.GameOn && 
			!Loading.isLoading && 
			!Loading.gameObject.active  && 
			!Player.Locked && 
			!Control.isPaused)
		{
			Control.Pause();
		}
	}
	
	private void OnApplicationQuit() {
		if (StateManager.GameOn &&
			!Loading.isLoading &&
			!Loading.gameObject.active &&
			!Player.Locked &&
			!Control.isPaused)
		{
			Control.Pause();
		}
	}
}
