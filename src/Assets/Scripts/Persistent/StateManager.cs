using UnityEngine;
using System;

/// <summary>
/// Manages the global GameState (i.e. what 'scene' is active).
/// Most objects will not need to call anything from here, but it is
/// available for cases that they will.
/// </summary>
public class StateManager : MonoBehaviour {
	
	/// <summary>
	/// The Game Root object
	/// </summary>
	public GameObject Game;
	
	/// <summary>
	/// The Menu Root object
	/// </summary>
	public GameObject Menu;
	
	/// <summary>
	/// The weapon factory.
	/// </summary>
	public GameObject mWeaponFactory;
	
	/// <summary>
	/// The armor factory.
	/// </summary>
	public GameObject mArmorFactory;
	
	/// <summary>
	/// Static so the static SetState can toggle them. GetComponentsInChildren includes the root
	/// itself but skips inactive children, so objects inactive at capture time are never toggled.
	/// </summary>
	private static GameObject[] mGame;
	private static GameObject[] mMenu;
	
	/// <summary>
	/// If we have been initiated..
	/// </summary>
	private bool mInitiated;
	
	/// <summary>
	/// Virtual level override, used for retrying boss.
	/// </summary>
	public static int VirtualLevel = -1;
	
	/// <summary>
	/// The state of the current BitGame.
	/// Legal states: 0-Menu, 1-Game, 2-Endscreen
	/// </summary>
	private static int mCurrentState = -1;
	
	private static bool mDoGC = false;
	
	private static bool mGameLoaded = false;
	
	/// <summary>
	/// Is the game activly played?
	/// </summary>
	public static bool GameOn { get; private set; }
	
	public static void NeverUseThisFunctionUnlessYouAreMe() {
		GameOn = true;
	}
	
	/// <summary>
	/// Are we currently on a boss? (This is set in Progression.)
	/// </summary>
	public static bool IsBoss { get; set; }
	/// <summary>
	/// Are we currently preparing for a boss stage? (This is set in Progression.)
	/// </summary>
	public static bool IsPreBossStage { get; set; }
	
	/// <summary>
	/// Are we currently in the main menu?
	/// </summary>
	public static bool InMainMenu { get; private set; }
	
	/// <summary>
	/// Is the Game fully loaded?
	/// </summary>
	public static bool GameLoaded { get { return mGameLoaded; } }
	
	/// <summary>
	/// If set to true, the game will load a prestored stage seed rather than generate a random one.
	/// </summary>
	public static bool IsPremade { get; set; }
	
	/// <summary>
	/// Needed by the static SetState for the factory objects and by the delayed cleanup;
	/// SetState(int, int) requires a StateManager to have run Awake.
	/// </summary>
	private static StateManager Local;

	private void Awake() {
		Local = this;
		
		EZGUIFade.FadeTo(Color.black, 0);
		
		// Extract list from Game
		if (Game != null) {
			// Game may be unset when its root is loaded later; GameLoadComplete fills mGame then.
			Transform[] gameTransforms = Game.GetComponentsInChildren<Transform>();
			mGame = new GameObject[gameTransforms.Length];
			for (int i = 0; i < mGame.Length; i++) {
				mGame[i] = gameTransforms[i].gameObject;
			}
		}
		
		// Extract list from Menu
		
		Transform[] menuTransforms = Menu.GetComponentsInChildren<Transform>();
		mMenu = new GameObject[menuTransforms.Length];
		for (int i = 0; i < mMenu.Length; i++) {
			mMenu[i] = menuTransforms[i].gameObject;
		}
		mInitiated = false;
		// Start in Menu State
		SetState(0, false);
		// Everything is hidden before the menu root is shown.
		SetState(1, false);
		SetState(2, false);
		SetState(0, true);
		
		GlobalAccess.CheckFirstTime();
		InMainMenu = true;
	}
	
	void OnApplicationPause(bool pause) {
		if (pause) {
			UnloadAndClean();
		}
		if (!pause) {
			UnloadAndClean();
			FunnelFlagAnalytics.ReportBootUp();
		}
	}
	
