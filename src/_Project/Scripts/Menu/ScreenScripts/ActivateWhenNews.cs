/*
 * Shows its object and children only when there is new news and no game is running.
 */
using UnityEngine;

public class ActivateWhenNews : MonoBehaviour {
	void OnEnable()
	{
		gameObject.SetActiveRecursively( NewsMenuController.NewNews() && !StateManager.GameOn );
	}
}
