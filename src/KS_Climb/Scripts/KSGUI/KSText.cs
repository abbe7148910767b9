/*
 * Text label widget that clones a TextMesh prefab as a child and keeps its text in step with the
 * event handler's String, optionally wrapped.
 */
using UnityEngine;

public class KSText : KSButton {
	public TextMesh mMesh;
	private string mText = string.Empty;
	private int mMaxWidth = 10;
	public string Text { get { return mText; } }
	
	public void Initiate(GameObject textMesh) {
		mMesh = (Object.Instantiate(textMesh) as GameObject).GetComponent<TextMesh>();
		Transform meshTrans = mMesh.transform;
		meshTrans.parent = base.transform;
		meshTrans.localPosition = new Vector3(-0.5F, 0.5F, -0.1F);
		SetText(mText, false);
	}
	
	/// <summary>
	/// The handler gets the text before wrapping, while mText and Text end up wrapped. With
	/// mMaxWidth 10, "0123456789 abc" becomes "0123456789\nabc": the space at the break is dropped,
	/// and later breaks count the inserted newlines.
	/// </summary>
	public void SetText(string text, bool cap) {
		mText = text;
		if(mEventHandler.String != mText) {
			mEventHandler.String = mText;
		}
		if(cap && mMaxWidth > 0) {
			for(int i = mMaxWidth; i < mText.Length; i+= mMaxWidth) {
				mText = mText.Substring(0, i) + "\n" + mText.Substring(i + (mText[i].ToString() == " " ? 1 : 0));
			}
		}
		mMesh.text = mText;
	}
	
	public void SetTextOffset(Vector3 offset) {
		mMesh.transform.localPosition += offset;
	}
	
	public override void StringChanged(string text) {
		SetText(text, false);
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
}
