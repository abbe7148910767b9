/*
 * Moves the main-menu camera between fixed anchor transforms, switches which GUI panels are active
 * for the menu, loading, in-game, pause and end-screen states, and turns touches on the on-screen
 * buttons into player commands each frame. Most animated menu moves first fly the camera to
 * TransStart and start the real move from that animation's completion callback; the Inst variants
 * use zero-length animations instead. Every rotation animation raises and lowers the blockInput
 * counter, and Update copies that counter into myManager.blockInput every frame. Static members
 * reach the instance through Local, which Awake sets, so they need an awakened instance. Update
 * also feeds the HP, energy, boss and progress widgets from GUIAccess and widens the camera FOV
 * during the dolly into a level.
 */
using System;

using UnityEngine;

public class EZGUIController : MonoBehaviour 
{
	#region whut
	public EZGUIPopups eZPOP;
	public GameObject peashooter;
	public WeaponFactory testFactory;
	public Camera mainMenuCamera;
   	public Camera GUICamera;
    public Camera OrthoGUI;
    public UIManager myManager;
	public UITextField myText;
	public GameObject[] menus;
	public GameObject TextField;
	public GameObject IngameMenu;
	public GameObject InGameInterface;
	public GameObject BossBars;
	public GameObject PauseMenu;
	public GameObject ShopMenu;
	public GameObject LoadingStore;
	public NeoShopController ShopController;
	/// <summary>
	/// Screen placement components under IngameMenu and PauseMenu. They are gathered once in Start
	/// and re-applied by UpdateScreenPlacements.
	/// </summary>
	private EZScreenPlacement[] INGMPlacers;
	private EZScreenPlacement[] PMPlacers;
	public GameObject characterField;
	public EZGUICharacterFieldController CHC;
	public GameObject StoryMenu;
	public GameObject DisplayPort;
	public GameObject OnlineMenu;
	public UIRadioBtn PlayRadio;
    public GameObject ShootButtonCollider, JumpButtonCollider, LeftButtonCollider, RightButtonCollider;
    public UISlider HP_Green,HP_Red,ENERGY;
    public float introTime = 1.5f;
	/// <summary>
	/// Seconds the red HP bar holds after damage before it starts to drain; once the hold ends it
	/// drains at unstackSpeed HP per second.
	/// </summary>
	public float stackTime;
	/// <summary>
	/// Countdown and accumulated HP loss behind the red damage bar. Each hit in Update restarts the
	/// countdown and adds to the loss, and any rise in HP clears both.
	/// </summary>
	private float stackTimer;
	private float stackHP;
	public float unstackSpeed;
	public UIButton ProgressBar, PlayerMarker,GhostMarker;
	public bool showingBossHP;
	public UISlider BossHPMain;
	public UISlider[] BossHPSub;
	public bool IWantToMouseInputTheControls=false;
	/// <summary>
	/// Only lastHP is initialised to 1. HP starts at 0 and is overwritten in every Update before it
	/// is compared.
	/// </summary>
	private float HP,lastHP = 1.0f;
	private float move;
	/// <summary>
	/// Button states for the current frame. WhatTheShitControlRaycast clears and refills them, and
	/// Update turns goingLeft and goingRight into move.
	/// </summary>
	private bool jumping, shooting, goingLeft, goingRight;
	public float goToStartTime = 0.3f;
	public float goToCenterTime = 0.3f;
	public float goToPlayTime = 1.0f;
	public float goToOnlineTime = 0.7f;
	public float goToOptionsTime = 0.5f;
	public float goToShopTime = 0.5f;
	public float goToTutorialTime = 0.2f;
	public EZAnimation.EASING_TYPE easeType;
	//extra for the sage one
	public float goToStoryTime;
	public float dollyTime;
	public Transform TransStart;
	public Transform TransCenter;
	public Transform TransPlay;
	public Transform TransOnline;
	public Transform TransOptions;
	public Transform TransShop;
	public Transform TransTutorial;
	public Transform TransStory;
	public Transform TransDolly;
	/// <summary>
	/// The FOV the camera had at Start. The menu moves restore it after a dolly has widened it.
	/// </summary>
	float StandardFOV;
	/// <summary>
	/// Squared distance from TransPlay to TransDolly. Update divides the camera's remaining squared
	/// distance by this to get a 0..1 blend.
	/// </summary>
	float dollyDiff;
	/// <summary>
	/// True only while SweepTowardsGate's dolly runs; while it holds, Update drives the FOV.
	/// </summary>
	bool dollyHappen;
	public float DollyFOV;
	public ParticleEmitter dollyEmitter;
	public EZAnimation.EASING_TYPE DollyEaseType;
	public GameObject EndScreen;
	public EZGUIEndScreenController EndScreenController;
	/// <summary>
	/// Set true by PlayerFinishedLevel and reset to false in Start.
	/// </summary>
	public static bool WantEndScreen=false;
	public GameObject LoadingScreen;
	public EZGUILoadingScreenController LSC;
	/// <summary>
	/// Count of rotation animations in flight. Update blocks myManager whenever the count is above
	/// zero.
	/// </summary>
	private int blockInput=0;
	
	//not in flash but whatever

