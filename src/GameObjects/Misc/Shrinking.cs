/*
 * Scales its object from mStartScale to mEndScale over mChangeTime seconds after a start delay,
 * restarting each time it is enabled.
 */
using UnityEngine;

public class Shrinking : MonoBehaviour
{
    public Vector3 mStartScale = Vector3.one;
    public Vector3 mEndScale = Vector3.zero;
    public float mChangeTime = 1;
    private Transform mTrans;
    public float mStartDelay = 1;

    private float mTimer = 1;

    void Awake()
    {
        mTrans = transform;
        // Stored as a rate, so 2 seconds becomes 0.5 of the change per second.
        mChangeTime = 1/mChangeTime;
    }

    void OnEnable()
    {
        // A negative start gives the delay: with a delay of 1, the timer stays below 0 for a
        // second, and Lerp clamps to the start scale.
        mTimer = -mStartDelay;
        mTrans.localScale = mStartScale;
    }

    void Update()
    {
        if (mTimer >= 1)
        {
            return;
        }

        mTimer += Time.deltaTime*mChangeTime;
        mTrans.localScale = Vector3.Lerp(mStartScale, mEndScale, mTimer);
    }
}
