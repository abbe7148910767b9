/*
 * Posts Open Graph actions through MegatroidFacebookHandler when game events happen. The
 * serializable sentence classes each hold an action type, an object type and an object URL, set up
 * per case. OpenGraphCentral keeps tables of them, and its static ST wrappers forward calls to the
 * single instance that Awake stores in Local, so any ST call needs Awake to have run first. Each
 * event method finds its entry by linear search, where the first match wins, then calls
 * PostAction. PostAction posts only when mOpenGraphOn is set and vibrates on success when
 * mOpenGraphVibrate is set; an event with no matching entry posts nothing.
 */
using UnityEngine;

[System.Serializable]
public class OpenGraphSentence {

	/// <summary>
	/// These three strings are passed unchanged to OpenGraphAction, and logs show them as "action
	/// object=url".
	/// </summary>
	public string mTypeOfAction;
	public string mTypeOfObject;
	public string mObjectURL;

	public void PostAction(){
	
		// On() reads the static instance, so posting needs OpenGraphCentral's Awake to have run.
		if(OpenGraphCentral.On()){
	
			// A true result logs the post and may vibrate the device; a false result only logs the
			// failure.
			if(MegatroidFacebookHandler.OpenGraphAction(mTypeOfAction, mTypeOfObject, mObjectURL)){
	
                Debug.Log("Posting OpenGraph action: " + mTypeOfAction + " " + mTypeOfObject + "=" + mObjectURL);
                
				if (OpenGraphCentral.ShouldVibrate())
				{
                    Handheld.Vibrate();
                }
	        
			}
	        else
			{
                Debug.Log("Failed OpenGraph action: " + mTypeOfAction + " " + mTypeOfObject + "=" + mObjectURL);
            }
		}
	}
}

[System.Serializable]
public class BoostSentence {

	/// <summary>
	/// BoughtBooster posts the first entry whose boost type equals the bought one.
	/// </summary>
	public BoostType mBoostType;
	public OpenGraphSentence mSentence;
}

[System.Serializable]
public class BossDefeatSentence {
	
	/// <summary>
	/// Compared with == against the name passed to DefeatBoss, so it must match exactly, including
	/// case.
	/// </summary>
	public string mBossName;
	public OpenGraphSentence mHardcore;
	public OpenGraphSentence mCasual;
}

[System.Serializable]
public class AchievementSentence {
	
	/// <summary>
	/// AchieveAchievement posts the first entry whose enum value equals the achievement.
	/// </summary>
	public Achievements mAchieve;
	public OpenGraphSentence mSentence;
}

[System.Serializable]
public class ChapterSentence {
	
	public string mName;
	public OpenGraphSentence mSentence;
}

[System.Serializable]
public class PremiumSentence {
	
	public string mItemName;
	public OpenGraphSentence mSentence;
}

[System.Serializable]
public class ManufacturerRandoms {
	
	/// <summary>
	/// mManufacturer is tested as a substring of the bought item's name, not as an exact match.
	/// </summary>
	public string mManufacturer;
	public RandomItemSentence[] mRandoms;
}

[System.Serializable]
public class RandomItemSentence {
	
	public string mType;
	/// <summary>
	/// Each keyword is also a substring test on the item name; keywords are ignored when the
	/// manufacturer has exactly one entry.
	/// </summary>
	public string[] mKeywords;
	public OpenGraphSentence mSentence;
}

public class OpenGraphCentral : MonoBehaviour {
	
	/// <summary>
	/// Set by Awake, so the last instance to wake is the one every static wrapper uses.
	/// </summary>
	private static OpenGraphCentral Local;
	
	public bool mOpenGraphOn;
	public bool mOpenGraphVibrate;

	public bool mDoTest = false;
	/// <summary>
	/// Test() posts this sentence under the same On() check as any other post.
	/// </summary>
	public OpenGraphSentence mTest;
	
	//Levels
	public string mLevelUpActionType;
	/// <summary>
	/// Level-up posts share one action type and one object type, and take their URL from
	/// mLevelUpURLs indexed by the level number.
	/// </summary>
	public string mLevelUpObjectType;
	public string[] mLevelUpURLs;
	
	//Lifepods
	public OpenGraphSentence mLifePodUpgrade;
	public OpenGraphSentence mLifePodRefill;
	
	//Boosters
	public BoostSentence[] mBoostSentences;
	
	//Stage Completion
	public OpenGraphSentence mCompleteHardcoreStage;
	public OpenGraphSentence mCompleteCasualStage;
	
	//Boss Defeat
	public BossDefeatSentence[] mBossSentences;
	
