/*
 * A KSButton whose press flips its checked state and shows mDown or mUp; Deactivate unchecks it.
 */
using UnityEngine;

public class KSCheckBox : KSButton {
	public Rect mUp, mDown;
	
	public override void Press() {
		mEventHandler.Bool = !mEventHandler.Bool;
		SetTexture(mEventHandler.Bool ? mDown : mUp);
	}
	
	public override void Deactivate() {
		base.Deactivate();
		SetTexture(mUp);
	}
}
