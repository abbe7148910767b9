using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FlowEvent {
	public string mName;
	public FlowPosition mFlowPosition;
	public int mPriority = 0;
	public int mLevel = 0;
	public float mExpRatio = 0;
	public string mIfNotPref = string.Empty;
	public bool mOnce = true;
	public FlowEventType mType;
	public string mTitle = "Title";
	public string mMessage = "Message";
	public string mYesAndOkText = "Yes/Ok";
	public string mNoText = "No";
	public FlowEventAction mYesAndOkAction;
	public FlowEventAction mNoAction;
	public string mSetPref = string.Empty;
	
	// For Open Graph
	public FlowOpenGraph mOpenGraphType;
	public string mOpenGraphHook = string.Empty;
	
	// For Achievement
	public Achievements mAchievement;
	
	/// <summary>
	/// This has a side effect. A once-only event is marked as shown in PlayerPrefs before it is
	/// displayed. The key uses the array index, so reordering mFlowEvents changes which events
	/// count as seen. mLevel 0 matches any level, and mExpRatio 0 means no threshold.
	/// </summary>
	public bool CheckConditions(FlowPosition position, int level, float expRatio, int arrayIndex) {
		// No match?
		if (position != mFlowPosition)
			return false;		
		
		// Level match?
		if (mLevel != 0 && mLevel != level)
			return false;
		
		// Exp Ratio match?
		if (expRatio < mExpRatio && mExpRatio > 0)
			return false;	
		
		// Do not activate if this is Pref is on.
		if (mIfNotPref != string.Empty && PlayerPrefs.GetInt(mIfNotPref, 0) == 1)
			return false;
		
		// Only once!
		if (mOnce) {
			if (PlayerPrefs.GetInt("FlowE_" + arrayIndex.ToString(), 0) == 1) {
				return false;
			}
			PlayerPrefs.SetInt("FlowE_" + arrayIndex.ToString(), 1);
		}
		
		return true;
	}
	
	/// <summary>
	/// Sorts by descending priority. List.Sort is not stable, so equal priorities have no fixed
	/// order.
	/// </summary>
	public static int Sorting(FlowEvent x, FlowEvent y) {
		// By Priority!
		return y.mPriority.CompareTo(x.mPriority);
	}
}

/// <summary>
/// This scripts dictates the flow of the overall game, from scene to scene, 
/// and what event it should trigger at what time. It itself does not display popups, it just
/// says 'display this at this time', and its the other scripts' roles to exactly do that.
/// 
/// Flow positions:
/// - Start Game
/// - Enter Store (with delay)
/// - Level Up
/// - Boss Ready
/// - End Screen (with delay)
/// </summary>
public class FlowManager : MonoBehaviour {
	static FlowManager Local;
	public FlowEvent[] mFlowEvents;
	static List<FlowEvent> mQueue = new List<FlowEvent>();
	static bool mWaiting = false;
	// message at store timer
	static float mShopTimer = 0;
	static float mEndScreenTimer = 0;
	public UIRadioBtn whenGoToShopMarkThis = null;
	
	// Yes and Okay is only used when there are only 1 choice. So just share.
	static FlowEventAction mYesOkAction = FlowEventAction.None;
	static FlowEventAction mNoAction = FlowEventAction.None;
	/// <summary>
	/// Local is set in Awake; static calls before that have no instance to read.
	/// </summary>
	static FlowEvent[] mEvents {
		get {
			return Local.mFlowEvents;
		}
	}
	
	void Awake() {
		Local = this;
	}
	
	void Start() {
		StartGame();
	}
	
	static void AddEvents(FlowPosition pos) {
		int level = Progression.Level;
		float expRatio = Progression.ExpToLevelRatio;
		for(int i = 0; i < mEvents.Length; ++i) {
			if (mEvents[i].CheckConditions(pos, level, expRatio, i)) {
				mQueue.Add(mEvents[i]);
			}
		}
		// Events still waiting in the queue are re-sorted together with the new ones.
		mQueue.Sort(FlowEvent.Sorting);
		NextEvent();
	}
	
	public static void NextEvent() {
		if (mQueue.Count == 0) {
			OutOfEvents();
			return;
		}
		
		// The game stays paused for popups. The non-popup types unpause themselves in DoEvent.
		GUIAccess.SetPause(true);
		DoEvent(mQueue[0]);
	}