	//Achievements
	public AchievementSentence[] mAchieveSentences;
	
	//Chapters
	public ChapterSentence[] mChapterSentences;
	
	//Premiums
	public PremiumSentence[] mPremiumWeaponSentences;
	public PremiumSentence[] mPremiumArmorSentences;
	
	//Random Items
	public ManufacturerRandoms[] mWeaponManufacturerRandoms;
	public ManufacturerRandoms[] mArmorManufacturerRandoms;
	
	void Awake(){
	
		Local = this;
	}
	
	public static bool On()
	{
        return Local.mOpenGraphOn;
    }
    
	public static bool ShouldVibrate()
	{
        return Local.mOpenGraphVibrate;
    }
	
	public void Test(){
	
		mTest.PostAction();
	}
	
	public static void TestST()
	{
        Local.Test();
    }

	/***********************************************/
	/*******************Levels**********************/
	/***********************************************/
	public void ReachedLevel(int level){
		
		// Valid levels run from 0 to Length−1; with 10 URLs, level 10 or −1 returns without
		// posting. Each call builds a new sentence rather than storing one.
		if(level < 0 || level >= mLevelUpURLs.Length){
			return;
		}
		
		OpenGraphSentence sent = new OpenGraphSentence();
		
		sent.mTypeOfAction = mLevelUpActionType;
		sent.mTypeOfObject = mLevelUpObjectType;
		sent.mObjectURL = mLevelUpURLs[level];
		
		sent.PostAction();
	}
	
	public static void ReachedLevelST(int level)
	{
        Local.ReachedLevel(level);
    }
	
	/***********************************************/
	/*******************NeoShop*********************/
	/***********************************************/
	public void UpgradedLifePods(){
		
		// Fixed sentences set in the inspector; PostAction still applies the On() and vibrate
		// settings.
		mLifePodUpgrade.PostAction();
	}
	
	public static void UpgradedLifePodsST()
	{
        Local.UpgradedLifePods();
    }
	
	public void RefilledLifePods(){
		
		mLifePodRefill.PostAction();
	}
	
	public static void RefilledLifePodsST()
	{
        Local.RefilledLifePods();
    }
	
	public void BoughtBooster(BoostType type){
		
		// Linear scan that stops at the first entry of the given boost type.
		for(int i = 0; i < mBoostSentences.Length; i++){
			
			if(mBoostSentences[i].mBoostType == type){
			
				mBoostSentences[i].mSentence.PostAction();
				return;
			}
		}
	}
	
	public static void BoughtBoosterST(BoostType type)
	{
        Local.BoughtBooster(type);
    }
	
	/***********************************************/
	/***************Stage Completion****************/
	/***********************************************/
	public void CompleteStage(bool hardcore){
		
		// Picks one of two fixed sentences by difficulty.
		if(hardcore){
		
			mCompleteHardcoreStage.PostAction();
		}
		else{
			
			mCompleteCasualStage.PostAction();
		}
	}
	
	public static void CompleteStageST(bool hardcore)
	{
        Local.CompleteStage(hardcore);
    }
	
	/***********************************************/
	/*****************Boss Defeat*******************/
	/***********************************************/
	public void DefeatBoss(string bossName, bool hardcore){
		
		// Finds the boss by exact name, then picks its hardcore or casual sentence; only the first
		// matching boss is used.
		for(int i = 0; i < mBossSentences.Length; i++){
			
			if(mBossSentences[i].mBossName == bossName){
			
				if(hardcore){
		
					mBossSentences[i].mHardcore.PostAction();
				}
				else{
					
					mBossSentences[i].mCasual.PostAction();
				}
				return;
			}
		}

	}
	
	public static void DefeatBossST(string bossName, bool hardcore)
	{
        Local.DefeatBoss(bossName, hardcore);
    }
	
	/***********************************************/
	/*******************Achievements****************/
	/***********************************************/
	public void AchieveAchievement(Achievements achievement){
		
		// Stops at the first entry for the achievement.
		for(int i = 0; i < mAchieveSentences.Length; i++){
			
			if(mAchieveSentences[i].mAchieve == achievement){
			
				mAchieveSentences[i].mSentence.PostAction();
				return;
			}
		}
	}
	
	public static void AchieveAchievementST(Achievements achievement)
	{
        Local.AchieveAchievement(achievement);
    }
	
	/***********************************************/
	/***************Chapter Completion**************/
	/***********************************************/
	public void CompleteChapter(string chapterName){
		
		// Exact chapter-name match, first entry wins.
		for(int i = 0; i < mChapterSentences.Length; i++){
			
			if(mChapterSentences[i].mName == chapterName){
			
				mChapterSentences[i].mSentence.PostAction();
				return;
			}
		}
	}
	
