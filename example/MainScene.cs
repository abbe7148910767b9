// The start: plays Unity's part for the main scene (and the "LTTGame" scene it loads), wiring the game's own components
// as the editor would. Art and sound are blank placeholders; designer data is the least each job needs.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class MainScene
{
	/// <summary>
	/// Scene roots: Build assigns Managers, Menu and GUI, while Game is assigned only when
	/// LoadScene handles "LTTGame", so parts that read Game must run from there.
	/// </summary>
	public static GameObject Managers, Menu, Game, GUI;
	/// <summary>
	/// Set in BuildGUI and kept in a public static so code outside the builders can reach the menu
	/// controller without searching the scene.
	/// </summary>
	public static EZGUIController Controller;

	/// <summary>
	/// Makes an empty named object, optionally under a parent; every builder below goes through it,
	/// so the names given here are the names Tap in Commands.cs matches.
	/// </summary>
	public static GameObject Go(string name, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = Vector3.zero; // a new child sits on its parent, as one made in the editor
		return g;
	}

	/// <summary>
	/// Returns the component of type T on a fresh object named name, creating the component only if
	/// the object lacks it.
	/// </summary>
	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject g = Go(name, parent);
		// For T = Transform this returns the object's existing transform, which is how
		// Part<Transform> makes bare marker points; any other type is added.
		return g.GetComponent<T>() ?? g.AddComponent<T>(); // a Transform is the new object's own
	}

	/// <summary>
	/// Makes an EZGUI control and, when given, the script and method name it invokes on input;
	/// passing nothing leaves the control with no handler.
	/// </summary>
	static T Control<T>(string name, Transform parent, MonoBehaviour target = null, string method = null) where T : AutoSpriteControlBase
	{
		T c = Add<T>(name, parent);
		c.scriptWithMethodToInvoke = target;
		c.methodToInvoke = method;
		return c;
	}

	static SpriteText Text(string name, Transform parent) { return Add<SpriteText>(name, parent); }
	static UIPanel Panel(string name, Transform parent) { return Add<UIPanel>(name, parent); }

	/// <summary>
	/// Gives n entries whose clip name and id are both prefix plus index; for example, Sounds(4,
	/// "gui") yields gui0 to gui3.
	/// </summary>
	static Sound[] Sounds(int n, string prefix)
	{
		Sound[] s = new Sound[n];
		for (int i = 0; i < n; i++) s[i] = new Sound { mSound = Blank<AudioClip>(prefix + i), id = prefix + i };
		return s;
	}

	/// <summary>
	/// Makes a bare asset object carrying only a name, so Sounds and the music tracks have
	/// something non-null to hold.
	/// </summary>
	public static T Blank<T>(string name) where T : Object, new()
	{
		T o = new T();
		o.name = name;
		return o;
	}

	/// <summary>Builds the main scene; the Game root comes when AsyncGameLoad loads "LTTGame".</summary>
	public static void Build()
	{
		// Reset comes first because Build also runs again when the main scene is reloaded, through
		// LoadScene("0").
		Engine.Reset();
		// From here, the game's scene loads are routed to LoadScene; the hook is set again on
		// every rebuild.
		Application.LoadSceneForHost = LoadScene;
		// All of the main scene's objects are created between this call and EndLoad, as LoadScene
		// brackets the Game root.
		Engine.BeginLoad();

		Managers = Go("Managers");
		Menu = Go("Menu");
		GUI = Go("GUI");
		GUI.transform.position = new Vector3(0, 0, -50); // the GUI's own place, its touch colliders out of the level's physics

		// Managers come before the GUI, and both come before the StateManager that is added below.
		BuildManagers();
		BuildGUI();

		// The StateManager gets the Menu root and two factory roots, each filled by its own part
		// before being handed over.
		StateManager sm = Managers.AddComponent<StateManager>();
		sm.Menu = Menu;
		sm.mWeaponFactory = BuildWeaponFactory();
		sm.mArmorFactory = BuildArmorFactory();
		// BuildTuning runs with the main scene; its counterpart BuildTuningTargets waits for the
		// Game root in LoadScene.
		BuildTuning();
		BuildScenery();
		BuildDevTools();

		Engine.EndLoad();
	}

	static void LoadScene(string name)
	{
		if (name == "0") { Build(); return; } // LoadLevel of the main scene (the developer Restart): the game boots again on its prefs
		// Any other scene name is ignored.
		if (name != "LTTGame") return;
		Engine.BeginLoad();
		Game = Go("Game");
		Game.tag = "GameMain";
		// BuildBoss looks up a GenerationTable under Game, so it has to stay after whichever of
		// the earlier parts adds one.
		Game.AddComponent<AsyncGameFinder>();
		BuildGame();
		BuildCombat();
		BuildFinish();
		BuildBoss();
		BuildGhosts();
		BuildPieceExtras();
		BuildTuningTargets();
		Engine.EndLoad();
	}

	static void BuildManagers()
	{
		Transform m = Managers.transform;
		Managers.AddComponent<GlobalAccess>();
		Managers.AddComponent<GUIAccess>();
		Add<EInput>("EInput", m);
		Add<Progression>("Progression", m);
		Add<LivesController>("Lives", m);
		Add<SlowMoController>("SlowMo", m);
		Add<AchievementSystem>("Achievements", m);
		Add<AsyncGameLoad>("AsyncGameLoad", m);
		Add<SwrveComponent>("Swrve", m);
		Add<PrefStateManager>("PrefStates", m);
		Add<TimeReader>("TimeReader", m);
		PlayHavenHandler playHaven = Add<PlayHavenHandler>("PlayHaven", m);
		playHaven.mDailyCReq = Add<PlayHavenContentRequester>("DailyContent", playHaven.transform);
		// These names are the ones the boss levels ask for; for example, "music_boss" is the track
		// that both bosses in Scene.Boss.cs play.
		foreach (string track in new string[] { "menu_music", "music_endscreen", "music_level", "music_boss" })
			Resources.AddForHost(track, Blank<AudioClip>(track));

		MusicManager music = Add<MusicManager>("Music", m);
		// The music manager is given an AudioSource on its own object to play through.
		music.mAudioSource = music.gameObject.AddComponent<AudioSource>();

		SoundManager sound = Add<SoundManager>("Sound", m);
		// Provides 28 general sounds, sound0 to sound27; the groups below have 4 each, except the
		// 2 unmutable ones.
		sound.mSounds = Sounds(28, "sound");
		sound.mPlayerWeapons = Sounds(4, "playerweapon");
		sound.mEnemyWeapons = Sounds(4, "enemyweapon");
		sound.mProjectileHit = Sounds(4, "hit");
		sound.mUnmutable = Sounds(2, "unmutable");
		sound.mDialogueSounds = Sounds(4, "dialogue");
		sound.mGUISounds = Sounds(4, "gui");
		// There is a single sound list with id "default", holding just index 0.
		sound.mSoundLists = new SoundList[] { new SoundList { id = "default", mIndices = new int[] { 0 } } };

		FlowManager flow = Add<FlowManager>("Flow", m);
		// The designer's events are attached here; FlowEvents is public, so the same table can
		// also be built on its own.
		flow.mFlowEvents = FlowEvents();
	}

	/// <summary>The designer's flow events: a welcome at the first start, a level-up note, a boss-ready question,
	/// training or shop at level 2, hardcore or casual at level 3.</summary>
	public static FlowEvent[] FlowEvents()
	{
		// Three events share FlowPosition.LevelUp. The plain note has no level, while Training and
		// Hardcore set mLevel 2 and 3 with mPriority 1, and only those two set a No action.
		return new FlowEvent[] {
			new FlowEvent { mName = "Welcome", mFlowPosition = FlowPosition.StartGame, mType = FlowEventType.Ok, mTitle = "Welcome", mMessage = "Welcome to Megatroid!", mSetPref = "FE_Welcome" },
			new FlowEvent { mName = "LevelUp", mFlowPosition = FlowPosition.LevelUp, mType = FlowEventType.Notification, mMessage = "Level up!", mOnce = false },
			new FlowEvent { mName = "Boss", mFlowPosition = FlowPosition.BossReady, mType = FlowEventType.YesNo, mTitle = "Boss", mMessage = "A boss awaits. Go?", mYesAndOkAction = FlowEventAction.ToPlay, mOnce = false },
			new FlowEvent { mName = "Training", mFlowPosition = FlowPosition.LevelUp, mLevel = 2, mPriority = 1, mType = FlowEventType.YesNo, mTitle = "Training", mMessage = "Sharpen your moves in the tutorial, or gear up?", mYesAndOkText = "Train", mNoText = "Shop", mYesAndOkAction = FlowEventAction.StartTutorial, mNoAction = FlowEventAction.ToShop },
			new FlowEvent { mName = "Hardcore", mFlowPosition = FlowPosition.LevelUp, mLevel = 3, mPriority = 1, mType = FlowEventType.YesNo, mTitle = "Hardcore", mMessage = "Go hardcore?", mYesAndOkAction = FlowEventAction.SetHardcore, mNoAction = FlowEventAction.SetCausual },
		};
	}

	static void BuildGUI()
	{
		Transform g = GUI.transform;
		// The fade's panel and its Fader button are children of the fade object itself, not of the
		// GUI root.
		EZGUIFade fade = Add<EZGUIFade>("Fade", g);
		fade.FadePanel = Panel("FadePanel", fade.transform);
		fade.Fader = Control<UIButton>("Fader", fade.FadePanel.transform);

		EZGUIPopups pop = Add<EZGUIPopups>("Popups", g);
		pop.OKPanel = Panel("OKPanel", g);
		pop.OKTitle = Text("OKTitle", pop.OKPanel.transform);
		pop.OKMessage = Text("OKMessage", pop.OKPanel.transform);
		pop.OKButton = Control<UIButton>("OKButton", pop.OKPanel.transform);
		pop.YesNoPanel = Panel("YesNoPanel", g);
		pop.YesNoTitle = Text("YesNoTitle", pop.YesNoPanel.transform);
		pop.YesNoMessage = Text("YesNoMessage", pop.YesNoPanel.transform);
		pop.YesButton = Control<UIButton>("YesButton", pop.YesNoPanel.transform);
		pop.NoButton = Control<UIButton>("NoButton", pop.YesNoPanel.transform);
		pop.GOPanel = Panel("GOPanel", g);
		pop.BlockPanel = Panel("BlockPanel", g);
		pop.NotePanel = Panel("NotePanel", g);
		pop.NoteText = Text("NoteText", pop.NotePanel.transform);
		pop.DialogPanel = Panel("DialogPanel", g);
		pop.DialogName = Text("DialogName", pop.DialogPanel.transform);
		pop.DialogText = Text("DialogText", pop.DialogPanel.transform);
		pop.DialogButton = Control<UIButton>("DialogButton", pop.DialogPanel.transform);
		// Every popup panel starts inactive, including its buttons; since Tap skips controls that
		// are not active in the hierarchy, "tap OKButton" fails until a popup shows.
		foreach (UIPanel p in new UIPanel[] { pop.OKPanel, pop.YesNoPanel, pop.GOPanel, pop.BlockPanel, pop.NotePanel, pop.DialogPanel })
			p.gameObject.SetActiveRecursively(false);

		Transform menu = Menu.transform;
		EZGUIController c = Controller = Add<EZGUIController>("EZGUIController", g);
		c.eZPOP = pop;
		c.myManager = Add<UIManager>("UIManager", g);
		// The menu camera is tagged MainCamera and lives under Menu, not GUI, like the Trans
		// points and the dolly emitter.
		Camera cam = c.mainMenuCamera = Add<Camera>("MainMenuCamera", menu);
		cam.tag = "MainCamera";
		cam.fieldOfView = 60;
		c.GUICamera = Add<Camera>("GUICamera", g);
		c.OrthoGUI = Add<Camera>("OrthoGUI", g);
		c.TransStart = Go("TransStart", menu).transform;
		c.TransCenter = Go("TransCenter", menu).transform;
		c.TransPlay = Go("TransPlay", menu).transform;
		c.TransOnline = Go("TransOnline", menu).transform;
		c.TransOptions = Go("TransOptions", menu).transform;
		c.TransShop = Go("TransShop", menu).transform;
		c.TransTutorial = Go("TransTutorial", menu).transform;
		c.TransStory = Go("TransStory", menu).transform;
		c.TransDolly = Go("TransDolly", menu).transform;
		// Each Trans point gets its own world spot; TransStart is not moved, so it stays where
		// Menu sits, at the origin.
		c.TransCenter.position = new Vector3(0, 0, 10);
		c.TransPlay.position = new Vector3(10, 0, 0);
		c.TransOnline.position = new Vector3(-10, 0, 0);
		c.TransOptions.position = new Vector3(0, 10, 0);
		c.TransShop.position = new Vector3(20, 0, 0);
		c.TransTutorial.position = new Vector3(0, -10, 0);
		c.TransStory.position = new Vector3(30, 0, 0);
		c.TransDolly.position = new Vector3(12, 0, 0);

		c.TextField = Go("TextField", g);
		// This is a UITextField built under the GUI, and the "type" command's FindObjectOfType
		// looks up a UITextField to write to.
		c.myText = Control<UITextField>("LevelNameField", c.TextField.transform);
		c.PlayRadio = Control<UIRadioBtn>("PlayRadio", g);
		c.IngameMenu = Go("IngameMenu", g);
		c.InGameInterface = Go("InGameInterface", g);
		c.HP_Green = Control<UISlider>("HP_Green", c.InGameInterface.transform);
		c.HP_Red = Control<UISlider>("HP_Red", c.InGameInterface.transform);
		c.ENERGY = Control<UISlider>("ENERGY", c.InGameInterface.transform);
		c.ProgressBar = Control<UIButton>("ProgressBar", c.InGameInterface.transform);
		c.PlayerMarker = Control<UIButton>("PlayerMarker", c.InGameInterface.transform);
		c.GhostMarker = Control<UIButton>("GhostMarker", c.InGameInterface.transform);
		c.ShootButtonCollider = Go("ShootButton", c.InGameInterface.transform);
		c.JumpButtonCollider = Go("JumpButton", c.InGameInterface.transform);
		c.LeftButtonCollider = Go("LeftButton", c.InGameInterface.transform);
		c.RightButtonCollider = Go("RightButton", c.InGameInterface.transform);
		c.BossBars = Go("BossBars", g);
		c.BossHPMain = Control<UISlider>("BossHPMain", c.BossBars.transform);
		// The boss bar gets one sub slider.
		c.BossHPSub = new UISlider[] { Control<UISlider>("BossHPSub0", c.BossBars.transform) };
		c.PauseMenu = Go("PauseMenu", g);
		c.ShopMenu = Go("ShopMenu", g);
		c.LoadingStore = Go("LoadingStore", g);
		c.StoryMenu = Go("StoryMenu", g);
		c.DisplayPort = Go("DisplayPort", g);
		DisplayPortController dp = c.DisplayPort.AddComponent<DisplayPortController>();
		dp.mAnimation = Add<DPAnimation>("DPFigure", c.DisplayPort.transform);
		dp.mAnimation.mRenderer = dp.mAnimation.gameObject.AddComponent<SkinnedMeshRenderer>();
		dp.mAnimation.gameObject.AddComponent<Animation>();
		// The figure's renderer is given two materials.
		dp.mAnimation.mRenderer.materials = new Material[] { new Material(), new Material() };
		dp.mManufacturerLogoDisplay = Add<MeshRenderer>("ManufacturerLogo", c.DisplayPort.transform);
		// There are five manufacturer texture slots, all left empty.
		dp.mManufacturers = new Texture[5];
		dp.mCamera = Go("DPCamera", c.DisplayPort.transform);
		dp.mObjectPosition = Go("DPObjectPosition", c.DisplayPort.transform).transform;
		c.OnlineMenu = Go("OnlineMenu", g);
		c.dollyEmitter = Add<ParticleEmitter>("DollyEmitter", menu);

		c.characterField = Go("CharacterField", g);
		EZGUICharacterFieldController chc = c.CHC = c.characterField.AddComponent<EZGUICharacterFieldController>();
		chc.FulPengar = Text("Credits", c.characterField.transform);
		chc.FinPengar = Text("Spacebucks", c.characterField.transform);
		chc.Level = Text("Level", c.characterField.transform);
		chc.ExpSlider = Control<UISlider>("ExpSlider", c.characterField.transform);
		chc.FieldPanel = Panel("FieldPanel", c.characterField.transform);
		chc.FieldBlock = Panel("FieldBlock", c.characterField.transform);
		chc.UpDown = Control<UIStateToggleBtn>("UpDown", c.characterField.transform);
		chc.BigUpDown = Control<UIStateToggleBtn>("BigUpDown", c.characterField.transform);

		c.LoadingScreen = Go("LoadingScreen", g);
		c.LSC = c.LoadingScreen.AddComponent<EZGUILoadingScreenController>();
		c.LSC.LevelName = Text("LoadingLevelName", c.LoadingScreen.transform);

		c.EndScreen = Go("EndScreen", g);
		// The end screen is built before BuildPause and BuildMenus, since those receive the filled
		// controller.
		c.EndScreenController = BuildEndScreen(c.EndScreen, c);

		BuildPause(c);
		BuildMenus(c);
	}

	static EZGUIEndScreenController BuildEndScreen(GameObject root, EZGUIController c)
	{
		EZGUIEndScreenController e = root.AddComponent<EZGUIEndScreenController>();
		Transform t = root.transform;
		e.MainController = c;
		// Star thresholds are 50 and 90; the timings below are in seconds as the fields are named.
		e.twoStars = 50; e.threeStars = 90;
		e.TweenTime = 0.3f; e.GiveExpTime = 1.5f; e.LevelUpTime = 2f;
		e.ExpBarTotal = Control<UIButton>("ExpBarTotal", t);
		// The total bar is the only one sized here, at 300 by 20.
		e.ExpBarTotal.SetSize(300, 20);
		e.ExpBarBase = Control<UIButton>("ExpBarBase", t);
		e.ExpBarNew = Control<UIButton>("ExpBarNew", t);
		e.CockBlockPanel = Panel("LevelUpBlock", t);
		e.LevelUpPanel = Panel("LevelUpPanel", t);
		e.LevelName = Text("EndLevelName", t);
		e.StatsDescText = Text("StatsDesc", t);
		e.StatsActText = Text("StatsAct", t);
		e.ModuleInfoText = Text("ModuleInfo", t);
		// Collects label outputs that have no field; those rows still get their Text child, but
		// only the amount is kept.
		SpriteText none;
		e.CreditsCollected = CreditRow("CreditsCollected", t, out none, out e.CreditsCollectedAmount);
		e.CreditsDeath = CreditRow("CreditsDeath", t, out e.CreditsDeathText, out e.CreditsDeathAmount);
		e.CreditsModule = CreditRow("CreditsModule", t, out e.CreditsModuleText, out e.CreditsModuleAmount);
		e.CreditsTotal = CreditRow("CreditsTotal", t, out none, out e.CreditsTotalAmount);
		e.CreditsBossBonus = CreditRow("CreditsBossBonus", t, out e.CreditsBossText, out e.CreditsBossAmount);
		e.CreditsTotalBoss = CreditRow("CreditsTotalBoss", t, out none, out e.CreditsTotalBossAmount);
		e.CreditsTroids = CreditRow("CreditsTroids", t, out none, out e.CreditsTroidsAmount);
		e.CreditNotGetTint = e.waitColor = new Color(0.5f, 0.5f, 0.5f, 1);
		e.CreditInitPosX = -480; e.CreditMoveBase = 0.2f; e.CreditMoveTime = 0.3f; e.CreditMoveWait = 0.1f;
		e.CreditEaseType = EZAnimation.EASING_TYPE.QuadraticOut;
		// The skip button is not stored anywhere, but it can be reached by name and calls
		// GoToEndOfResults on the end screen.
		Control<UIButton>("EndSkipButton", t, e, "GoToEndOfResults");
		e.onwardsButtons = new UIButton[] { Control<UIButton>("EndMenuButton", t, e, "GoToMainMenu"), Control<UIButton>("EndShopButton", t, e, "GoToShop"),
			Control<UIButton>("EndNewLevelButton", t, e, "NewLevel"), Control<UIButton>("EndAgainButton", t, e, "PlayLevelAgain") };
		e.PlayRadio = c.PlayRadio;
		// ShopRadio sits directly under the GUI root, beside PlayRadio, not under the end screen.
		e.ShopRadio = Control<UIRadioBtn>("ShopRadio", GUI.transform);
		e.deathMultipliers = new EZGUIEndScreenController.DeathAmountCreditMult[5];
		// Each multiplier pairs a death count with that count over five: i = 0 gives 5 deaths and
		// 1.0, while i = 4 gives 1 death and 0.2.
		for (int i = 0; i < 5; i++) e.deathMultipliers[i] = new EZGUIEndScreenController.DeathAmountCreditMult { deaths = 5 - i, mult = (5 - i) / 5f };
		return e;
	}

	/// <summary>
	/// Builds a row button with two text children named after it; for example, "CreditsDeath"
	/// yields CreditsDeathText and CreditsDeathAmount.
	/// </summary>
	static GameObject CreditRow(string name, Transform parent, out SpriteText text, out SpriteText amount)
	{
		UIButton row = Control<UIButton>(name, parent);
		text = Text(name + "Text", row.transform);
		amount = Text(name + "Amount", row.transform);
		return row.gameObject;
	}

	static void BuildMenus(EZGUIController c)
	{
		EZGUIStoryController story = c.StoryMenu.AddComponent<EZGUIStoryController>();
		story.MC = c;
		story.StoryScreen = Go("StoryScreen", c.StoryMenu.transform);
		// The ids "boss1" and "boss2" are the premade corridor levels in Scene.Boss.cs, and
		// boss_id adds "main" to name the boss stage itself.
		story.levels = new EZGUIStoryLevel[] { StoryLevel(story, "Chapter 1", "boss1", 5, 1, 5), StoryLevel(story, "Chapter 2", "boss2", 10, 5, 10) };
		// Chapter 2 requires Chapter 1 cleared, while Chapter 1's list stays empty, as StoryLevel
		// sets it.
		story.levels[1].clearedReq = new EZGUIStoryLevel[] { story.levels[0] };
		BuildMenuScreens(c);
		BuildShop(c);
		BuildNews(c);
		BuildOnline(c);
		BuildControls(c);
	}

	/// <summary>
	/// Builds one story entry, where req is the required level and from and to give the progress
	/// span; the child names carry the boss id, so "tap Play boss1" reaches one chapter's button.
	/// </summary>
	static EZGUIStoryLevel StoryLevel(EZGUIStoryController story, string name, string boss, int req, int from, int to)
	{
		EZGUIStoryLevel l = Add<EZGUIStoryLevel>("Story " + boss, story.StoryScreen.transform);
		l.OutwardName = name;
		l.level_id = boss;
		l.boss_id = boss + "main";
		l.levelReq = req;
		l.StartProgressLevel = from;
		l.EndProgressLevel = to;
		l.EndProgressExp = 1;
		l.clearedReq = new EZGUIStoryLevel[0];
		l.LockStar = Control<UIStateToggleBtn>("LockStar " + boss, l.transform);
		// The toggle is given three states, in the order LOCK, READY, STAR.
		l.LockStar.stateNames = new string[] { "LOCK", "READY", "STAR" };
		l.ProgressSlider = Control<UISlider>("Progress " + boss, l.transform);
		l.turnOnAndOffWithSlider = new GameObject[0];
		l.frame = Control<UIStateToggleBtn>("Frame " + boss, l.transform);
		l.frame.stateNames = new string[] { "Unavailable", "Available", "Cleared" };
		l.playButton = Control<UIButton>("Play " + boss, l.transform);
		return l;
	}

	/// <summary>
	/// The factory is a root object with no parent, filled by BuildWeapons and then kept by the
	/// StateManager.
	/// </summary>
	static GameObject BuildWeaponFactory()
	{
		GameObject f = Go("WeaponFactory");
		BuildWeapons(f);
		return f;
	}

	static GameObject BuildArmorFactory()
	{
		GameObject f = Go("ArmorFactory");
		BuildArmor(f);
		return f;
	}

	// Each part of the scene, in its own file (Scene.<Part>.cs).
	static partial void BuildMenuScreens(EZGUIController c);
	static partial void BuildShop(EZGUIController c);
	static partial void BuildNews(EZGUIController c);
	static partial void BuildOnline(EZGUIController c);
	static partial void BuildControls(EZGUIController c);
	static partial void BuildWeapons(GameObject weaponFactory);
	static partial void BuildArmor(GameObject armorFactory);
	/// <summary>
	/// These parts run inside LoadScene in this order, after the Game root is tagged; the ones
	/// above them run from Build.
	/// </summary>
	static partial void BuildGame();
	static partial void BuildCombat();
	static partial void BuildFinish();
	static partial void BuildBoss();
	static partial void BuildGhosts();
	static partial void BuildPieceExtras();
	static partial void BuildTuning();
	static partial void BuildTuningTargets();
	static partial void BuildScenery();
	static partial void BuildDevTools();
}
