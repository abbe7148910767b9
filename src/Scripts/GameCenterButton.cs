using UnityEngine;

/// <summary>
/// Shows the achievements, signing the player in first if needed.
/// </summary>
public class GameCenterButton : MonoBehaviour {
	public void LaunchGameCenter() {
		if (!GameCenterBinding.isGameCenterAvailable())
			return;
		
		if (GameCenterBinding.isPlayerAuthenticated()) {
			GameCenterBinding.showAchievements();
		}
		else {
			GameCenterBinding.authenticateLocalPlayer();
		}
	}
}
