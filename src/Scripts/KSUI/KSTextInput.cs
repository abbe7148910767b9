/*
 * Text field widget drawn with GUI.TextField at mRect on every OnGUI pass; the result is copied
 * into mText, the event handler's String and a cloned TextMesh.
 */
using UnityEngine;

public class KSTextInput : KSButton {
	private TextMesh mMesh = null;
	private bool mTyping = false;
	private string mText = string.Empty;
	public string Text { get { return mText; } }
	
	public override void Press() {
		base.Press();
		mTyping = true;
	}
	
	public void Initiate(GameObject textMesh) {
		mMesh = (Object.Instantiate(textMesh) as GameObject).GetComponent<TextMesh>();
		mMesh.transform.parent = base.transform;
		mMesh.transform.localPosition += Vector3.back * 0.01F;
		// Maps the rect's top-left corner from screen fractions onto KSGUI's world extents, so
		// KSGUI.Awake must have run first: a rect x of 256 on a 1024-wide screen lands a quarter
		// of TotalScreen.x to the right of StartPoint.
		mMesh.transform.position = new Vector3(KSGUI.StartPoint.x + mRect.x / Screen.width * KSGUI.TotalScreen.x, KSGUI.StartPoint.y + mRect.y / Screen.height * KSGUI.TotalScreen.y, 0);
		SetText(mText);
	}
	
	private void SetText(string text) {
		mText = text;
		mEventHandler.String = mText;
		mMesh.text = text;
	}
	
	private void Update() {
		if(!mTyping) {
			return;
		}
		
		mTyping = false;
	}
	
	private void OnEnable() {
		if(mMesh != null) {
			mMesh.gameObject.active = true;
		}
	}
	
	private void OnDisable() {
		if(mMesh != null) {
			mMesh.gameObject.active = false;
		}
	}
	
	private void OnGUI()
    {
        SetText(GUI.TextField(mRect, mText));
    }
}
