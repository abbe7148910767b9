/*
 * Moves the view through SmoothFollow2D to mView, or to this object when mView is unset, at
 * mFieldOfView, and later back to its normal state. IsActive blocks repeat calls, and nothing
 * happens when SmoothFollow2D has no instance.
 */
using UnityEngine;

public class BossCamera : MonoBehaviour
{
    #region READ/WRITE
    public Transform mView;
    public float mFieldOfView = 60;
    public float mTransitionSpeed = 1;
    #endregion

    #region READ ONLY
    public bool IsActive { get; private set; }
    #endregion

    public void Activate()
    {
        if (IsActive || SmoothFollow2D.Local == null)
        {
            return;
        }
        IsActive = true;
        SmoothFollow2D.GoTo(mView != null ? mView : transform, mFieldOfView, mTransitionSpeed);
    }

    public void Deactivate()
    {
        if (!IsActive || SmoothFollow2D.Local == null)
        {
            return;
        }
        IsActive = false;
        SmoothFollow2D.ToNormalState(mTransitionSpeed);
    }
}
