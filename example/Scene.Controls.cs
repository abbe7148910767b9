// The controls: the in-game buttons (the colliders EZGUIController reads touches on), their layout editor opened from the
// pause menu, and the small KSGUI screen (its own layout editor, the frame rate and a radio group).
using UnityEngine;

public static partial class MainScene
{
	/// <summary>
	/// Expects a PauseController already under GUI, as BuildPause adds, and Wardrobe-independent
	/// EZGUI parts from c; the four button colliders of c are moved under a new
	/// IngameButtonsController root, and the same slaves and colliders are then handed to the
	/// ControlsConfigController, so the loop below must run before the editor is wired.
	/// </summary>
	static partial void BuildControls(EZGUIController c)
	{
		Transform g = GUI.transform;
		IngameButtonsController ingame = Add<IngameButtonsController>("IngameButtons", c.InGameInterface.transform);
		Transform root = ingame.transform;
		root.localPosition = new Vector3(0f, 0f, 1f);
		EZScreenPlacement place = ingame.gameObject.AddComponent<EZScreenPlacement>();
		place.renderCamera = c.OrthoGUI;
		// Screen.width and Screen.height are ints, so the halves are whole pixels: a width of 1025
		// gives 512.
		place.screenPos = new Vector3(Screen.width / 2, Screen.height / 2, 1f);
		ingame.gameObject.AddComponent<MoveControlsUp_iPad>().waitTime = 1f;

		// The order is the contract: index 0 is left, 1 right, 2 jump, 3 shoot, and cc.goLeft
		// through cc.shoot and cc.ButtonColliders read the same indexes.
		GameObject[] buttons = { c.LeftButtonCollider, c.RightButtonCollider, c.JumpButtonCollider, c.ShootButtonCollider };
		IngameButtonSlave[] slaves = new IngameButtonSlave[buttons.Length];
		Collider[] colliders = new Collider[buttons.Length];
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].transform.parent = root;
			IngameButtonSlave s = slaves[i] = buttons[i].AddComponent<IngameButtonSlave>();
			// Each button gets two markers under the root: Visible at the root's origin and Away
			// eight units below it.
			s.Visible = Go(buttons[i].name + "Visible", root).transform;
			s.Away = Go(buttons[i].name + "Away", root).transform;
			s.Away.localPosition = new Vector3(0f, -8f, 0f);
			SphereCollider col = buttons[i].AddComponent<SphereCollider>();
			// This radius matches cc.colliderRadius below; change both together.
			col.radius = 0.75f;
			colliders[i] = col;
		}
		ingame.controlledButtons = slaves;

		ControlsConfigController cc = Add<ControlsConfigController>("ControlsEditor", g);
		// Positions are fractions between 0 and 1; the phone layout sets large, the tablet layout
		// leaves it at its default and sits closer to the edges (0.05 and 0.95 against 0.05 and
		// 0.95 with 0.18 and 0.82 inside).
		cc.phoneConfig = new ControlsConfig { large = true, goLeftPos = new Vector3(0.05f, 0.1f, 0f), goRightPos = new Vector3(0.25f, 0.1f, 0f), jumpPos = new Vector3(0.75f, 0.1f, 0f), shootPos = new Vector3(0.95f, 0.25f, 0f) };
		cc.tabletConfig = new ControlsConfig { goLeftPos = new Vector3(0.05f, 0.05f, 0f), goRightPos = new Vector3(0.18f, 0.05f, 0f), jumpPos = new Vector3(0.82f, 0.05f, 0f), shootPos = new Vector3(0.95f, 0.18f, 0f) };
		// Two boxes of corners around the root: the large one spans 14 by 9 units, the small one
		// 13 by 8.
		cc.LARGE_BOTTOM_LEFT = Go("LargeBottomLeft", root).transform;
		cc.LARGE_TOP_RIGHT = Go("LargeTopRight", root).transform;
		cc.SMALL_BOTTOM_LEFT = Go("SmallBottomLeft", root).transform;
		cc.SMALL_TOP_RIGHT = Go("SmallTopRight", root).transform;
		cc.LARGE_BOTTOM_LEFT.localPosition = new Vector3(-7f, -4.5f, 0f);
		cc.LARGE_TOP_RIGHT.localPosition = new Vector3(7f, 4.5f, 0f);
		cc.SMALL_BOTTOM_LEFT.localPosition = new Vector3(-6.5f, -4f, 0f);
		cc.SMALL_TOP_RIGHT.localPosition = new Vector3(6.5f, 4f, 0f);
		cc.goLeft = slaves[0];
		cc.goRight = slaves[1];
		cc.jump = slaves[2];
		cc.shoot = slaves[3];
		cc.smallScale = 0.7f;
		cc.colliderRadius = 0.75f;
		cc.ButtonColliders = colliders;
		// A mask of 1 holds only layer 0.
		cc.moveMask = 1;
		cc.menuCam = c.OrthoGUI;
		cc.MenuParent = Go("ControlsMenu", cc.transform);
		Transform menu = cc.MenuParent.transform;
		Control<UIButton>("ControlsDone", menu, cc, "StopEditing");
		Control<UIButton>("ControlsReset", menu, cc, "Reset");
		// The two radio buttons are kept on cc next to the plain Done and Reset buttons.
		cc.PhoneButton = Control<UIRadioBtn>("ControlsPhone", menu, cc, "Large");
		cc.TabletButton = Control<UIRadioBtn>("ControlsTablet", menu, cc, "Small");
		UIPanel blocker = Panel("ControlsBlocker", cc.transform);
		// The blocker starts inactive with all its children.
		blocker.gameObject.SetActiveRecursively(false);
		cc.editBlockers = new UIPanel[] { blocker };

		// The editor opens from the pause menu's panel, which it hides while editing.
		PauseController pause = GUI.GetComponentInChildren<PauseController>();
		// The editor's entry button sits on the pause menu's field panel, so it is reachable only
		// from the pause menu.
		Control<UIButton>("EditControls", pause.FieldPanel.transform, cc, "StartEditing");

		BuildKSGUI(g);
	}

	static void BuildKSGUI(Transform g)
	{
		// A KSGUI with its own camera, a blank 2048 by 2048 atlas and a TextMesh prefab, plus
		// three children under it.
		KSGUI ks = Add<KSGUI>("KSGUI", g);
		ks.mGUICam = Add<Camera>("KSGUICamera", ks.transform);
		ks.mGUICam.transform.position = new Vector3(0f, 20f, 0f);
		ks.mAtlas = Blank<Material>("KSAtlas");
		ks.mAtlas.mainTexture = new Texture2D(2048, 2048);
		GameObject text = Go("KSTextMesh");
		text.AddComponent<TextMesh>();
		// The text mesh object has no parent: it is made an asset and ks refers to it.
		Engine.MakeAsset(text);
		ks.mTextMesh = text;

		Add<ControlChangeReturn>("ControlChange", ks.transform);
		Add<FPSDisplay>("FPSDisplay", ks.transform);
		KSTest test = Add<KSTest>("TestUI", ks.transform);
		test.mZ = 40;
		// The three arrays pair by index: screen rectangles 60 by 30 at x 20, 90 and 160, and
		// atlas cells 128 by 64, mTex in the row at y 0 and mTex2 in the row below at y 64.
		test.mPos = new Rect[] { new Rect(20, 20, 60, 30), new Rect(90, 20, 60, 30), new Rect(160, 20, 60, 30) };
		test.mTex = new Rect[] { new Rect(0, 0, 128, 64), new Rect(128, 0, 128, 64), new Rect(256, 0, 128, 64) };
		test.mTex2 = new Rect[] { new Rect(0, 64, 128, 64), new Rect(128, 64, 128, 64), new Rect(256, 64, 128, 64) };
	}
}
