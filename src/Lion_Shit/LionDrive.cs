/*
 * Editor debug panel. Each public bool works as a one-shot button that OnDrawGizmos checks, clears
 * and acts on. The actions rewrite the saved level and unlock flags, add to or zero both
 * currencies, log progress and achievements, and reset selected PlayerPrefs keys or all of them.
 * The numeric fields supply the values those actions use. Actions run in the listed order within
 * one call, so clearing all PlayerPrefs happens before the portal and boss reward actions.
 */
using UnityEngine;

public class LionDrive : MonoBehaviour {

	public int mLevel = 0;
	public float mXP_TO_PLAYER = 0;

	public bool ACTIVATE_LION_DRIVE = false;

	public int ACQUIRE_CURRENCY = 0;
	public int ACQUIRE_PREMIUM = 0;

	public bool DISREGARD_FEMALE = false;
	public bool REGARD_FEMALE = false;
	public bool WHAT_IS_POWER_LEVEL = false;

	public bool PRINT_ACHIEVEMENTS = false;
	public bool PURGE_ACHIEVEMENTS = false;

	public bool PURGE_RANDOM_WEAPONS_AND_ARMORS = false;

	public bool PURGE_ANALYTICS = false;

	public bool PURGE_BOSS_PROGRESS = false;

	public bool PURGE_NEXT_CHAPTER_POPUP = false;

	public bool GIVE_PORTAL = false;

	public bool CLEAR_EDITOR_PLAYERPREFS = false;

	public int BOSS_REWARD_INDEX = 0;
	public bool GIVE_BOSS_REWARD = false;

