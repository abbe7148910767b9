/*
 * Plays its ATLEvent list as a sequence. Each step's action is updated every frame, and the
 * timeline moves on either when that action returns false or, without mWaitUntilDone, once
 * mWaitForSeconds have passed. UpdateAction returns false after the last step.
 */
using UnityEngine;

[System.Serializable]
public class ATLEvent {
	public NeoAction mAction;
	public bool mWaitUntilDone;
	public float mWaitForSeconds;
}

public class ActionTimeLine : NeoAction {
	public ATLEvent[] mActions;
	
	private int mCurrentIndex;
	private float mTimer;
	
	public override void BeginAction() {
		base.BeginAction();
		mCurrentIndex = 0;
		mTimer = 0;
		mActions[mCurrentIndex].mAction.BeginAction();
	}
	
	private bool result;
	
	public override bool UpdateAction() {
		result = mActions[mCurrentIndex].mAction.UpdateAction();
		if(mActions[mCurrentIndex].mWaitUntilDone) {
			if(!result) {
				return NextAction();
			}
			return true;
		}
		mTimer += Time.deltaTime;
		// A timed step's own result is ignored.
		if(mTimer >= mActions[mCurrentIndex].mWaitForSeconds) {
			return NextAction();
		}
		return true;
	}
	
	private bool NextAction() {
		mCurrentIndex++;
		if(mCurrentIndex >= mActions.Length) {
			return false;
		}
		mActions[mCurrentIndex].mAction.BeginAction();
		mTimer = 0;
		return true;
	}
}
