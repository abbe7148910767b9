/*
 * Sets a game object's active state from a PlayerPrefs flag read through PrefStateManager. If the
 * flag is set, the object gets mStateOnPref; otherwise it gets the opposite, applied to the object
 * alone or recursively. The component registers in Start, so ForceUpdate can reevaluate it, and it
 * reevaluates on each later enable.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Type = System.Type;

public class PrefState : MonoBehaviour 
{
    public bool OnlyUpdateWhenEnabled = false;
    public string mPref = "";
    public bool mStateOnPref = true;
    public bool recursive = false;


    protected bool mInitialized = false;
    protected bool mIsSet;

    protected GameObject mGO;

    void Start()
    {
        // Registration happens here, so the manager must already have run Awake.
        PrefStateManager.Register(this);
        mInitialized = true;
        mGO = gameObject;
        UpdateState();
    }

    void OnEnable()
    {
        // OnEnable runs before Start on the first enable. This guard skips that call, because mGO
        // is not yet assigned.
        if (mInitialized)
        {
            UpdateState();
        }
    }

    public virtual void UpdateState()
    {
        if (OnlyUpdateWhenEnabled && !gameObject.active)
        {
            return;
        }

        // Reads through the manager's per-frame cache, so many states sharing a pref cost one
        // lookup per frame.
        mIsSet = PrefStateManager.CheckResult(mPref);
        if (mIsSet)
        {
            if(recursive)
                mGO.SetActiveRecursively(mStateOnPref);
            else
                mGO.active = mStateOnPref;

        }
        else
        {
            if (recursive)
                mGO.SetActiveRecursively(!mStateOnPref);
            else
                mGO.active = !mStateOnPref;
        }

    }
}
