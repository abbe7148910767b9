/*
 * When the player enters this trigger, it reports the premade stage complete, marks the
 * transition, builds the boss level named by mBossLevelName and refills lives if they are below
 * the maximum.
 */
using UnityEngine;

public class BossTransitionTrigger : MonoBehaviour {
	public string mBossLevelName;
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) {
			FunnelFlagAnalytics.ReportCompletePremade(GlobalAccess.BossName);
			Player.Transitioned = true;
			LootList.ReportTransition();
			GUIAccess.CreateBossLevel(mBossLevelName);
			if(!LivesController.AtMaxLives()) {
				EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, "Life Pods refilled!");
				LivesController.ResetLives();
			}
		}
	}
}
