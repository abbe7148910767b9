/*
 * Awards achievements and keeps them in PlayerPrefs. Stage triggers queued by ReportStageTrigger
 * wait in a static list until EndLevel. EndLevel registers them, then awards more based on deaths,
 * difficulty, running loot totals and running checkpoint totals. Register stores a flag keyed by
 * the enum's integer value, so each achievement reaches the external calls once until ResetAll
 * clears the flags. BeginLevel should run when a level starts, because it zeroes the per-level
 * counters that EndLevel adds to the saved totals.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementSystem : MonoBehaviour {
	/// <summary>
	/// Queued stage achievements. A finished non-premade level grants them; a premade level drops
	/// them.
	/// </summary>
	static List<Achievements> mAchieved = new List<Achievements>();
	static int mEnemiesKilled = 0;
	/// <summary>
	/// Checkpoints reached this level. EndLevel adds this count to the saved "AchievedCheckpoints"
	/// total.
	/// </summary>
	static int mCheckPoints = 0;
	public static void BeginLevel() {
		mEnemiesKilled = 0;
		mCheckPoints = 0;
	}
	public static void EndLevel(int deaths, float hpRatio, LootResult lootResult) {
		// Premade levels award nothing, and queued triggers are dropped without being registered.
		if (StateManager.IsPremade) {
			mAchieved.Clear();
			return;
		}
		for(int i = 0; i < mAchieved.Count; i++) {
			Register(mAchieved[i]);
			Debug.Log("AchievementTrigger: " + mAchieved[i].ToString());
		}
		mAchieved.Clear();
		
		Register(Achievements.FirstSteps);
		//no deaths
		if(GlobalAccess.LevelDifficulty == LevelDifficulties.Easy) {
			// Death tiers stack, so fewer deaths earns every looser tier too. On Easy, 1 death
			// gives CloseEnough and MakeDue. Three or more deaths gives none of these on any
			// difficulty.
			if(deaths == 0) {
				Register(Achievements.Survivor);
				Register(Achievements.CloseEnough);
				Register(Achievements.MakeDue);
			} else if(deaths == 1) {
				Register(Achievements.CloseEnough);
				Register(Achievements.MakeDue);
			} else if(deaths == 2) {
				Register(Achievements.MakeDue);
			}
		} else {
			if(deaths == 0) {
				Register(Achievements.Ninja);
				Register(Achievements.Samurai);
				Register(Achievements.HonorBound);
				Register(Achievements.Survivor);
				Register(Achievements.CloseEnough);
				Register(Achievements.MakeDue);
			} else if(deaths == 1) {
				Register(Achievements.Samurai);
				Register(Achievements.HonorBound);
				Register(Achievements.CloseEnough);
				Register(Achievements.MakeDue);
			} else if(deaths == 2) {
				Register(Achievements.HonorBound);
				Register(Achievements.MakeDue);
			}
		}
		//added coins = 10000
		Increase("AchievedCredits", lootResult.Total);
		// The total carries across levels. For example, 4000 stored plus 7000 this level makes
		// 11000, which passes the 10000 check. Passing the same checks in later levels does
		// nothing more, because Register skips achievements already flagged.
		if(Get("AchievedCredits") >= 10000)
			Register(Achievements.Looter);
		//added coins = 100,000
		if(Get("AchievedCredits") >= 100000)
			Register(Achievements.TreasureHunter);
		//added coins = 1,000,000
		if(Get("AchievedCredits") >= 1000000)
			Register(Achievements.Greedy);
		//playing easy
		if(GlobalAccess.LevelDifficulty == LevelDifficulties.Easy)
			Register(Achievements.JustCheckingItOut);
		//playing hard
		if(GlobalAccess.LevelDifficulty == LevelDifficulties.Hard)
			Register(Achievements.HxC);
		//collected all loot
		if(lootResult.Missed == 0 && lootResult.Total != 0)
			Register(Achievements.OohShinies);
		//flawless
		if(deaths == 0 && hpRatio == 1f)
			Register(Achievements.SmoothSailing);
		//checkpoints +100
		Increase("AchievedCheckpoints", mCheckPoints);
		// Like the credit total, this sums mCheckPoints over every finished non-premade level.
		if(Get("AchievedCheckpoints") >= 100)
			Register(Achievements.SaveState);
		//checkpoints +10000
		if(Get("AchievedCheckpoints") >= 10000)
			Register(Achievements.BodyBackup);
	}
	public static void ReportEnemyKilled() {
		mEnemiesKilled++;
	}
	public static void ReportCheckPoint() {
		mCheckPoints++;
	}
	
	static void Increase(string ach) {
		PlayerPrefs.SetInt(ach, PlayerPrefs.GetInt(ach, 0) + 1);
	}
	static void Increase(string ach, int amount) {
		// Reads the stored int, treating a missing key as 0, adds the amount and writes it back.
		PlayerPrefs.SetInt(ach, PlayerPrefs.GetInt(ach, 0) + amount);
	}
	static int Get(string ach) {
		return PlayerPrefs.GetInt(ach);
	}
	
	static void Register(Achievements ach) {
		// A missing or 0 flag means not yet earned. The flag is set to 1 before the external
		// calls, so later calls for the same achievement do nothing.
		if(PlayerPrefs.GetInt("Achievement_" + (int)ach, 0) == 0) {
			PlayerPrefs.SetInt("Achievement_" + (int)ach, 1);
			CallExternalSystem(ach);
		}
	}
	
	static void CallExternalSystem(Achievements ach) {
		Debug.Log("ACHIEVEMENT GET: " + ach.ToString());
		// Each achievement with a case below passes its own fixed id string to Send. Values
		// without a case are only logged and passed to OpenGraphCentral.
		OpenGraphCentral.AchieveAchievementST(ach);
		switch(ach) {
			case Achievements.CrawlWalkRun:				Send("948850"); break;
			case Achievements.WeStartSmall:				Send("948851"); break;
			case Achievements.Tool:						Send("948852"); break;
			case Achievements.EndOfTheBeginning:		Send("948853"); break;
			case Achievements.FirstSteps:				Send("948854"); break;
			case Achievements.Survivor:					Send("948855"); break;
			case Achievements.Ninja:					Send("948856"); break;
			case Achievements.CloseEnough:				Send("948857"); break;
			case Achievements.Samurai:					Send("948858"); break;
			case Achievements.MakeDue:					Send("948859"); break;
			case Achievements.HonorBound:				Send("948860"); break;
			case Achievements.Looter:					Send("948861"); break;
			case Achievements.Greedy:					Send("948862"); break;
			case Achievements.Pacifist:					Send("948863"); break;
			case Achievements.LeaveNoWitnesses:			Send("948864"); break;
			case Achievements.JustCheckingItOut:		Send("948865"); break;
			case Achievements.HxC:						Send("948866"); break;
			case Achievements.OohShinies:				Send("948867"); break;
			case Achievements.BigSpender:				Send("948868"); break;
			case Achievements.SmoothSailing:			Send("948869"); break;
			case Achievements.Underground:				Send("948870"); break;
			case Achievements.SecondHand:				Send("948871"); break;
			case Achievements.DraugerValuedCostumer:	Send("948872"); break;	
			case Achievements.RengricValuedCostumer:	Send("948873"); break;
			case Achievements.MaqwuianValuedCostumer:	Send("948874"); break;
			case Achievements.OrbusValuedCostumer:		Send("948875"); break;	
			case Achievements.GalagicValuedCostumer:	Send("948876"); break;
			case Achievements.Reroll:					Send("948877"); break;
			case Achievements.Collector:				Send("948878"); break;
			case Achievements.WalkInCloset:				Send("948879"); break;
			case Achievements.SaveState:				Send("948880"); break;
			case Achievements.BodyBackup:				Send("948881"); break;
			case Achievements.TTP:						Send("948882"); break;
			case Achievements.OrbitalLaserCannon:		Send("948883"); break;
			case Achievements.TreasureHunter:			Send("948884"); break;
		}
	}
	static void Send(string achievement) {
		// If the player is not authenticated, nothing is reported. The PlayerPrefs flag is already
		// set, so Register will not try again later.
		if(GameCenterBinding.isPlayerAuthenticated()) {
			GameCenterBinding.reportAchievement(achievement, 100f);
		}
	}
	
	public static void ResetAll() {
		// Clears the flags for enum values 0 through 39. The saved credit and checkpoint totals
		// are left as they are.
		for(int i = 0; i < 40; i++) {
			PlayerPrefs.SetInt("Achievement_" + i, 0);
		}
	}
	public static string PrintAllAchievements() {
		string ret = string.Empty;
		// Each earned name is followed by ", ". If nothing is earned, the result is the empty
		// string.
		for(int i = 0; i < 40; i++) {
			if(PlayerPrefs.GetInt("Achievement_"+i, 0) == 1)
				ret += (Achievements)i + ", ";
		}
		return ret;
	}
	
	/// <summary>
	/// Awards right away, unlike ReportStageTrigger, which waits for EndLevel.
	/// </summary>
	public static void ReportTrigger(Achievements achievement){
		Register(achievement);
	}
	
	public static void ReportStageTrigger(Achievements achievement) {
		mAchieved.Add(achievement);
	}
}
