/*
 * Chooses among NeoStates by priority, with the lower mPriority number winning. On each Update,
 * unless the current state has mDoUntilFinished set, the first state in array order that beats the
 * current one (or any state, if there is none) and passes Check replaces it: the old state is
 * ended and the new one begun. When UpdateState returns false, that state ends and a replacement
 * is picked at once.
 */
using UnityEngine;

public class NeoStateMachine : MonoBehaviour {
	public Sensor[] mSensors;
	public NeoAction[] mActions;
	public NeoState[] mStates;
	public string mCurrentStateName = "Not Set";
	private NeoState mCurrentState;
	private bool mHasNewState;
	
	private void Awake() {
		for(int i = 0; i < mStates.Length; i++) {
			mStates[i].Machine = this;
		}
		Enemy tempEnemy = GetComponent<Enemy>();
		if(tempEnemy != null) {
			tempEnemy.mHasStateMachine = true;
		}
	}
	
	// Update is called once per frame
	private void Update() {
		UpdateCurrentState();
		if(mCurrentState == null) {
			return;
		}
		if(!mCurrentState.UpdateState()) {
			mCurrentState.EndState();
			mCurrentState = null;
			UpdateCurrentState();
		}
	}
	
	private void UpdateCurrentState() {
		if(mCurrentState != null && mCurrentState.mDoUntilFinished) {
			return;
		}
		mHasNewState = false;
		for(int i = 0; i < mStates.Length; i++) {
			if(mCurrentState == null || (mStates[i].mPriority < mCurrentState.mPriority)) {
				if(mStates[i].Check()) {
					if(mCurrentState != null) {
						mCurrentState.EndState();
					}
					mCurrentState = mStates[i];
					mCurrentStateName = mCurrentState.mName;
					mHasNewState = true;
					break;
				}
			}
		}
		if(mHasNewState) {
			mCurrentState.BeginState();
		}
	}
}