	private static void DoEvent(FlowEvent e) {
		bool ok = true;
		// If a popup cannot be shown, ok is false. The event stays at the head and Update retries
		// it every frame.
		switch(e.mType) {
		case FlowEventType.Ok:
			ok = EZGUIPopups.DisplayOKPopupST(e.mTitle, e.mMessage, e.mYesAndOkText, NextEvent);
			break;
		case FlowEventType.YesNo:
			ok = EZGUIPopups.DisplayYesNoPopupST(e.mTitle, e.mMessage, e.mYesAndOkText, e.mNoText, ClickYes, ClickNo);
			break;
		case FlowEventType.Notification:
			EZGUIPopups.QueueNote(EZGUIPopups.NoteImportance.DEFCON_3, e.mMessage);
			GUIAccess.SetPause(false);
			break;
		case FlowEventType.OpenGraph:
			switch(e.mOpenGraphType) {
			case FlowOpenGraph.DefeatBoss:
				OpenGraphCentral.DefeatBossST(e.mOpenGraphHook, (GlobalAccess.LevelDifficulty == LevelDifficulties.Hard));
				break;
			case FlowOpenGraph.CompleteChapter:
				OpenGraphCentral.CompleteChapterST(e.mOpenGraphHook);
				break;
			}
			GUIAccess.SetPause(false);
			break;
		case FlowEventType.Achievement:
			AchievementSystem.ReportTrigger(e.mAchievement);
			GUIAccess.SetPause(false);
			break;
		}
		
		
		// If a pref is set, set it now!
		if (ok) {
			if (e.mSetPref != string.Empty) {
				PlayerPrefs.SetInt(e.mSetPref, 1);
				PrefStateManager.ForceUpdate();
			}
			// Actions are held statically for ClickYes and ClickNo. An Ok popup calls NextEvent
			// directly, so its mYesAndOkAction never runs.
			mYesOkAction = e.mYesAndOkAction;
			mNoAction = e.mNoAction;
			mQueue.RemoveAt(0);
			mWaiting = false;
			// No popup answers a note, an Open Graph post or an achievement: go on to the next event now.
			if (e.mType != FlowEventType.Ok && e.mType != FlowEventType.YesNo)
				NextEvent();
		}
		else {
			mWaiting = true;
		}
	}
	
	void Update() {
		if (mWaiting) {
			NextEvent();
		}
		
		// Each timer fires its position once, on the frame it crosses zero.
		if (mShopTimer > 0) {
			mShopTimer -= Time.deltaTime;
			if (mShopTimer <= 0) {
				AddEvents(FlowPosition.EnterStore);
			}
		}

		if (mEndScreenTimer > 0) {
			mEndScreenTimer -= Time.deltaTime;
			if (mEndScreenTimer <= 0) {
				AddEvents(FlowPosition.EndScreen);
			}
		}

	}
	
	static void OutOfEvents() {
		GUIAccess.SetPause(false);
	}
	
	public static void ClickYes() {
		DoAction(mYesOkAction);
	}
	
	public static void ClickNo() {
		DoAction(mNoAction);
	}
	
	/// <summary>
	/// Every action ends with NextEvent. After SkipRemaningEvents this finds the queue empty and
	/// unpauses.
	/// </summary>
	private static void DoAction(FlowEventAction action) {
		switch(action) {
		case FlowEventAction.None: break;
		case FlowEventAction.StartTutorial:
			EZGUIController.Local.StartTutorial();
			break;
		case FlowEventAction.ToPlay:
			EZGUIController.Local.GoToPlayFromStory();
			break;
		case FlowEventAction.ToShop:
			EZGUIController.Local.GoToShopActual();
			if (Local.whenGoToShopMarkThis != null)
				Local.whenGoToShopMarkThis.Value = true;
			break;
		case FlowEventAction.SetCausual:
			OptionsController.SetDifficulty(LevelDifficulties.Moderate);
			Debug.Log("To Causual");
			break;
		case FlowEventAction.SetHardcore:
			OptionsController.SetDifficulty(LevelDifficulties.Hard);			
			Debug.Log("To Hardcore");
			break;
		case FlowEventAction.SkipRemaningEvents:
			mQueue.Clear();
			break;
		case FlowEventAction.RateOnStore:
			break;
		}
		NextEvent();
	}
	
	public static void StartGame() {
		AddEvents(FlowPosition.StartGame);
	}
	
	/// <summary>
	/// A running countdown is not restarted. A time of zero or less never triggers EnterStore.
	/// </summary>
	public static void EnterStoreIn(float time) {
		if (mShopTimer <= 0)
			mShopTimer = time;
		
		FunnelFlagAnalytics.ReportStoreVisit();
	}

	public static void LevelUp() {
		AddEvents(FlowPosition.LevelUp);
		FunnelFlagAnalytics.LevelUp();
	}
	
	public static void BossReady() {
		AddEvents(FlowPosition.BossReady);
	}

	public static void EndScreen(float delay) {
		if (mEndScreenTimer <= 0)
			mEndScreenTimer = delay;
	}
}
