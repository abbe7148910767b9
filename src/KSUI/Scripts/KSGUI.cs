/*
 * Holds a static registry of GUI widgets, each a primitive plane with its collider destroyed, and
 * hands back the widget's list index as the id that every later call uses. Awake on the scene
 * instance resets the registry and caches the camera, the screen extents in world space and the
 * atlas, so it has to run before any Create call. Check(id) tests the mouse and touches against a
 * widget and records a hit through SetPressed, which prefers the lowest Z; the next Check for that
 * id fires Press. LateUpdate drives registered per-frame updates and drops presses that nobody
 * reports.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class KSGUI : MonoBehaviour {
	/// <summary>
	/// The index in this list is the widget's id: each Create method passes the current count to
	/// Create and then appends, so the id the widget is given matches its slot.
	/// </summary>
	private static List<KSButton> mButtons = new List<KSButton>();
	/// <summary>
	/// Ids whose KSUpdate runs in every LateUpdate until it returns false.
	/// </summary>
	private static List<int> mNeedUpdate = new List<int>();
	/// <summary>
	/// Id waiting to be reported by the next Check for that id; -1 means none.
	/// </summary>
	private static int mPressedID = -1;
	private static int mPressedReset = 0;
	private static int mPrevPressed = -1;
	private static int mButtonCount = 0;
	public Camera mGUICam;
	private static Camera mSCam = null;
	public Material mAtlas;
	public GameObject mTextMesh;
	private static GameObject ButtonPrefab;
	public static Material Atlas;
	public static GameObject TextObject { get; private set; }
	public static Vector3 StartPoint { get; private set; }
	public static Vector3 TotalScreen { get; private set; }
	public static int TextureWidth { get; private set; }
	public static int TextureHeight { get; private set; }
	private static Transform mLocTrans;
	private bool mInitiated = false;
	
	private void Awake() {
		if(mInitiated != false) {
			return;
		}
		// Static state is rebuilt here, so ids returned before a KSGUI instance wakes no longer
		// refer to anything.
		mLocTrans = mGUICam.transform;
		if(mButtonCount > 0) {
			mButtonCount = 0;
		}
		mButtons = new List<KSButton>();
		mNeedUpdate = new List<int>();
		mButtonCount = 0;
		mPressedID = -1;
		mSCam = mGUICam;
		// Screen point (0, Screen.height) is the top-left corner in Unity screen space, so
		// StartPoint is that corner in world space and TotalScreen spans from it to the
		// bottom-right; KSTextInput uses both to map top-left-origin rects into world positions.
		StartPoint = mGUICam.ScreenToWorldPoint(new Vector3(0, Screen.height, mGUICam.transform.position.z));
		TotalScreen = mGUICam.ScreenToWorldPoint(new Vector3(Screen.width, 0, mGUICam.transform.position.z)) - StartPoint;
		Atlas = mAtlas;
		TextureWidth = Atlas.mainTexture.width;
		TextureHeight = Atlas.mainTexture.height;
		TextObject = mTextMesh;
		mInitiated = true;
	}
	
	// Update is called once per frame
	private void LateUpdate() {
		// Walks backwards so RemoveAt does not shift entries that have not been visited yet.
		for(int a = mNeedUpdate.Count - 1; a >= 0; a--) {
			if(!mButtons[mNeedUpdate[a]].KSUpdate()) {
				mNeedUpdate.RemoveAt(a);
			}
		}
		// A press nobody claims is dropped: if mPressedID is set in frame 1, the counter reads 1,
		// 2 and 3 in the LateUpdates of frames 2 to 4, and it is cleared back to -1 in frame 4.
		if(mPressedID == mPrevPressed) {
			mPressedReset++;
			if(mPressedReset > 2) {
				mPressedReset = 0;
				mPressedID = -1;
			}
		} else {
			mPressedReset = 0;
		}
		mPrevPressed = mPressedID;
	}
	
	/// <summary>
	/// Bare widget: it gets no material or texture and, unlike the other Create methods, it is not
	/// parented to the camera.
	/// </summary>
	public static int CreateButton(Rect rect, int z) {
		KSButton button = GameObject.CreatePrimitive(PrimitiveType.Plane).AddComponent<KSButton>();
		Object.Destroy(button.collider);
		button.Create(mButtons.Count);
		button.SetRect(rect, mLocTrans);
		button.SetZ(z);
		mButtons.Add(button);
		mButtonCount = mButtons.Count;
		
		Vector3 prevPos = mLocTrans.position;
		mLocTrans.position = Vector3.back * -10;
		mLocTrans.position = prevPos;
		
		return mButtons.Count - 1;
	}
	
	// Create a button using an atlases texture
	public static int CreateButton(Rect rect, Rect normalTexRect, Rect inactiveTexRect, int z) {
		KSButton button = GameObject.CreatePrimitive(PrimitiveType.Plane).AddComponent<KSButton>();
		Object.Destroy(button.collider);
		button.Create(mButtons.Count);
		button.SetRect(rect, mLocTrans);
		button.SetMaterial(Atlas);
		// Both atlas regions are kept on the button, and it starts out showing the normal one.
		button.mNormalTex = normalTexRect;
		button.mInactiveTex = inactiveTexRect;
		button.SetTexture(normalTexRect);
		button.SetZ(z);
		
		button.transform.parent = mSCam.transform;
		button.name = "KSButton";
		mButtons.Add(button);
		mButtonCount = mButtons.Count;
		
		// While the button is being parented, the camera is moved to Vector3.back * -10, which is
		// (0, 0, 10), and then returned to where it was.
		Vector3 prevPos = mLocTrans.position;
		mLocTrans.position = Vector3.back * -10;
		button.transform.parent = mLocTrans;
		mLocTrans.position = prevPos;
		
		return mButtons.Count - 1;
	}
	
	public static int CreateTextField(Rect rect, int z) {
		KSTextInput button = GameObject.CreatePrimitive(PrimitiveType.Plane).AddComponent<KSTextInput>();
		Object.Destroy(button.collider);
		button.Create(mButtons.Count);
		button.SetRect(rect, mLocTrans);
		button.SetZ(z);
		button.Initiate(TextObject);
		button.transform.parent = mSCam.transform;
		mButtons.Add(button);
		mButtonCount = mButtons.Count;
		
		Vector3 prevPos = mLocTrans.position;
		mLocTrans.position = Vector3.back * -10;
		button.transform.parent = mLocTrans;
		mLocTrans.position = prevPos;
		
		return mButtons.Count - 1;
	}
	
	public static int CreateTextField(Rect rect, Rect textureRect, int z) {
		KSTextInput button = GameObject.CreatePrimitive(PrimitiveType.Plane).AddComponent<KSTextInput>();
		Object.Destroy(button.collider);
		button.Create(mButtons.Count);
		button.SetRect(rect, mLocTrans);
		button.SetMaterial(Atlas);
		button.SetTexture(textureRect);
		button.SetZ(z);
		button.Initiate(TextObject);
		button.transform.parent = mSCam.transform;
		mButtons.Add(button);
		mButtonCount = mButtons.Count;
		
		Vector3 prevPos = mLocTrans.position;
		mLocTrans.position = Vector3.back * -10;
		button.transform.parent = mLocTrans;
		mLocTrans.position = prevPos;
		
		return mButtons.Count - 1;
	}
	
	public static int CreateCheckBox(Rect rect, int z) {
		KSCheckBox button = GameObject.CreatePrimitive(PrimitiveType.Plane).AddComponent<KSCheckBox>();
		Object.Destroy(button.collider);
		button.Create(mButtons.Count);
		button.SetRect(rect, mLocTrans);
		button.SetMaterial(Atlas);
		button.SetZ(z);
		
		button.transform.parent = mSCam.transform;
		mButtons.Add(button);
		mButtonCount = mButtons.Count;
		
		Vector3 prevPos = mLocTrans.position;
		mLocTrans.position = Vector3.back * -10;
		button.transform.parent = mLocTrans;
		mLocTrans.position = prevPos;
		
		return mButtons.Count - 1;
	}
	
	public static int CreateCheckBox(Rect rect, Rect texUp, Rect texDown, int z) {
		KSCheckBox button = GameObject.CreatePrimitive(PrimitiveType.Plane).AddComponent<KSCheckBox>();
		Object.Destroy(button.collider);
		button.Create(mButtons.Count);
		button.SetRect(rect, mLocTrans);
		button.SetMaterial(Atlas);
		button.mUp = texUp;
		button.mDown = texDown;
		button.SetTexture(texUp);
		button.SetZ(z);
		
		button.transform.parent = mSCam.transform;
		mButtons.Add(button);
		mButtonCount = mButtons.Count;
		
		Vector3 prevPos = mLocTrans.position;
		mLocTrans.position = Vector3.back * -10;
		button.transform.parent = mLocTrans;
		mLocTrans.position = prevPos;
		
		return mButtons.Count - 1;
	}
	
	/// <summary>
	/// Creates one radio button per entry of rect; texUp and texDown are indexed in step with it,
	/// so they need at least as many entries. Ids come out consecutive: with 5 widgets already
	/// registered and 3 rects, the result is {5, 6, 7}.
	/// </summary>
	public static int[] CreateRadioGroup(Rect[] rect, Rect[] texUp, Rect[] texDown, int z) {
		int[] ids = new int[rect.Length];
		KSRadioButton[] btns = new KSRadioButton[ids.Length];
		for(int i = 0; i < rect.Length; i++) {
			KSRadioButton button = GameObject.CreatePrimitive(PrimitiveType.Plane).AddComponent<KSRadioButton>();
			Object.Destroy(button.collider);
			button.Create(mButtons.Count);
			button.SetRect(rect[i], mLocTrans);
			button.SetMaterial(Atlas);
			button.mUp = texUp[i];
			button.mDown = texDown[i];
			button.SetTexture(texUp[i]);
			button.SetZ(z);
			
			button.transform.parent = mSCam.transform;
			btns[i] = button;
			mButtons.Add(button);
			ids[i] = mButtons.Count - 1;
			
			Vector3 prevPos = mLocTrans.position;
			mLocTrans.position = Vector3.back * -10;
			button.transform.parent = mLocTrans;
			mLocTrans.position = prevPos;
		}
		// Every member gets the same btns array as its group, so pressing one deactivates all of
		// them, itself included, before it turns itself on.
		for(int i = 0; i < ids.Length; i++) {
			(mButtons[ids[i]] as KSRadioButton).mGroup = btns;
		}
		mButtonCount = mButtons.Count;
		return ids;
	}
	
	public static int CreateText(Rect rect, int z) {
		KSText button = GameObject.CreatePrimitive(PrimitiveType.Plane).AddComponent<KSText>();
		Object.Destroy(button.collider);
		button.Create(mButtons.Count);
		button.SetRect(rect, mLocTrans);
		button.SetZ(z);
		button.Initiate(TextObject);
		
		button.transform.parent = mSCam.transform;
		mButtons.Add(button);
		mButtonCount = mButtons.Count;
		
		Vector3 prevPos = mLocTrans.position;
		mLocTrans.position = Vector3.back * -10;
		button.transform.parent = mLocTrans;
		mLocTrans.position = prevPos;
		
		return mButtons.Count - 1;
	}
	
	public static int CreateText(Rect rect, Rect textureRect, int z) {
		KSText button = GameObject.CreatePrimitive(PrimitiveType.Plane).AddComponent<KSText>();
		Object.Destroy(button.collider);
		button.Create(mButtons.Count);
		button.SetRect(rect, mLocTrans);
		button.SetMaterial(Atlas);
		button.SetTexture(textureRect);
		button.SetZ(z);
		button.Initiate(TextObject);
		
		button.transform.parent = mSCam.transform;
		mButtons.Add(button);
		mButtonCount = mButtons.Count;
		
		Vector3 prevPos = mLocTrans.position;
		mLocTrans.position = Vector3.back * -10;
		button.transform.parent = mLocTrans;
		mLocTrans.position = prevPos;
		
		return mButtons.Count - 1;
	}
	
	/// <summary>
	/// Returns true if a press recorded by an earlier call for this id is pending, firing Press
	/// once and clearing it. It then tests this frame's input and may record a new press for the
	/// same id, which a later call reports.
	/// </summary>
	public static bool Check(int id) {
		bool result = false;
		if(id == mPressedID) {
			result = true;
			mButtons[mPressedID].Press();
			mPressedID = -1;
		}
		
		if(id >= mButtons.Count) {
			Debug.Log("Button " + id + " is out of array range.");
			return false;
		}
		// With nothing held, no new press can be recorded, although a pending one was already
		// reported above.
		if(!Input.GetMouseButton(0) && Input.touches.Length <= 0) {
			return false;
		}
		// Inactive or Locked widgets cannot be pressed. Input y is flipped because mRect uses a
		// top-left origin: with Screen.height 480, a mouse at y 400 is tested as rect y 80.
		if(mButtons[id].mGameObject.active == true && !mButtons[id].Locked) {
			for(int i = 0; i < Input.touches.Length; i++) {
				if(mButtons[id].mRect.Contains(new Vector2(Input.touches[i].position.x, Screen.height - Input.touches[i].position.y))) {
					SetPressed(id);
					break;
				}
			}
			// One matching touch is enough; the mouse is tested on its own and may call SetPressed
			// again.
			if(Input.GetMouseButton(0) && mButtons[id].mRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) {
				SetPressed(id);
			}
		}
	
		return result;
	}
	
	public static KSEventHandler Params(int id) {
		return mButtons[id].mEventHandler;
	}
	
	public static KSButton GetButton(int id) {
		return mButtons[id];
	}
	
	/// <summary>
	/// Keeps the frontmost candidate when several widgets overlap: a lower Z wins, so if widgets
	/// with Z 1 and Z 3 are both hit, the one with Z 1 stays. A current holder that is inactive is
	/// always replaced.
	/// </summary>
	private static void SetPressed(int id) {
		if(mPressedID == -1 || !mButtons[mPressedID].gameObject.active) {
			mPressedID = id;
		} else {
			if(mButtons[id].Z < mButtons[mPressedID].Z) {
				mPressedID = id;
			}
		}
	}
	
	/// <summary>
	/// Duplicate ids are ignored, so each id is updated at most once per LateUpdate.
	/// </summary>
	public static void RegisterUpdate(int id) {
		if(!mNeedUpdate.Contains(id)) {
			mNeedUpdate.Add(id);
		}
	}
	
	public static void SetActiveState(int id, bool state) {
		if(id >= mButtons.Count) {
			return;
		}
		mButtons[id].mGameObject.active = state;
	}
	
	public static void SetActiveState(int[] ids, bool state) {
		for(int i = 0; i < ids.Length; i++) {
			if(ids[i] == -1) {
				continue;
			}
			if(ids[i] >= mButtons.Count) {
				continue;
			}
			mButtons[ids[i]].mGameObject.active = state;
		}
	}
	
	public static void DeactivateAll() {
		for(int i = mButtons.Count - 1; i >= 0; i--) {
			mButtons[i].mGameObject.active = false;
		}
	}
	
	public static Rect GetButtonRect(int id) {
		return mButtons[id].mRect;
	}
	
	public static void Rescale(int id, Vector2 scale) {
		mButtons[id].Rescale(scale);
	}
}

public class KSRadioButton : KSButton {
	public KSButton[] mGroup;
	public Rect mUp, mDown;
	
	/// <summary>
	/// Turns every group member off, then turns itself on and shows mDown.
	/// </summary>
	public override void Press() {
		for(int i = 0; i < mGroup.Length; i++) {
			mGroup[i].Deactivate();
		}
		mEventHandler.Bool = true;
		SetTexture(mEventHandler.Bool ? mDown : mUp);
	}
	
	/// <summary>
	/// After the base deactivation, the texture follows whatever Bool remains: mDown when true, mUp
	/// when false.
	/// </summary>
	public override void Deactivate() {
		base.Deactivate();
		SetTexture(mEventHandler.Bool ? mDown : mUp);
	}
}
