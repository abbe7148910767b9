/*
 * Slides one turret at a time between an inactive and an active position, and lets it track and
 * shoot only once it is fully out. A switch first retracts the turret that was out, then extends
 * the requested one. Update drives both moves with one timer, where 0 is the active position and 1
 * the inactive one. Activate and ActivateNext choose the turret, Deactivate silences all of them
 * and retracts, and mPrevious lets the cycle continue after a full retract.
 */
using UnityEngine;

public class TurretManager : MonoBehaviour
{
    #region READ/WRITE
    public float mTransitionTime = 1;
    public Transform mActivePosition;
    public Transform mInactivePosition;
    public WeaponTurret[] mTurrets;
    public Transform[] mTransforms;
    #endregion

    #region READ ONLY
    /// <summary>
    /// Signed rate: positive while retracting mCurrent (timer 0 to 1) and negative while extending
    /// mNext (1 to 0). It equals 1 / mTransitionTime, so 0.5 s gives 2.
    /// </summary>
    private float mTransitionSpeed;
    private float mTimer;
    private bool mChanging;
    /// <summary>
    /// mCurrent is the turret to retract and mNext the one to extend; -1 means none.
    /// </summary>
    private int mCurrent = -1;
    private int mNext = -1;
    private int mPrevious = -1;
    #endregion

    void Awake()
    {        
        for (int i = 0; i < mTurrets.Length; ++i)
        {
            mTurrets[i].SetShootState(false);
            mTurrets[i].StopFollow();
            mTransforms[i].position = mInactivePosition.position;
        }
        mTransitionSpeed = 1.0f / mTransitionTime;        
    }
   
    public void Activate(int index)
    {
        // -1 is accepted and means retract only. The earlier target becomes the one to retract,
        // and with nothing to retract the timer starts at 1 so extension begins at once.
        if (index < -1 || index >= mTurrets.Length)
        {
            Debug.LogError("Turret index out of range: " + index);
            return;
        }
        mChanging = true;
        mCurrent = mNext;
        mNext = index;
        if (mCurrent == -1)
        {
            mTransitionSpeed = -Mathf.Abs(mTransitionSpeed);
            mTimer = 1;
        }
        else
        {
            mTimer = 0;
            mTransitionSpeed = Mathf.Abs(mTransitionSpeed);
        }
    }

    public void ActivateNext()
    {
        if (mCurrent == -1 && mNext == -1)
        {
            if (mPrevious != -1)
            {                
                int next = mPrevious + 1;
                next %= mTurrets.Length;                
                Activate(next);
            }
            else
            {
                Activate(0);
            }
        }
        else
        {
            // Cycles from the turret last targeted. With three turrets, alternating ActivateNext
            // and Deactivate picks 0, 1, 2, 0.
            int next = (mNext != -1 ? mNext : mCurrent) + 1;
            next %= mTurrets.Length;            
            Activate(next);
        }
    }

    public void Deactivate()
    {
        DeactivateAll();
        mTimer = 0;
    }

    private void DeactivateAll()
    {
        for (int i = 0; i < mTurrets.Length; ++i)
        {
            mTurrets[i].SetShootState(false);
            mTurrets[i].StopFollow();
        }
        mPrevious = mCurrent;
        Activate(-1);
    }

    public bool IsActive()
    {
        for (int i = 0; i < mTurrets.Length; ++i)
        {
            if (mTurrets[i].IsShooting)
            {
                return true;
            }
        }
        return false;
    }

    void Update()
    {
        if (mChanging)
        {
            mTimer += Time.deltaTime * mTransitionSpeed;
            if (mTransitionSpeed > 0)
            {
                // With nothing to retract, the timer jumps straight to the extend stage.
                if (mCurrent == -1)
                {
                    mTransitionSpeed = -Mathf.Abs(mTransitionSpeed);
                    mTimer = 1;
                    if (mNext == -1)
                    {
                        mChanging = false;
                    }
                    return;
                }                
                mTransforms[mCurrent].position = Vector3.Lerp(mActivePosition.position, mInactivePosition.position, mTimer);
                if (mTimer >= 1)
                {
                    mTransitionSpeed = -Mathf.Abs(mTransitionSpeed);
                    mTimer = 1;
                    if (mNext == -1)
                    {
                        mChanging = false;
                    }
                }
            }
            else
            {
                if (mNext == -1)
                {
                    mChanging = false;
                    return;
                }                
                mTransforms[mNext].position = Vector3.Lerp(mActivePosition.position, mInactivePosition.position, mTimer);
                // Only when fully out does the turret begin following and shooting.
                if (mTimer <= 0)
                {
                    mChanging = false;
                    mTurrets[mNext].StartFollow();
                    mTurrets[mNext].SetShootState(true);
                }
            }
        }
    }
}