	public static void CompleteChapterST(string chapterName)
	{
        Local.CompleteChapter(chapterName);
    }
	
	/***********************************************/
	/***************Premium Weapons*****************/
	/***********************************************/
	public void BoughtPremiumWeapon(string weaponName){
		
		// Exact item-name match on the premium weapon table, first entry wins.
		for(int i = 0; i < mPremiumWeaponSentences.Length; i++){
			
			if(mPremiumWeaponSentences[i].mItemName == weaponName){
			
				mPremiumWeaponSentences[i].mSentence.PostAction();
				return;
			}
		}
	}
	
	public static void BoughtPremiumWeaponST(string weaponName)
	{
        Local.BoughtPremiumWeapon(weaponName);
    }
	
	/***********************************************/
	/***************Premium Armor*******************/
	/***********************************************/
	public void BoughtPremiumArmor(string armorName){
		
		// Same lookup as premium weapons, against the armor table.
		for(int i = 0; i < mPremiumArmorSentences.Length; i++){
			
			if(mPremiumArmorSentences[i].mItemName == armorName){
			
				mPremiumArmorSentences[i].mSentence.PostAction();
				return;
			}
		}
	}
	
	public static void BoughtPremiumArmorST(string armorName)
	{
        Local.BoughtPremiumArmor(armorName);
    }
	
	/***********************************************/
	/**************Random Weapons*******************/
	/***********************************************/
	public void BoughtRandomWeapon(string weaponName){
		
		//First we weed out the manufacturers
		for(int i = 0; i < mWeaponManufacturerRandoms.Length; i++){
			
			//if we have the right manufacturer see if we got a single one with no deliniation,
			//else we'll check results against the keywords and find the match.
			if(weaponName.Contains(mWeaponManufacturerRandoms[i].mManufacturer)){
			
				// A manufacturer with exactly one entry posts it without any keyword check. For
				// example, if the name contains the manufacturer and its two entries hold the
				// keywords "Rifle" and "Pistol", a name containing "Pistol" posts the second
				// entry.
				if(mWeaponManufacturerRandoms[i].mRandoms.Length == 1){
				
					mWeaponManufacturerRandoms[i].mRandoms[0].mSentence.PostAction();
					return;
				}
				else{
					
					// Entries and keywords are tried in order and the first hit posts. If none
					// hits, the outer loop goes on to the later manufacturers whose names also
					// appear in the item name.
					for(int j = 0; j < mWeaponManufacturerRandoms[i].mRandoms.Length; j++){
					
						for(int k = 0; k < mWeaponManufacturerRandoms[i].mRandoms[j].mKeywords.Length; k++){
						
							//if we find the match post the action and bail
							if(weaponName.Contains(mWeaponManufacturerRandoms[i].mRandoms[j].mKeywords[k])){
				
								mWeaponManufacturerRandoms[i].mRandoms[j].mSentence.PostAction();
								return;
							}
						}
					}
				}
			}
		}
	}
	
	public static void BoughtRandomWeaponST(string weaponName)
	{
        Local.BoughtRandomWeapon(weaponName);
    }
	
	/***********************************************/
	/**************Random Armor*********************/
	/***********************************************/
	public void BoughtRandomArmor(string armorName){
		
		//First we weed out the manufacturers
		for(int i = 0; i < mArmorManufacturerRandoms.Length; i++){
			
			//if we have the right manufacturer see if we got a single one with no deliniation,
			//else we'll check results against the keywords and find the match.
			if(armorName.Contains(mArmorManufacturerRandoms[i].mManufacturer)){
			
				// Same two-stage lookup as BoughtRandomWeapon, using the armor manufacturer table.
				if(mArmorManufacturerRandoms[i].mRandoms.Length == 1){
				
					mArmorManufacturerRandoms[i].mRandoms[0].mSentence.PostAction();
					return;
				}
				else{
					
					for(int j = 0; j < mArmorManufacturerRandoms[i].mRandoms.Length; j++){
					
						for(int k = 0; k < mArmorManufacturerRandoms[i].mRandoms[j].mKeywords.Length; k++){
						
							//if we find the match post the action and bail
							if(armorName.Contains(mArmorManufacturerRandoms[i].mRandoms[j].mKeywords[k])){
				
								mArmorManufacturerRandoms[i].mRandoms[j].mSentence.PostAction();
								return;
							}
						}
					}
				}
			}
		}
	}
	
	public static void BoughtRandomArmorST(string armorName)
	{
        Local.BoughtRandomArmor(armorName);
    }
}