	private MenuCamera letsGetPointsInSpace;
	/// <summary>
	/// The instance the static members forward to. Awake assigns it, so it holds the most recently
	/// awakened controller.
	/// </summary>
	public static EZGUIController Local;
	/// <summary>
	/// Keeps more than one SetTextUpper call from being scheduled while one is still pending.
	/// </summary>
	private bool mInvokingUpper;
    #endregion
    int BlockInput
    {
        get
        {
            return blockInput;
        }
        set
        {
            blockInput = value;
        }
    }
	void Awake ()
	{
		Local=this;
	}
	// Use this for initialization
	void Start () 
	{
		// The GUI camera is placed on the menu camera and parented to it so it follows every
		// animated move; Update keeps their FOVs matched.
		GUICamera.transform.position=mainMenuCamera.transform.position;
		GUICamera.transform.parent=mainMenuCamera.transform;
		StandardFOV=mainMenuCamera.fieldOfView;
		dollyHappen = false;
		// Measured from TransPlay, so a dolly that starts there begins at StandardFOV. A start
		// farther away gives a negative blend, which Mathf.Lerp clamps to 0.
		dollyDiff=(TransDolly.position-TransPlay.position).sqrMagnitude;
		// Every edit to the level-name field goes through UpdateText, which saves the text and
		// schedules upper-casing.
		myText.SetValueChangedDelegate(new EZValueChangedDelegate(UpdateText));
		InitiateEverything();
		// The counter is zeroed after InitiateEverything and before GoToPlayInst, whose rotation
		// starts the first blocking pair.
		blockInput=0;
	    GoToPlayInst();
     	// Selects the play radio button to match the camera, which GoToPlayInst has just sent to
     	// TransPlay.
     	PlayRadio.Value=true;
		//for the screenplacements
		INGMPlacers=IngameMenu.GetComponentsInChildren<EZScreenPlacement>();
		PMPlacers=PauseMenu.GetComponentsInChildren<EZScreenPlacement>();
		//for beginning deactivations
		IngameMenu.SetActiveRecursively(false);
		InGameInterface.SetActiveRecursively(false);
		BossBars.SetActiveRecursively(false);
		PauseMenu.SetActiveRecursively(false);
		// Among these panels only the character field is switched on; TextField stays as
		// GoToPlayInst left it.
		characterField.SetActiveRecursively(true);
		EndScreen.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		//prep the levelselect
		EZGUIStoryController.sRefresh();
		//additonal preparatiosn
		WantEndScreen=false;
	
		move = 0.0f;
	}
	void InitiateEverything()
	{
		// Restores the last typed level name from PlayerPrefs, or the prompt text if none was
		// saved, and hands it to GlobalAccess as a new level.
		myText.Text = PlayerPrefs.GetString("LevelNameSaved", "Write Something!");
		GlobalAccess.SetLevelName(myText.Text);
		GlobalAccess.SetNewLevel(true);

		jumping = false;
		shooting = false;
	}
	#region scrolling
	
