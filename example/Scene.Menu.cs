// The main menu's screens at the menu camera's places, the options screen and the objects shown or hidden by prefs and level.
using UnityEngine;

public static partial class MainScene
{
	/// <summary>
	/// Every screen is a child of the single MainMenu root, which is the only entry in c.menus.
	/// Each screen is positioned at the matching Trans* place of the controller through MenuPlace.
	/// Its buttons call the controller's methods by name.
	/// </summary>
	static partial void BuildMenuScreens(EZGUIController c)
	{
		GameObject main = Go("MainMenu", Menu.transform);
		c.menus = new GameObject[] { main };

		Transform center = MenuPlace("CenterScreen", main, c.TransCenter);
		Control<UIButton>("PlayButton", center, c, "GoToPlay");
		Control<UIButton>("OnlineButton", center, c, "GoToOnline");
		Control<UIButton>("OptionsButton", center, c, "GoToOptions");
		Control<UIButton>("ShopButton", center, c, "GoToShop");
		Control<UIButton>("TutorialButton", center, c, "GoToTutorial");

		Transform play = MenuPlace("PlayScreen", main, c.TransPlay);
		Control<UIButton>("MenuButton", play, c, "GoToCenter");
		// The story button gets a PrefState reading the BossScreenOFF pref.
		PrefState story = Control<UIButton>("StoryButton", play, c, "GoToStoryFromPlay").gameObject.AddComponent<PrefState>();
		story.mPref = "BossScreenOFF"; // the story map opens from level 3 (ModuleManager)
		// The boss sign is a LevelState with level 5.
		Add<LevelState>("BossSign", play).mLevel = 5;
		// The random-name and go buttons hang under the controller's TextField rather than the
		// play screen, so they show and hide with that field.
		Control<UIButton>("RandomNameButton", c.TextField.transform, c, "rampageKeyboard");
		Control<UIButton>("GoButton", c.TextField.transform, c, "SweepTowardsGate");
		// The dolly into play takes 1 with a field of view of 90. The move to the story menu takes
		// 0.5.
		c.dollyTime = 1f;
		c.DollyFOV = 90;

		Control<UIButton>("StoryBack", c.StoryMenu.transform, c, "GoToPlayFromStory");
		// The story stars carry a QualityDisabler.
		Add<ParticleEmitter>("StoryStars", c.StoryMenu.transform).gameObject.AddComponent<QualityDisabler>();
		c.goToStoryTime = 0.5f;

		Control<UIButton>("OnlineBack", MenuPlace("OnlineScreen", main, c.TransOnline), c, "GoToCenter");
		Control<UIButton>("ShopBack", MenuPlace("ShopScreen", main, c.TransShop), c, "GoToCenter");
		Transform tutorial = MenuPlace("TutorialScreen", main, c.TransTutorial);
		Control<UIButton>("StartTutorialButton", tutorial, c, "StartTutorial");
		Control<UIButton>("TutorialBack", tutorial, c, "GoToCenter");

		Transform options = MenuPlace("OptionsScreen", main, c.TransOptions);
		Control<UIButton>("OptionsBack", options, c, "GoToCenter");
		// OptionsController sits on the options screen itself. Each setting is a pair of radio
		// buttons under its own group object, stored in the controller's fields and calling the
		// controller's methods.
		OptionsController o = options.gameObject.AddComponent<OptionsController>();
		Transform group = Go("Music", options).transform;
		o.MusicOn = Control<UIRadioBtn>("MusicOn", group, o, "TurnMusicOn");
		o.MusicOff = Control<UIRadioBtn>("MusicOff", group, o, "TurnMusicOff");
		group = Go("SFX", options).transform;
		o.SFXOn = Control<UIRadioBtn>("SFXOn", group, o, "TurnSFXOn");
		o.SFXOff = Control<UIRadioBtn>("SFXOff", group, o, "TurnSFXOff");
		group = Go("Difficulty", options).transform;
		o.Casual = Control<UIRadioBtn>("Casual", group, o, "gosoft");
		o.Hardcore = Control<UIRadioBtn>("Hardcore", group, o, "GOHARD");
		group = Go("Quality", options).transform;
		o.gfxHigh = Control<UIRadioBtn>("GfxHigh", group, o, "GFXQualityHigh");
		o.gfxLow = Control<UIRadioBtn>("GfxLow", group, o, "GFXQualityLow");
		// the pause menu's own sound toggles
		group = Go("PauseMusic", c.PauseMenu.transform).transform;
		// These call the same methods as the options screen's sound buttons but fill the Alt
		// fields, so OptionsController holds both sets.
		o.AltMusicOn = Control<UIRadioBtn>("PauseMusicOn", group, o, "TurnMusicOn");
		o.AltMusicOff = Control<UIRadioBtn>("PauseMusicOff", group, o, "TurnMusicOff");
		group = Go("PauseSFX", c.PauseMenu.transform).transform;
		o.AltSFXOn = Control<UIRadioBtn>("PauseSFXOn", group, o, "TurnSFXOn");
		o.AltSFXOff = Control<UIRadioBtn>("PauseSFXOff", group, o, "TurnSFXOff");
	}

	/// <summary>
	/// MenuPlace copies only the world position of place, not its rotation, onto a new child of
	/// main.
	/// </summary>
	static Transform MenuPlace(string name, GameObject main, Transform place)
	{
		Transform t = Go(name, main.transform).transform;
		t.position = place.position;
		return t;
	}
}
