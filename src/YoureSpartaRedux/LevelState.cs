using UnityEngine;

public class LevelState : PrefState
{
    public int mLevel = 0;

	// Place all object good places.
	void Start()
	{
		PrefStateManager.Register(this);
		mInitialized = true;
		mGO = gameObject;
		UpdateState();
	}

	// Handle the editor! Manually access main menu in editor
	void OnEnable()
	{
		// Skips calls before Start, which registers the state and sets mGO.
		if(mInitialized)
			UpdateState();
	}

	public override void UpdateState()
	{
		if(OnlyUpdateWhenEnabled)
		if(!gameObject.active)
			return;

        // The object takes mStateOnPref once the player level reaches mLevel, and the opposite
        // below it.
        mIsSet = GUIAccess.PlayerLevel >= mLevel;
		if(mIsSet)
		{
			if(recursive)
				mGO.SetActiveRecursively(mStateOnPref);
			else mGO.active = mStateOnPref;
		}
		else
		{
			if(recursive)
				mGO.SetActiveRecursively(!mStateOnPref);
			else mGO.active = !mStateOnPref;
		}
	}
}
