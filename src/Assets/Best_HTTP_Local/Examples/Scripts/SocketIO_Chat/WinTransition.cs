/*
 * Runs the win sequence for the end of a level. One instance, held in Local, stays inactive until
 * Activate turns it on. After mTimeToWin seconds of Update, Done records boss progress and moves
 * to the end screen. On first use Activate creates the object and sets mStartActive, so that the
 * new object's Awake leaves it active.
 */
using UnityEngine;
using System;

public class WinTransition : MonoBehaviour {

    public float mTimeToWin = 1;
	protected float mTimer;
	
	protected static WinTransition Local = null;
	protected static bool mStartActive;
	
	protected virtual void Awake(){
		Local = this;
		if(!mStartActive){
			gameObject.SetActiveRecursively(false);
		}
		// mStartActive is cleared here, so any instance that wakes later hides itself again.
		mStartActive = false;
	}
	protected virtual void Update (){
		mTimer += Time.deltaTime;
		if(mTimer >= mTimeToWin){
			Done();
		}
	}
	protected virtual void Done(){
		SmoothFollow2D.Reset();
		if(StateManager.IsBoss){
			// Progression.DefeatBoss runs only while the stored flag for the lowercased, trimmed
			// boss name is still 0.
			if(PlayerPrefs.GetInt("StoryLevelCleared"+GlobalAccess.BossName.ToLower().Trim(),0) == 0)
				Progression.DefeatBoss();
			FunnelFlagAnalytics.ReportCompletePremade(GlobalAccess.BossName);
		}
		StateManager.ToEndScreen();
		EZGUIController.PlayerFinishedLevel(true);
	}
	public static void Activate(){
		EZGUIFade.FadeTo(Color.black,1.5f);
		if(Local == null){
			mStartActive = true;
			Local = new GameObject("WinTransition").AddComponent<WinTransition>();
			Local.transform.parent = GenerationTable.Root;
		}else{
			Local.gameObject.SetActiveRecursively(true);
		}
	}
	public static void Activate(bool asTutorial){
		if(Local == null){
			mStartActive = true;
			if(asTutorial){
				Local = new GameObject("WinTransition").AddComponent<WinTutorial>();
			}else{
				Local = new GameObject("WinTransition").AddComponent<WinTransition>();
			}
			Local.transform.parent = GenerationTable.Root;
		}else{
			Local.gameObject.SetActiveRecursively(true);
		}
	}
}