	/// <summary>
	/// Finalizes the loading.
	/// </summary>
	/// <param name='game'>
	/// The Game object
	/// </param>
	public static void GameLoadComplete(GameObject game) {
		
		game.SetActiveRecursively(true);
		
		// Extract list from Game
		Transform[] gameTransforms = game.GetComponentsInChildren<Transform>();
		mGame = new GameObject[gameTransforms.Length];
		for (int i = 0; i < mGame.Length; i++) {
			mGame[i] = gameTransforms[i].gameObject;
		}
		
		SetState(1, false);
		mGameLoaded = true;
		UnloadAndClean();
	}
	
	void Update () {
	
		if (!mInitiated) {
			mInitiated = true;
			// On the first frame, enters the menu through the full path (music, fade, queued
			// messages), which the toggles in Awake skip.
			SetState(0, 0);
		}
	}
	
	void LateUpdate() {
		// Requests are merged, so any number within one frame cause a single GC.Collect.
		if (!mDoGC) {return;}
		mDoGC = false;
		System.GC.Collect();
	}
	/// <summary>
	/// Gets the state of the current BitGame.
	/// </summary>
	/// <value>
	/// the state; The game state.
	/// </value>
	public static int CurrentState { get { return mCurrentState; } }
	
	/// <summary>
	/// Sets the state of the game.
	/// </summary>
	/// <param name="state"> The new game state;
	/// 0 = Menu, 1 = Game (normal), 2 = Endscreen, 3 = Game (test). </param>
	/// <param name="toScene"> Target scene (not used). </param>
	public static void SetState(int state, int toScene) {
		mCurrentState = state;
		
		LevelRestorer.PrepareForNew();
		
		if (state == 0) {
			GamePlayAnalytics.Send();
		} 
		
		// Both normal and test games count as played; the factory objects are hidden while a game
		// runs.
		GameOn = (state == 1 || state == 3);
		
		// WasBoss carries only into the end screen. IsBoss and IsPreBossStage are reset on every
		// state change, so Progression must set them after entering the game.
		if (IsBoss && state == 2) {
			GUIAccess.WasBoss = true;
		} else {
			GUIAccess.WasBoss = false;
		}
		IsBoss = false;
		IsPreBossStage = false;
		InMainMenu = state == 0;
		
		Local.mWeaponFactory.active = !GameOn;
		Local.mArmorFactory.active = !GameOn;
		
		SmoothFollow2D.Reset();
		
		switch (state) {
		case 1: // Game (normal)
			if (VirtualLevel == -1) {
				Progression.StageLevel = Progression.Level;
			} else {
				Progression.StageLevel = Progression.Level;
				VirtualLevel = -1;
			}
			SetState(0, false);
			SetState(1, true);
			SetState(2, false);
			DestroyStage();
			GenerationTable.Activate(false);
			break;
		case 3: // Game (test)
			SetState(0, false);
			SetState(1, true);
			SetState(2, false);
			DestroyStage();
			GenerationTable.Activate(true);
			break;
		case 0: // Menu
			EZGUIFade.FadeTo(Color.black, 0);
			SetState(0, true);
			SetState(1, false);
			SetState(2, false);
			DestroyStage();
			MusicManager.LoadMusic("menu_music");
			MusicManager.PlayMusic();
			// Level-up and boss messages queued outside the menu are shown on return to it.
			if (mLeveldUp) {
				mLeveldUp = false;
				FlowManager.LevelUp();
			}
			if (mReadyForBossMessage) {
				mReadyForBossMessage = false;
				FlowManager.BossReady();
			}
			PlayHavenHandler.CheckDaily();
			EZGUIFade.FadeTo(Color.clear, 2.5f);
			break;
		case 2: // Endscreen
			EZGUIFade.FadeTo(Color.black, 0);
			DestroyStage();
			SetState(0, false);
			SetState(1, false);
			SetState(2, true);
			MusicManager.SetMusicVolume(MusicManager.MusicVolume / 4);
			MusicManager.LoadMusic("music_endscreen");
			MusicManager.PlayMusic(true);
			MusicManager.FadeMusic(2, true);
			
			EZGUIFade.FadeTo(Color.clear, 2.5f);
			
			FlowManager.EndScreen(3);
			
			break;
		}
		if (mCurrentState == 0 && TimeReader.NeedsCheck) {
			TimeReader.DelayedTimeCheck();
		}
	}
	