	/// <summary>
	/// Runs when the editor draws gizmos, so a ticked box takes effect on the next repaint;
	/// resetting each flag first stops its action from repeating every frame.
	/// </summary>
	void OnDrawGizmos(){
		if(ACTIVATE_LION_DRIVE){
			ACTIVATE_LION_DRIVE = false;
			// Levels are clamped to 1..100 before saving, so an entered 0 is stored as 1.
			mLevel = Mathf.Clamp(mLevel,1,100);
			PlayerPrefs.SetInt("PLevel",mLevel);
			PlayerPrefs.SetFloat("PExp",mXP_TO_PLAYER);
			PlayerPrefs.SetInt("LevelUpDialogShouldHappen",666);

			// Unlock flags follow the level: level 4 sets textfieldOFF and BossScreenOFF to 1 and
			// Spakk2 and Jetpack1 to 0.
			if(mLevel <= 1){
				PlayerPrefs.SetInt("textfieldOFF",0);
			}
			if(mLevel >= 2){
				PlayerPrefs.SetInt("textfieldOFF",1);
			}

			if(mLevel >= 3){
				PlayerPrefs.SetInt("BossScreenOFF",1);
			}
			else{
				PlayerPrefs.SetInt("BossScreenOFF",0);
			}

			if(mLevel >= 5){
				PlayerPrefs.SetInt("Spakk2",1);
			}
			else{
				PlayerPrefs.SetInt("Spakk2",0);
			}

			if(mLevel >= 10){
				PlayerPrefs.SetInt("Jetpack1",1);
			}
			else{
				PlayerPrefs.SetInt("Jetpack1",0);
			}
		
			Debug.Log("YOU HAVE LION DRIVED TO LEVEL " + mLevel);
		}

		if(DISREGARD_FEMALE){
			DISREGARD_FEMALE = false;
			// Adds rather than sets, so each press accumulates the amounts again.
			GUIAccess.SpaceDollars += ACQUIRE_CURRENCY;
			GUIAccess.PremiumCash += ACQUIRE_PREMIUM;
			Debug.Log("YOU HAVE ACQUIRED " + ACQUIRE_CURRENCY + " TROIDS AND " + ACQUIRE_PREMIUM + " PREMIUMS");
		}

		if(REGARD_FEMALE){
			REGARD_FEMALE = false;
			GUIAccess.SpaceDollars = 0;
			GUIAccess.PremiumCash = 0;
			Debug.Log("YOU HAVE LOST ALL YOUR CASH");
		}

		if(WHAT_IS_POWER_LEVEL){
			WHAT_IS_POWER_LEVEL = false;
			// The troid count comes straight from the "Troid" key, not from GUIAccess.
			Debug.Log("YOUR POWER LEVEL IS " + Progression.Level + " AND YOU HAVE " + PlayerPrefs.GetInt("Troid") + " TROIDS");
		}

		if(PRINT_ACHIEVEMENTS){
			PRINT_ACHIEVEMENTS = false;
			Debug.Log("THESE ARE THE THINGS YOU HAVE ACHIEVED: " + AchievementSystem.PrintAllAchievements());
		}

		if(PURGE_ACHIEVEMENTS){
			PURGE_ACHIEVEMENTS = false;
			AchievementSystem.ResetAll();
			Debug.Log("ALL ACHIEVEMENTS ARE PURGED FROM EXISTANCE");
		}

		if(PURGE_RANDOM_WEAPONS_AND_ARMORS){
			PURGE_RANDOM_WEAPONS_AND_ARMORS = false;
			// Zeroes the owned counts and two further keys for random weapons and armors.
			PlayerPrefs.SetInt("OwnedRWeps",0);
			PlayerPrefs.SetInt("OwnedRArms",0);
			PlayerPrefs.SetInt("GMWBID",0);
			PlayerPrefs.SetInt("GAMBID",0);
			Debug.Log("ALL OWNED RANDOM WEAPONS AND ARMORS HAVE BEEN PURGED");
		}

		if(PURGE_ANALYTICS){
			PURGE_ANALYTICS = false;
			PlayerPrefs.DeleteKey("FirstBuy");
			PlayerPrefs.DeleteKey("SecondBuy");
			Debug.Log("ANALYTICS HAS BEEN PURGED");
		}

		if(PURGE_BOSS_PROGRESS){
			PURGE_BOSS_PROGRESS = false;
			// Only these story levels and the after-boss dialog flag are reset; other boss
			// progress is untouched.
			PlayerPrefs.SetInt("StoryLevelClearedboss1mini1",0);
			PlayerPrefs.SetInt("StoryLevelClearedboss1main",0);
			PlayerPrefs.SetInt("StoryLevelClearedboss2mini1",0);
			PlayerPrefs.SetInt("StoryLevelClearedboss2mini2",0);
			PlayerPrefs.SetInt("StoryLevelClearedboss1intro",0);
			PlayerPrefs.SetInt("AfterBossDialogShouldHappen",0);
			Debug.Log("ALL BOSS PROGRESS PURGED. (NOT ACTUALLY ALL, JUST FOUR SPECIFIC BOSSES.)");
		}

		if(PURGE_NEXT_CHAPTER_POPUP){
			PURGE_NEXT_CHAPTER_POPUP = false;
			PlayerPrefs.SetInt("HasShownNextChapterPopup_VersionCanadaReleaseChapter01",0);
			Debug.Log("YOU CAN READ THE PREVIEW AGAIN AND GET YOUR HYPE ON");
		}

		if(CLEAR_EDITOR_PLAYERPREFS){
			CLEAR_EDITOR_PLAYERPREFS = false;
			// Deletes every key, including any written by actions above during this same call.
			PlayerPrefs.DeleteAll();
			Debug.Log("All your playerprefs have been cleared (simulated clean install)");
		}

		if(GIVE_PORTAL){
			GIVE_PORTAL = false;
			Debug.Log("GIVING PORTAL!");
			PlayerPrefs.SetInt("textfieldOFF",1);
			// Sets the same flag the level logic sets at level 2 and above, then calls
			// PrefStateManager.ForceUpdate.
			PrefStateManager.ForceUpdate();
		}

		if(GIVE_BOSS_REWARD){
			GIVE_BOSS_REWARD = false;
			// The index is passed to BossRewards.BossDefeated as entered, with no range check
			// here.
			BossRewards.BossDefeated(BOSS_REWARD_INDEX);
			Debug.Log("Gave boss reward: " + BOSS_REWARD_INDEX);
		}
	}
}
