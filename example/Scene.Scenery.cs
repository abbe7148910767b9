// The menu's scenery: the drone mascot Spakk wandering between its points of interest, the holographic Hali, the backdrop.
using UnityEngine;

public static partial class MainScene
{
	static partial void BuildScenery()
	{
		Transform menu = Menu.transform;
		OrbitPoint orbit = Add<OrbitPoint>("SpakkOrbit", menu);
		// The orbit and Spakk start at the same spot, (0, -10, 5). The orbit point is 2 units
		// along the orbit's local x.
		orbit.transform.position = new Vector3(0, -10, 5);
		orbit.mOrbitPoint = Go("SpakkOrbitPoint", orbit.transform).transform;
		orbit.mOrbitPoint.localPosition = new Vector3(2, 0, 0);

		MenuSpakk spakk = Add<MenuSpakk>("MenuSpakk", menu);
		spakk.transform.position = new Vector3(0, -10, 5);
		spakk.gameObject.AddComponent<Rigidbody>().useGravity = false;
		spakk.mOrbit = orbit;
		// The rotation-speed curve rises linearly from 0 at 0 to 1 at 1.
		spakk.mRotationSpeed = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		DroneFinController fins = spakk.mFinController = spakk.gameObject.AddComponent<DroneFinController>();
		// Fins and axes pair by index: the left fin turns about forward and the right fin about
		// back, so the two turn opposite ways.
		fins.mFins = new Transform[] { Go("FinLeft", spakk.transform).transform, Go("FinRight", spakk.transform).transform };
		fins.mRotationAxises = new Vector3[] { Vector3.forward, Vector3.back };
		spakk.mFace = Add<MeshRenderer>("SpakkFace", spakk.transform);
		// The five face groups follow the moods array by index, so group 0 is Normal, and that is
		// the face shown at start.
		spakk.mFaces = new SpakkFaceGroup[5];
		string[] moods = { "Normal", "Happy", "Angry", "Sad", "Derp" };
		for (int i = 0; i < moods.Length; i++)
			spakk.mFaces[i] = new SpakkFaceGroup { mFaces = new Material[] { Blank<Material>("Spakk" + moods[i]) } };
		spakk.mFace.material = spakk.mFaces[0].mFaces[0];
		spakk.mInterestMain = new SpakkInterest[] { Add<SpakkInterest>("SpakkInterestMain", menu) };
		spakk.mInterestMain[0].transform.position = new Vector3(0, -5, 8);
		// The play interests are two points. The first looks at the menu camera; the second has no
		// look target set.
		spakk.mInterestPlay = new SpakkInterest[] { Add<SpakkInterest>("SpakkInterestPlay", menu), Add<SpakkInterest>("SpakkInterestShop", menu) };
		spakk.mInterestPlay[0].transform.position = new Vector3(8, -10, 5);
		spakk.mInterestPlay[0].mLookAt = Controller.mainMenuCamera.transform;
		spakk.mInterestPlay[1].transform.position = new Vector3(-6, -12, 5);
		Control<UIButton>("Spakk", spakk.transform, spakk, "Click");

		Add<MainMenuBackground>("MainMenuBackground", menu).gameObject.AddComponent<MeshRenderer>();
		// The MenuCamera goes on the existing main-menu camera, with an audio source and no
		// placements.
		MenuCamera cam = Controller.mainMenuCamera.gameObject.AddComponent<MenuCamera>();
		cam.gameObject.AddComponent<AudioSource>();
		cam.mPlacements = new CamPlacement[0];

		HoloHali holo = Add<HoloHali>("HoloHali", menu);
		holo.mGFX = Add<Animation>("HoloHaliGFX", holo.transform);
		holo.mGFXTrans = holo.mGFX.transform;
		Add<SkinnedMeshRenderer>("HoloHaliMesh", holo.mGFXTrans);
		// The nodes sit at x = -3, 0 and 3 for i = 0, 1, 2, at y -12 and z 8. Each has Walk with
		// play time 0.6 and Idle with 0.4, and a flat y-offset curve of 0.
		holo.mNodes = new HoloNode[3];
		for (int i = 0; i < 3; i++)
		{
			HoloNode n = holo.mNodes[i] = Add<HoloNode>("HoloNode" + i, holo.transform);
			n.transform.position = new Vector3(-3 + 3 * i, -12, 8);
			n.mAnims = new HoloAnimation[] { new HoloAnimation { mAnimName = "Walk", mPlayTime = 0.6f }, new HoloAnimation { mAnimName = "Idle", mPlayTime = 0.4f } };
			n.mYOffset = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
		}
		holo.mChainTriggered = new ActivatedPiece[0];

		Transform g = GUI.transform;
		// The ortho resizer sits under the OrthoGUI camera and uses that same camera as its
		// virtual screen.
		Add<OrthoResizer>("OrthoBackdrop", Controller.OrthoGUI.transform).VirtualScreenCamera = Controller.OrthoGUI;
		ImOnTelevision tv = Add<ImOnTelevision>("ImOnTelevision", g);
		tv.GUICam = Controller.GUICamera;
		tv.OrthoGUI = Controller.OrthoGUI;
		// ImOnTelevision resizes the in-game interface as sprites and the boss bars as game
		// objects.
		tv.makeSpritesResize = new GameObject[] { Controller.InGameInterface };
		tv.makeGameObjectsResize = new GameObject[] { Controller.BossBars };
	}
}