	/// <summary>
	/// Shown at once in the menu, otherwise queued until the next menu entry.
	/// </summary>
	private static bool mLeveldUp;
	/// <summary>
	/// Leveled up flag
	/// </summary>
	public static void LeveldUp() {
		if (mCurrentState == 0) {
			FlowManager.LevelUp();
		} else {
			mLeveldUp = true;
		}
	}
	
	private static bool mReadyForBossMessage = false;
	/// <summary>
	/// Boss ready flag
	/// </summary>
	public static void ReadyForBoss() {
		if (mCurrentState == 0) {
			FlowManager.BossReady();
		} else {
			mReadyForBossMessage = true;
		}
	}
	
	/// <summary>
	/// Destroys the stage.
	/// </summary>
	private static void DestroyStage() {
		// Destroy background and gameplay objects
		
		if (GenerationTable.Root != null) {
			UnityEngine.Object.Destroy(GenerationTable.Root.gameObject);
		}
		
		GameObject[] backgroundPieces = GameObject.FindGameObjectsWithTag("Background");
		
		SubPieceHandler.ClearSubPieces();
		
		for (int i = 0; i < backgroundPieces.Length; i++) {
			UnityEngine.Object.Destroy(backgroundPieces[i]);
		}
		
		GenerationTable.UnloadEnvironmentTextures();
		
		MusicManager.StopMusicAndUnload();
		// Object.Destroy takes effect at frame end, so unloading waits a second for the destroyed
		// objects to go.
		UnloadAndCleanSoon(1.0f);
	}
	
	/// <summary>
	/// Changes the state to the End-Screen.
	/// </summary>
	public static void ToEndScreen() {
		SetState(2, 0);
		UnloadAndClean();
	}
	
	/// <summary>
	/// Sets the state of the specificed state.
	/// </summary>
	/// <param name="scene">
	/// 0-Menu, 1-Game, 2-Endscreen
	/// </param>
	/// <param name="state">
	/// What state to set.
	/// </param>
	private static void SetState(int scene, bool state) {
		LevelRestorer.PrepareForNew();
		if (scene == 1) { // Game
			if (mGame != null) {
				for (int i = 0; i < mGame.Length; i++) {
					mGame[i].active = state;
				}
			}
		} else if (scene == 0) { // Menu
			for (int i = 0; i < mMenu.Length; i++) {
				mMenu[i].active = state;
			}
		}
	}
	 
	public static void RequestGarbageCollection() {
		mDoGC = true;
	}
	
	/// <summary>
	/// Unloads now; the garbage collection follows in this frame's LateUpdate.
	/// </summary>
	public static void UnloadAndClean() {
		Resources.UnloadUnusedAssets();
		RequestGarbageCollection();
	}
	
	private static bool mUnloadSoon;
	
	public static void UnloadAndCleanSoon(float delay) {
		// Only one delayed cleanup is pending at a time; calls while one is pending, or before
		// Awake, are dropped.
		if (!mUnloadSoon && Local != null) {
			mUnloadSoon = true;
			Local.LUnloadAndCleanSoon(delay);
		}
	}
	
	private void LUnloadAndCleanSoon(float delay) {
		// Invoke finds the method by name, so renaming LUnloadAndClean breaks this without a
		// compile error.
		Invoke("LUnloadAndClean", delay);
	}
	
	private void LUnloadAndClean() {
		// Cleared first so a call made during cleanup can schedule another.
		mUnloadSoon = false;
		UnloadAndClean();
	}
}
