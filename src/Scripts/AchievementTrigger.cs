/*
 * Reports the assigned achievement when the player enters, then removes this component.
 */
using UnityEngine;

public class AchievementTrigger : MonoBehaviour {
	public Achievements mAchievementToGive;
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) {
			AchievementSystem.ReportStageTrigger(mAchievementToGive);
			Destroy(this);
		}
	}
}