	/// <summary>
	/// Start callback for the rotation animations. It raises the counter and blocks the UI at once
	/// rather than waiting for Update.
	/// </summary>
	void StartBlocking (EZAnimation ani)
	{
		BlockInput++;
		myManager.blockInput=true;
	}
	/// <summary>
	/// Completion partner of StartBlocking. It clears myManager.blockInput directly even when
	/// another animation still holds the counter above zero, and the next Update restores blocking
	/// from the counter.
	/// </summary>
	void StopBlocking (EZAnimation ani)
	{
		BlockInput--;
		myManager.blockInput=false;
	}
	
	
	//this one goes to start
	public void GoToStart(EZAnimation.CompletionDelegate del)
	{
		//stop fov
		mainMenuCamera.fieldOfView = StandardFOV;
		// First leg of most menu moves. It hides the name, shop, display and online panels and
		// flies to TransStart. del is the completion callback of the position animation, so the
		// caller's second leg starts once the camera reaches TransStart.
		TextField.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		GUIAccess.DisableDisplayPort();
		
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransStart.position,
           EZAnimation.GetInterpolator(easeType),
           goToStartTime,0,null,del
         );
		// The rotation uses the same duration and carries the blocking pair, so input stays
		// blocked for the whole leg.
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To,TransStart.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           goToStartTime,0,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking)
         );
		
	}
	
	//goes to where the menu stays
	public void GoToCenter()
	{
		// Two legs: TransStart first, then GoToCenterDel takes the camera to TransCenter.
		GoToStart(new  EZAnimation.CompletionDelegate(this.GoToCenterDel));
	}
	public void GoToCenterDel(EZAnimation ani)
	{
		OnlineMenu.SetActiveRecursively(false);
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransCenter.position,
           EZAnimation.GetInterpolator(easeType),
           goToCenterTime
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransCenter.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           goToCenterTime,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
		
	}
	public void GoToCenterInst()
	{
		// Zero-duration move to TransCenter with no TransStart leg; GoToMainMenu calls it after
		// rebuilding the panels.
		OnlineMenu.SetActiveRecursively(false);
		mainMenuCamera.fieldOfView = StandardFOV;
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransCenter.position,
           EZAnimation.GetInterpolator(easeType),
           0
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransCenter.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           0,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
		GUIAccess.DisableDisplayPort();
		
	}
	public static void InstantToPlayMenu ()
	{
		// Static route into GoToLevelMenu through Local, which also re-enables the menu panels.
		Local.GoToLevelMenu();
	}
	///PlayAction
	public void GoToPlay()
	{
		GoToStart(new  EZAnimation.CompletionDelegate(this.GoToPlayDel));
	}
	
	public void GoToPlayDel(EZAnimation ani)
	{
		// Hides the name field for the flight; GoToPlayShowText brings it back when the position
		// animation completes.
		TextField.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransPlay.position,
           EZAnimation.GetInterpolator(easeType),
           goToPlayTime,0,null,new  EZAnimation.CompletionDelegate(this.GoToPlayShowText)
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransPlay.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           goToPlayTime,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
		
	}
	
	public void GoToPlayInst()
	{
		// Shows the name field at once and again on completion. The other play moves show it only
		// on arrival.
		TextField.SetActiveRecursively(true);
		StoryMenu.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		mainMenuCamera.fieldOfView = StandardFOV;
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransPlay.position,
           EZAnimation.GetInterpolator(easeType),
           0,0,null,new  EZAnimation.CompletionDelegate(this.GoToPlayShowText)
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransPlay.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           0,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
		GUIAccess.DisableDisplayPort();
	}
	
	public void GoToStoryFromPlay()
	{
		// Goes straight to TransStory without the TransStart leg, and shows the story menu before
		// the camera moves.
		mainMenuCamera.fieldOfView = StandardFOV;
		TextField.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(true);
		GUIAccess.DisableDisplayPort();
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransStory.position,
           EZAnimation.GetInterpolator(easeType),
           goToStoryTime
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransStory.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           goToStoryTime,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
		
	}
	public void GoToPlayFromStory()
	{
		// Direct move from the story anchor to the play anchor. Update also uses it as the Escape
		// target when the name field is hidden, and GoToPlayShowText shows the field on arrival.
		mainMenuCamera.fieldOfView = StandardFOV;
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		GUIAccess.DisableDisplayPort();
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransPlay.position,
           EZAnimation.GetInterpolator(easeType),
           goToPlayTime,0,null,new  EZAnimation.CompletionDelegate(this.GoToPlayShowText)
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransPlay.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           goToPlayTime,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
		
	}
	#region hisalternateverbs
	//there are two ways of getting the level select world, the hard way and the easy way (depending on the iphone, i shit you not)
	public void GoToPlayShowText(EZAnimation ani)
	{
		TextField.SetActiveRecursively(true);
	}
	
	public void GoToStoryInst()
	{
		// Zero-duration version of GoToStoryFromPlay, used by GoToStoryMenu.
		mainMenuCamera.fieldOfView = StandardFOV;
		TextField.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(true);
		GUIAccess.DisableDisplayPort();
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransStory.position,
           EZAnimation.GetInterpolator(easeType),
           0
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransStory.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           0,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
	}
	///shop
	public void GoToShop()
	{
		// Three steps: GoToStart, then GoToShopActual through GoToShopDel, then GoToShopDelDel
		// once the camera reaches TransShop.
		GoToStart(new  EZAnimation.CompletionDelegate(this.GoToShopDel));
	}
	public void GoToShopDel(EZAnimation ani)
	{
		GoToShopActual();
	}
	public void GoToShopActual()
	{
		// While the shop panel is still inactive, LoadingStore is switched on. ShopMenu itself
		// only appears in GoToShopDelDel, after the camera arrives.
		if(ShopMenu.active == false)
		{
			if(LoadingStore != null)
			{
				LoadingStore.SetActiveRecursively(true);
			}else{
	            Debug.Log("ERROR: COULD NOT FIND LoadingStore WHEN ENABLING");
			}
   		}
		StoryMenu.SetActiveRecursively(false);
		TextField.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransShop.position,
           EZAnimation.GetInterpolator(easeType),
           goToShopTime
			,0,null,new  EZAnimation.CompletionDelegate(this.GoToShopDelDel)
       	);
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransShop.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           goToShopTime,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
       	// Receives the same duration as the camera move.
       	FlowManager.EnterStoreIn(goToShopTime);
	}
	public void GoToShopInst()
	{
		// Zero-duration shop move. It leaves the other panels alone apart from LoadingStore and
		// still ends in GoToShopDelDel, which hides them.
		if(ShopMenu.active == false)
		{
			if(LoadingStore != null)
			{
				LoadingStore.SetActiveRecursively(true);
			}else{
	            Debug.Log("ERROR: COULD NOT FIND LoadingStore WHEN ENABLING");
			}
		}
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransShop.position,
           EZAnimation.GetInterpolator(easeType),
           0,0,null,new  EZAnimation.CompletionDelegate(this.GoToShopDelDel)
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransShop.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           0,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
	}
	
	public void GoToShopDelDel(EZAnimation ani)
	{
		// Arrival handler for both shop moves. It shows ShopMenu, hides the other menu panels and
		// switches the shop controller to its store front.
		TextField.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(true);
		DisplayPort.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		ShopController.SwitchToStoreFront();
	}
	///options
	public void GoToOptions()
	{
		GoToStart(new  EZAnimation.CompletionDelegate(this.GoToOptionsDel));
	}
	public void GoToOptionsDel(EZAnimation ani)
	{
		// Second leg after GoToStart, which has already hidden most of these panels; it also hides
		// StoryMenu and flies to TransOptions.
		mainMenuCamera.fieldOfView = StandardFOV;
		TextField.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		GUIAccess.DisableDisplayPort();
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransOptions.position,
           EZAnimation.GetInterpolator(easeType),
           goToOptionsTime
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransOptions.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           goToOptionsTime,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
		
	}
	//Online
	public void GoToOnline()
	{
		GoToStart(new  EZAnimation.CompletionDelegate(this.GoToOnlineDel));
	}
	public void GoToOnlineDel(EZAnimation ani)
	{
		GoToOnlineActual();
	}
	public void GoToOnlineActual()
	{
		// Reported on every entry, whether it comes through GoToStart's chain or from a direct
		// call.
		FunnelFlagAnalytics.ReportVisitOnlineMenu();

		mainMenuCamera.fieldOfView = StandardFOV;
		TextField.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		
		GUIAccess.DisableDisplayPort();
		// OnlineMenu is not shown during the flight. ArriveAtOnline switches it on when the
		// position animation completes.
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransOnline.position,
           EZAnimation.GetInterpolator(easeType),
           goToOnlineTime,0,null,new  EZAnimation.CompletionDelegate(this.ArriveAtOnline)
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransOnline.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           goToOnlineTime,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
		
	}
	public void ArriveAtOnline(EZAnimation ani)
	{
		OnlineMenu.SetActiveRecursively(true);
	}
	public void GoToTutorial()
	{
		GoToStart(new  EZAnimation.CompletionDelegate(this.GoToTutorialDel));
	}
	public void GoToTutorialDel(EZAnimation ani)
	{
		GoToTutorialActual();
	}
	public void GoToTutorialActual()
	{
		
		// Same pattern as the options leg, aimed at TransTutorial with goToTutorialTime.
		mainMenuCamera.fieldOfView = StandardFOV;
		TextField.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		GUIAccess.DisableDisplayPort();
		AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransTutorial.position,
           EZAnimation.GetInterpolator(easeType),
           goToTutorialTime
         );
		AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransTutorial.localEulerAngles,
           EZAnimation.GetInterpolator(easeType),
           goToTutorialTime,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
	}
	//rampage
	public void rampageKeyboard()
	{
		// Fills the name field with a random word of 3 to 9 letters, since Random.Range with ints
		// excludes the upper bound. Each letter depends on whether the previous two were vowels,
		// with Y counted as a vowel. The two random seed letters only serve as the first "previous
		// two" and are never written out.
		string ALTAbet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		int NumChars = UnityEngine.Random.Range(3,10);
		char[] newChars = new char[NumChars];
		
		string VOWELS = "AEIOUY";
		string CONSONANTS = "BCDFGHJKLMNPQRSTVWXZ";
		
		char lastCharTwo= ALTAbet[UnityEngine.Random.Range(0,ALTAbet.Length)];
		char lastCharOne = ALTAbet[UnityEngine.Random.Range(0,ALTAbet.Length)];
		bool lastOneVowel = true;
		bool lastTwoVowel = false;
		
		// Rules per letter. Two vowels before: a consonant. A vowel after a consonant: 1 in 5 a
		// vowel, else a consonant. A consonant after a vowel: 1 in 3 a vowel, else a letter from
		// getFollowUpChars for that consonant. Two consonants: a vowel. Example: seeds E then T
		// take the third rule, giving say R from T's list; T and R are then both consonants, so a
		// vowel follows.
		for(int i = 0; i<NumChars;i++)
		{
			
			// Recomputed from the last two letters on each pass, so the starting true and false
			// values above never take effect.
			lastOneVowel=false;
			for(int j = 0;j<VOWELS.Length;j++)
			{
				if(lastCharOne==VOWELS[j])
				{
					lastOneVowel=true;
				}
			}
			lastTwoVowel=false;
			for(int j = 0;j<VOWELS.Length;j++)
			{
				if(lastCharTwo==VOWELS[j])
				{
					lastTwoVowel=true;
				}
			}
			if(lastOneVowel&&lastTwoVowel) //consonant, always
			{
				char add = CONSONANTS[UnityEngine.Random.Range(0,CONSONANTS.Length)];
				newChars[i]=add;
				lastCharTwo=lastCharOne;
				lastCharOne=add;
				continue;
			}
			if(lastOneVowel&&!lastTwoVowel)
			{
				if(UnityEngine.Random.Range(0,5)==0)
				{
				char add = VOWELS[UnityEngine.Random.Range(0,VOWELS.Length)];
				newChars[i]=add;
				lastCharTwo=lastCharOne;
				lastCharOne=add;
				continue;
				}else{
				char add = CONSONANTS[UnityEngine.Random.Range(0,CONSONANTS.Length)];
				newChars[i]=add;
				lastCharTwo=lastCharOne;
				lastCharOne=add;
				continue;
				}
			}
			if(!lastOneVowel&&lastTwoVowel)
			{
				if(UnityEngine.Random.Range(0,3)==0)
				{
				char add = VOWELS[UnityEngine.Random.Range(0,VOWELS.Length)];
				newChars[i]=add;
				lastCharTwo=lastCharOne;
				lastCharOne=add;
				continue;
				}else{
				// lastCharOne is a non-vowel capital letter here, and every such letter has its
				// own case in getFollowUpChars, so this call never reaches the default branch.
				string followUps = getFollowUpChars(lastCharOne);
				char addone = followUps[UnityEngine.Random.Range(0,followUps.Length)];
				newChars[i]=addone;
				lastCharTwo=lastCharOne;
				lastCharOne=addone;
				continue;
				}
			}
			if(!lastOneVowel&&!lastTwoVowel)
			{
				char add = VOWELS[UnityEngine.Random.Range(0,VOWELS.Length)];
				newChars[i]=add;
				lastCharTwo=lastCharOne;
				lastCharOne=add;
				continue;
			}
		}
		// Every slot is filled, because the four branches cover all vowel/consonant combinations
		// and each one writes newChars[i].
		myText.Text = new string(newChars);
	}
	/// <summary>
	/// Letters allowed after a given consonant in the follow-up branch. Most lists include the
	/// consonant itself, so doubled letters can appear. The default returns the vowel set.
	/// </summary>
	private string getFollowUpChars(char consonant)
	{
		switch(consonant)
		{
		case 'B' : return "BJLNRSVWZ";
		case 'C' : return "CHJKLNRTVWZ"; //thanks to serbian 
		case 'D' : return "DHJLMNRVWZ";
		case 'F' : return "FHJLNRSVWZ";
		case 'G' : return "GHJLMNRSVWZ";
		case 'H' : return "JMNRVW";
		case 'J' : return "CDHJSTW";
		case 'K' : return "BCFHJKLNRSVWZ";
		case 'L' : return "FGJKLSTVWXZ";
		case 'M' : return "BFGHJLMNRSVWZ";
		case 'N' : return "DFGJLMNPQRVW";
		case 'P' : return "FHJLMNPRSTVWZ";
		case 'Q' : return "FHLMNQRSTVWXZ";
		case 'R' : return "HLNPQRSTVWZ";
		case 'S' : return "BCDFGHJKLMNPQRSTVWZ";
		case 'T' : return "FHJLMNRSTVWZ";
		case 'V' : return "HJLMNRSVW";
		case 'W' : return "HJLMNRSTVZ";
		case 'X' : return "CHJLNPQTVWX"; //thanks turkey
		case 'Z' : return "BHJKLMNPQRTVWZ";
		default : return "AEIOUY"; //aintgonnahappen
		}
	}
	public void SweepTowardsGate()
	{
		// Animated start of a level. A blank name is replaced by a prompt in the field; otherwise
		// it plays a sound unless SFX is muted, emits the dolly particles and flies to TransDolly,
		// where GoToLoadingLevelDel takes over.
		if(!OnlyWhitespace(myText.Text))
		{
			if(!GUIAccess.MuteSFX)
			{
				SoundManager.PlayUnmutable(0);
			}
			dollyEmitter.Emit();
			
			AnimatePosition.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransDolly.position,
           EZAnimation.GetInterpolator(DollyEaseType),
           dollyTime,0,null,new EZAnimation.CompletionDelegate(GoToLoadingLevelDel)
         );
			AnimateRotation.Do(mainMenuCamera.gameObject,
           EZAnimation.ANIM_MODE.To, TransDolly.localEulerAngles,
           EZAnimation.GetInterpolator(DollyEaseType),
           dollyTime,0
         ,new  EZAnimation.CompletionDelegate(this.StartBlocking),new  EZAnimation.CompletionDelegate(this.StopBlocking));
			// Set after the animations are queued. From here Update blends the FOV from
			// StandardFOV towards DollyFOV by remaining distance.
			dollyHappen = true;
			
		}else{
			myText.Text="PLEASE WRITE SOMETHING";
		}
	}
	public void GoToLoadingLevelDel(EZAnimation ani)
	{
		// Dolly completion. It stops the FOV blend, so the camera keeps its last FOV until a menu
		// move resets it. It then hides every panel, shows the loading screen and hands the name
		// to LSC with GoToGame as the next step.
		JetpackChecker.CheckJetpacks();
		dollyHappen=false;
		for(int i=0;i<menus.Length;i++)
		{
			menus[i].SetActiveRecursively(false);
		}
		TextField.SetActiveRecursively(false);
		IngameMenu.SetActiveRecursively(false);
		InGameInterface.SetActiveRecursively(false);
		BossBars.SetActiveRecursively(false);
		PauseMenu.SetActiveRecursively(false);
		characterField.SetActiveRecursively(false);
		EndScreen.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(true);
		LSC.StartLoadingSequence(true,myText.Text,new EZGUILoadingScreenController.WhereToNext(GoToGame));
	}
	public void GoToLoadingLevel()
	{
		// Same hand-off as GoToLoadingLevelDel without the dolly. It has its own blank-name check
		// because it does not come through SweepTowardsGate.
		if(!OnlyWhitespace(myText.Text))
		{
			JetpackChecker.CheckJetpacks();
			for(int i=0;i<menus.Length;i++)
			{
				menus[i].SetActiveRecursively(false);
			}
			TextField.SetActiveRecursively(false);
			IngameMenu.SetActiveRecursively(false);
			InGameInterface.SetActiveRecursively(false);
			BossBars.SetActiveRecursively(false);
			PauseMenu.SetActiveRecursively(false);
			characterField.SetActiveRecursively(false);
			EndScreen.SetActiveRecursively(false);
			ShopMenu.SetActiveRecursively(false);
			DisplayPort.SetActiveRecursively(false);
			StoryMenu.SetActiveRecursively(false);
			OnlineMenu.SetActiveRecursively(false);
			LoadingScreen.SetActiveRecursively(true);
			LSC.StartLoadingSequence(true,myText.Text,new EZGUILoadingScreenController.WhereToNext(GoToGame));
		}else{
			myText.Text="PLEASE WRITE SOMETHING";
		}
	}
	public static void GoToLoadingLevelST ()
	{
		// Hides the panels and shows the loading screen, but starts no loading sequence itself;
		// GetGoToGame provides the GoToGame continuation as a delegate.
		for(int i=0;i<Local.menus.Length;i++)
		{
			Local.menus[i].SetActiveRecursively(false);
		}
		Local.TextField.SetActiveRecursively(false);
		Local.IngameMenu.SetActiveRecursively(false);
		Local.InGameInterface.SetActiveRecursively(false);
		Local.BossBars.SetActiveRecursively(false);
		Local.PauseMenu.SetActiveRecursively(false);
		Local.characterField.SetActiveRecursively(false);
		Local.EndScreen.SetActiveRecursively(false);
		Local.ShopMenu.SetActiveRecursively(false);
		Local.DisplayPort.SetActiveRecursively(false);
		Local.StoryMenu.SetActiveRecursively(false);
		Local.OnlineMenu.SetActiveRecursively(false);
		Local.LoadingScreen.SetActiveRecursively(true);
	}
	public static EZGUILoadingScreenController.WhereToNext GetGoToGame()
	{
		return new EZGUILoadingScreenController.WhereToNext(Local.GoToGame);
	}
	public void GoToGame()
	{
		// Continuation given to LSC. It leaves only the in-game menu and HUD active; the boss bars
		// stay off until Update sees a boss.
		for(int i=0;i<menus.Length;i++)
		{
			menus[i].SetActiveRecursively(false);
		}
		TextField.SetActiveRecursively(false);
		IngameMenu.SetActiveRecursively(true);
		InGameInterface.SetActiveRecursively(true);
		BossBars.SetActiveRecursively(false);
		PauseMenu.SetActiveRecursively(false);
		characterField.SetActiveRecursively(false);
		EndScreen.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(false);
	}
	public void StartTutorial()
	{
		// Goes straight to the loading screen and uses the boss variant of the loading sequence
		// with fixed tutorial strings, ending in GoToGame like a normal level.
		for(int i=0;i<menus.Length;i++)
		{
			menus[i].SetActiveRecursively(false);
		}
		TextField.SetActiveRecursively(false);
		IngameMenu.SetActiveRecursively(false);
		InGameInterface.SetActiveRecursively(false);
		BossBars.SetActiveRecursively(false);
		PauseMenu.SetActiveRecursively(false);
		characterField.SetActiveRecursively(false);
		EndScreen.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(true);
		
		LSC.StartLoadingSequenceBoss(true,"TUTORIAL","Tutorial",new EZGUILoadingScreenController.WhereToNext(GoToGame));
	}
	//I found that this can be invoked by statics. which is nice. /I DID IT WRONG I am AN IDIOT
	bool OnlyWhitespace(string subject)
	{
		// Trim removes leading and trailing whitespace, so both an empty string and a string of
		// spaces count as blank.
		if(subject.Trim()==string.Empty) //proper implementation because I need to
		{
			return true;
		}
		return false;
	}
	#endregion
	#endregion
	#region shitthingstouse
	public static void sInvokePause()
	{
		Local.InvokePause();
	}
	public void InvokePause()
	{
		// Swaps the in-game menu for the pause menu. InGameInterface and BossBars are not touched,
		// so the HUD stays as it was.
		TextField.SetActiveRecursively(false);
		IngameMenu.SetActiveRecursively(false);
		PauseMenu.SetActiveRecursively(true);
		characterField.SetActiveRecursively(false);
		EndScreen.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(false);
	}
	public static void sDismissPause()
	{
		Local.DismissPause();
	}
	public void DismissPause()
	{
		// Reverse of InvokePause: the in-game menu comes back, and the HUD is again left as it
		// was.
		TextField.SetActiveRecursively(false);
		IngameMenu.SetActiveRecursively(true);
		PauseMenu.SetActiveRecursively(false);
		characterField.SetActiveRecursively(false);
		EndScreen.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(false);
		OnlineMenu.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(false);
	}
	public void GoToMainMenu()
	{
		// Return from gameplay. It re-enables every entry in menus, restores the menu panels,
		// informs GUIAccess and GlobalAccess, and snaps the camera to TransCenter. StoryMenu is
		// switched on here, and GoToCenterInst leaves it on.
		mainMenuCamera.fieldOfView = StandardFOV;
		for(int i=0;i<menus.Length;i++)
		{
			menus[i].SetActiveRecursively(true);
		}
		TextField.SetActiveRecursively(false);
		IngameMenu.SetActiveRecursively(false);
		InGameInterface.SetActiveRecursively(false);
		BossBars.SetActiveRecursively(false);
		PauseMenu.SetActiveRecursively(false);
		characterField.SetActiveRecursively(true);
		EndScreen.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(true);
		OnlineMenu.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(false);
		GUIAccess.GoToMainMenu();
		GlobalAccess.SetNewLevel(true);
		GoToCenterInst();
	}
	public static void sGoToLevelMenu()
	{
		Local.GoToLevelMenu();
	}
	public void GoToLevelMenu()
	{
		// Like GoToMainMenu but ends at the play anchor. GoToPlayInst then turns StoryMenu off and
		// TextField on, so the calls after the panel list decide the final state. It calls
		// GUIAccess.GoToNewLevel and leaves GlobalAccess's new-level flag alone.
		mainMenuCamera.fieldOfView = StandardFOV;
		for(int i=0;i<menus.Length;i++)
		{
			menus[i].SetActiveRecursively(true);
		}
		TextField.SetActiveRecursively(false);
		IngameMenu.SetActiveRecursively(false);
		InGameInterface.SetActiveRecursively(false);
		BossBars.SetActiveRecursively(false);
		PauseMenu.SetActiveRecursively(false);
		characterField.SetActiveRecursively(true);
		EndScreen.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(true);
		OnlineMenu.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(false);
		GUIAccess.GoToNewLevel();
		GoToPlayInst();
	}
	public void GoToShopMenu()
	{
		// ShopMenu is activated here before GoToShopInst runs, so that method skips its
		// LoadingStore branch.
		mainMenuCamera.fieldOfView = StandardFOV;
		for(int i=0;i<menus.Length;i++)
		{
			menus[i].SetActiveRecursively(true);
		}
		TextField.SetActiveRecursively(false);
		IngameMenu.SetActiveRecursively(false);
		InGameInterface.SetActiveRecursively(false);
		BossBars.SetActiveRecursively(false);
		PauseMenu.SetActiveRecursively(false);
		characterField.SetActiveRecursively(true);
		EndScreen.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(true);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(true);
		OnlineMenu.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(false);
		GUIAccess.GoToMainMenu();
		GlobalAccess.SetNewLevel(true);
		GoToShopInst();
	}
	public void GoToStoryMenu()
	{
		// Rebuilds the menu panels as GoToMainMenu does, then snaps the camera to the story anchor
		// through GoToStoryInst.
		mainMenuCamera.fieldOfView = StandardFOV;
		for(int i=0;i<menus.Length;i++)
		{
			menus[i].SetActiveRecursively(true);
		}
		TextField.SetActiveRecursively(false);
		IngameMenu.SetActiveRecursively(false);
		InGameInterface.SetActiveRecursively(false);
		BossBars.SetActiveRecursively(false);
		PauseMenu.SetActiveRecursively(false);
		characterField.SetActiveRecursively(true);
		EndScreen.SetActiveRecursively(false);
		ShopMenu.SetActiveRecursively(false);
		DisplayPort.SetActiveRecursively(false);
		StoryMenu.SetActiveRecursively(true);
		OnlineMenu.SetActiveRecursively(false);
		LoadingScreen.SetActiveRecursively(false);
		GUIAccess.GoToMainMenu();
		GlobalAccess.SetNewLevel(true);
		GoToStoryInst();
	}
	public static void GoToStoryMenuST()
	{
		Local.GoToStoryMenu();
	}
	public void GoToGameFromEndScreen()
	{
		// Rebuilds the level menu first so the menus and TextField are active, then
		// GoToLoadingLevel reads the name. With a blank name the player stays on the level menu
		// with the prompt text.
		GoToLevelMenu();
		GoToLoadingLevel();
	}
	/// <summary>
	/// Value-changed handler for the name field; changes from other fields are ignored. It saves
	/// and publishes the text on every change. The stored value is the text as typed, because
	/// upper-casing happens 0.05 s later in SetTextUpper.
	/// </summary>
	public void UpdateText(IUIObject txtfld)
    {
    	if (txtfld == myText)
    	{
    		if(!mInvokingUpper){
    			mInvokingUpper=true;
    			Invoke("SetTextUpper",0.05f);
    		}
			PlayerPrefs.SetString("LevelNameSaved",myText.Text);
			GlobalAccess.SetLevelName(myText.Text);
			GlobalAccess.SetNewLevel(true);
    	}
    }
    void SetTextUpper()
    {
    	myText.Text=myText.Text.ToUpper();
    	// Clears the guard so the next edit can schedule another pass.
    	mInvokingUpper=false;
    }
	#region IdunnowhendiVEN'T used there functions yet
	
    public void GoLeft()
    {
        
    }

    public void GoRight()
    {
        
    }

    public void Jump()
    {
        
    }

    public void Shoot()
    {
        
    }
    public void ControlSlider(IUIObject slider)
    {
    
    }


	#endregion
	#region unneccesaryasshit
	
	//player Levelbeating
	public static void PlayerFinishedLevel(bool trueWin)
	{
		// Static end-of-level switch. It sets WantEndScreen, hides the gameplay and menu panels,
		// keeps the character field, and lets EndScreenController show the result for trueWin.
		WantEndScreen=true;
		for(int i=0;i<Local.menus.Length;i++)
		{
			Local.menus[i].SetActiveRecursively(false);
		}
		Local.TextField.SetActiveRecursively(false);
		Local.IngameMenu.SetActiveRecursively(false);
		Local.InGameInterface.SetActiveRecursively(false);
		Local.BossBars.SetActiveRecursively(false);
		Local.PauseMenu.SetActiveRecursively(false);
		Local.LoadingScreen.SetActiveRecursively(false);
		Local.characterField.SetActiveRecursively(true);
		Local.StoryMenu.SetActiveRecursively(false);
		Local.OnlineMenu.SetActiveRecursively(false);
		Local.EndScreen.SetActiveRecursively(true);
		Local.EndScreenController.AnLevelHasCleared(trueWin);
	}
	#endregion
	public void UpdateScreenPlacements()
	{
		// Runs PositionOnScreen again on the placements cached in Start; objects added to these
		// menus later are not included.
		for(int i=0;i<INGMPlacers.Length;i++)
		{
			INGMPlacers[i].PositionOnScreen();
		}
		for(int i=0;i<PMPlacers.Length;i++)
		{
			PMPlacers[i].PositionOnScreen();
		}
	}
	#region iremoveytthis
	#region onlyonMouthy
	//USED TO RAY BITCH SLAP
	void WhatTheShitControlRaycast()
	{	
		//for fade purporses
		if(EZGUIFade.Fading())
		{
            // During a fade the flags keep last frame's values instead of being cleared.
            return;
		}
		// The flags are rebuilt from scratch on each call, so a button counts as held only while a
		// touch or the mouse is on it this frame.
		jumping = false;
        shooting = false;
        goingLeft = false;
        goingRight = false;
		// Touch positions are scaled by these ratios before the cast through OrthoGUI. With equal
		// screen sizes both ratios are 1; if OrthoGUI reported half the menu camera's width, a
		// touch at x=400 would cast from x=200.
		float widthRatio = OrthoGUI.camera.GetScreenWidth()/ this.mainMenuCamera.GetScreenWidth();
        float heightRatio = OrthoGUI.camera.GetScreenHeight() / this.mainMenuCamera.GetScreenHeight();
        Touch[] touches = Input.touches;
		
		// Every touch that began, moved or stayed counts, so several buttons can be held at once;
		// ended and cancelled touches are skipped.
		for (int i = 0; i < touches.Length; i++) {
			 if (touches [i].phase == TouchPhase.Began || touches [i].phase== TouchPhase.Stationary
				|| touches [i].phase == TouchPhase.Moved ) {
                	Vector2 mendedPos = new Vector2(touches[i].position.x * widthRatio, touches[i].position.y * heightRatio);
					Ray ray = OrthoGUI.ScreenPointToRay(mendedPos);
        			RaycastHit rayHit = new RaycastHit();
        			// Only the nearest collider within 50 units is compared with the four button
        			// objects.
        			if (Physics.Raycast(ray, out rayHit, 50f))
					{
            	       	if (rayHit.collider.gameObject == ShootButtonCollider)
            	       	{
            	           	shooting = true;
            	       	}
            	       	else if (rayHit.collider.gameObject == JumpButtonCollider)
            	       	{
            	           	jumping = true;
            	       	}
            	       	else if (rayHit.collider.gameObject == LeftButtonCollider)
            	       	{
            	           	goingLeft = true;
            	       	}
            	       	else if (rayHit.collider.gameObject == RightButtonCollider)
            	       	{
            	       	    goingRight = true;
            	       	}
        			}
        		}
    	}
    	// The mouse fallback runs only when it is enabled, no touch set any flag, and the left
    	// mouse button is held.
    	if ((IWantToMouseInputTheControls) && !shooting && !jumping && !goingLeft && !goingRight && Input.GetMouseButton(0))
    	{
        	Vector2 mendedPos = new Vector2(Input.mousePosition.x * widthRatio, Input.mousePosition.y * heightRatio);
        	// get a ray going under the mouse position and check if it hits the gui camera's plane, bounding boxes are set right behind them
			Ray ray = OrthoGUI.ScreenPointToRay(mendedPos);
        	RaycastHit rayHit = new RaycastHit();
        	if (Physics.Raycast(ray, out rayHit, 50f))
			{
        	    if (rayHit.collider.gameObject == ShootButtonCollider)
        	    {
        	        shooting = true;
        	    }
        	    else if (rayHit.collider.gameObject == JumpButtonCollider)
        	    {
        	        jumping = true;
        	    }
        	    else if (rayHit.collider.gameObject == LeftButtonCollider)
        	    {
        	        goingLeft = true;
        	    }
        	    else if (rayHit.collider.gameObject == RightButtonCollider)
        	    {
        	        goingRight = true;
        	    }
    	    }
    	}
	}
	#endregion
	#endregion
	public void FullHPandENG()
	{
	}
	public void QuitEverything()
	{
		Debug.Log("Quitting via back button");
		Application.Quit();
	}
	#region ayyyyupdate
	void Update () 
	{
		// Gameplay branch: read the buttons, then let Escape leave a paused level, close a
		// dialogue or toggle pause, in that order. Escape does nothing while loading.
		if(StateManager.GameOn)
		{
		WhatTheShitControlRaycast();
            if (Input.GetKeyDown(KeyCode.Escape) && !EZGUILoadingScreenController.GetIsLoading())
            {
                if (PauseController.GetPause())
                {
                    PauseController.ExitLevelST();
                }
                else if (EZGUIPopups.GetTalking())
                {
                    EZGUIPopups.DismissTalking();
                }
                else
                {
                    PauseController.TogglePause();
                }
            }
			
			if(Input.GetKeyDown(KeyCode.H))
			{
				SlowMoController.SlowMoPunch(0.1f,5f);
			}
			
		}else{
		//if not
			
			if(Input.GetKeyDown(KeyCode.Escape))
			{
            // Outside gameplay, Escape acts on the first open thing it finds: the character panel,
            // then an Android purchase, then the share panel. Otherwise it returns to the play
            // anchor if the name field is hidden, and quits only when the field is showing.
            if (EZGUICharacterFieldController.GetPanelOut())
            {
                EZGUICharacterFieldController.PressButtonST();
            }
            else if (Application.platform == RuntimePlatform.Android && MegatroidIAPHandler.CurrentlyBuying)
            {
                MegatroidIAPHandler.CancelPurchaseAndroid();
            }
            else if (ShareMenuController.GetPanelOut())
            {
                ShareMenuController.PressButtonST();
            }
			else if(!TextField.active)
			{
				GoToPlayFromStory();
			}else{
				QuitEverything();
			}
			}
			
		}
		// Both directions or neither give 0; exactly one gives -1 or +1.
		if (goingLeft == goingRight)
    	{
    	    move = 0.0f;
    	}
    	else if (goingLeft && !goingRight)
    	{
    	    move = -1.0f;
    	}
    	else if (goingRight && !goingLeft)
    	{
    	    move = 1.0f;
    	}
    	
    	// NaN values from GUIAccess are shown as 0, so the sliders never receive NaN.
    	ENERGY.Value = float.IsNaN(GUIAccess.CEnergy())?0.0f:GUIAccess.CEnergy(); //sticking it
    	HP = float.IsNaN(GUIAccess.CHP())?0.0f:GUIAccess.CHP();
    	HP_Green.Value=HP;
    	// The red bar trails damage. Example: HP falls from 1.0 to 0.7, so stackHP gains 0.3 and
    	// red stays at 1.0 while stackTimer counts down from stackTime; further hits restart the
    	// timer and add to the stack. Healing clears the stack at once, so red equals green.
    	if (HP != lastHP)
		{
			if (HP < lastHP)
			{
				stackTimer = stackTime;
				stackHP += lastHP - HP;
			}
			else
			{
				stackHP = 0.0f;
				stackTimer = 0.0f;
			}
			HP_Red.Value = HP + stackHP;
		}


		// After the hold the stack drains at unstackSpeed per second, clamped to 0..1. Example:
		// 0.3 with unstackSpeed 0.5 empties in 0.6 s, while red falls from 1.0 to 0.7.
		if (stackTimer > 0.0f)
		{
			stackTimer -= Time.deltaTime;
		}
		else
		{
			stackHP = Mathf.Clamp(stackHP - unstackSpeed * Time.deltaTime, 0, 1);
			HP_Red.Value = HP + stackHP;
		}
		
		lastHP = HP;
		
		// HUD upkeep runs only while the in-game interface is shown.
		if(InGameInterface.active)
		{
			// Boss and pre-boss stages hide the progress bar and marker every frame, even after
			// the showingBossHP branch below has switched them back on.
			if (StateManager.IsBoss || StateManager.IsPreBossStage)
			{
				if (ProgressBar.gameObject.active)
				{
					ProgressBar.gameObject.active = false;
				}
				if (PlayerMarker.gameObject.active)
				{
					PlayerMarker.gameObject.active = false;
				}
			}
			// While the bars are showing, values refresh each frame; only sub-bars that are still
			// active and within GUIAccess.BossSubHP are written. When BossInProgress turns false,
			// the bars are hidden and the progress widgets return.
			if (showingBossHP)
			{ 
				if (GUIAccess.BossInProgress)
				{
					BossHPMain.Value = GUIAccess.BossMainHP;
					for (int i = 0; i < BossHPSub.Length; i++)
					{
						if (i < GUIAccess.BossSubHP.Length && BossHPSub[i].gameObject.active)
						{
							BossHPSub[i].Value = GUIAccess.BossSubHP[i];
						}
					}
				}
				else
				{
					showingBossHP = false;
					BossBars.SetActiveRecursively(false);
					if (!ProgressBar.gameObject.active)
					{
						ProgressBar.gameObject.active = true;
					}
					if (!PlayerMarker.gameObject.active)
					{
						PlayerMarker.gameObject.active = true;
					}
				}
			}
			else
			{
				if (ProgressBar != null && PlayerMarker != null)
		    	{
			 	    Vector3 newPos = PlayerMarker.transform.position;
			  	    // The marker's x runs from the bar's left edge to its right edge. Example: bar
			  	    // centred at x=0 with width 200 and progression 0.25 gives -100 + 0.25·200 =
			  	    // -50. Progression is clamped to 0..1 first.
			  	    newPos.x = ProgressBar.transform.position.x - ProgressBar.width / 2.0f + Mathf.Clamp(GUIAccess.LevelProgression, 0, 1) * ProgressBar.width;
			  	    PlayerMarker.transform.position = newPos;
		    	}
				// First frame of a boss: show the bars, fill as many sub-bars as GUIAccess reports
				// and deactivate the rest, which the showing branch then skips.
				if (GUIAccess.BossInProgress)
				{
					showingBossHP = true;
					BossBars.SetActiveRecursively(true);
					BossHPMain.Value = GUIAccess.BossMainHP;
					for (int i = 0; i < BossHPSub.Length; i++)
					{
						if (i < GUIAccess.BossSubHP.Length)
						{
							BossHPSub[i].Value = GUIAccess.BossSubHP[i];
						}
						else
						{
							BossHPSub[i].gameObject.SetActiveRecursively(false);
						}
					}
					
					// Not sure if I should disable the progress interface and markers here
					// because it makes it easier to get confused in multiplayer
					// because you don't know where the ghosts and/or the player are
					if (ProgressBar.gameObject.active)
					{
						ProgressBar.gameObject.active = false;
					}
					if (PlayerMarker.gameObject.active)
					{
						PlayerMarker.gameObject.active = false;
					}
				}
			}
		}
		
		//dolly simustuff
		if(dollyHappen)
		{
			//          (1,1)/    /--(0,1)
			//             /    /
			// 10/        / /  /
			//--/-------b/-/-/----
			// /a        /  /     
			//  \(0,0)      (1,0)
			mainMenuCamera.fieldOfView=Mathf.Lerp(StandardFOV,DollyFOV,1.0f-(TransDolly.position-mainMenuCamera.transform.position).sqrMagnitude/dollyDiff);
		}
		// The dolly blend above uses t = 1 − (squared distance left to TransDolly) / dollyDiff. At
		// TransPlay t=0 gives StandardFOV; at TransDolly t=1 gives DollyFOV; halfway in distance a
		// quarter of dollyDiff is left, so t=0.75. The GUI camera then copies whatever FOV the
		// menu camera has.
		if(GUICamera.fieldOfView!=mainMenuCamera.fieldOfView)
			{
				GUICamera.fieldOfView=mainMenuCamera.fieldOfView;
			}
		// Commands go to GUIAccess on every frame a flag holds, so holding jump or shoot sends one
		// call per frame.
		if (jumping)
		{
		    GUIAccess.CJump(); //AYYYYYYYYYYYYYYYY
		}
		if (shooting)
		{
		    GUIAccess.CShoot();
		}
		if (move != 0)
		{
		    GUIAccess.CMove(move);
		}
		//ultimate input blocking
    	if(blockInput>0)
		{
			// Recomputed every frame from the counter. This overrides any direct write that
			// StartBlocking or StopBlocking made in between.
			myManager.blockInput=true;
		}else{
			myManager.blockInput=false;
		}
	}
	#endregion
	#endregion
	//all the junk I forgot to do in the beginning
	void OnApplicationQuit()
	{
		// Writes to disk the PlayerPrefs values that UpdateText keeps setting.
		PlayerPrefs.Save();
	}
    public void EquipRandomStuff()
    {
		GUIAccess.EquipRandomWeapon();
	}
	public void EquipRandomArmor()
	{
		GUIAccess.EquipRandomArmor();
	}
	public void StandardWeapon()
	{
		// Equips the Weapon component on the peashooter object, passing false as the second
		// argument.
		GUIAccess.SetWeapon(peashooter.GetComponent<Weapon>(), false); //is this even real? OH MY GOD! IT IS! YEEEEEEEEEEAAAAAAAAAAAAAAAAAAHHHHHHHHHHHHHHHHHHHHHHH
	}
}
