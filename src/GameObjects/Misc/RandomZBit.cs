/*
 * Acts as a pooled effect piece. When activated at a position, it is placed relative to a height
 * curve, then drifts and spins at randomized rates until its lifetime runs out or projectiles are
 * cleared. Its on/off state goes through a Deactivatable it adds to itself, and mActive tells a
 * spawner whether it is free.
 */
using UnityEngine;

public class RandomZBit : MonoBehaviour
{
    public Vector3 mStartOffset;
    public float mLifeTime = 7.5f;
    public Vector3 mRandomStartOffset = Vector3.zero;
    public Vector3 mMovementPerSecond;
    public Vector3 mRandomMovement;
    public Vector3 mRotationPerSecond;
    public Vector3 mRandomRotation;

    public bool mActive = false;
    private Quaternion mStartRot;
    private Vector3 mMPS;
    private Vector3 mRPS;
    private Transform mTrans;

    private float mTimer = 0;
    private Deactivatable mDeact;
    

    

    void Awake()
    {
        mTrans = transform;
        // Saved so each activation starts from the same rotation, whatever spin was applied
        // before.
        mStartRot = mTrans.rotation;
        mDeact = gameObject.AddComponent<Deactivatable>();
        mDeact.mResetAtRestart = false;
        // Every instance starts inactive until Activate is called.
        Deactivate();
    }

    void Update()
    {
        // A projectile clear deactivates it at once, without waiting for the lifetime to expire.
        if (LevelRestorer.ClearProjectiles)
        {
            Deactivate();
        }
        mTrans.position += mMPS*Time.deltaTime;
        mTrans.Rotate(mRPS*Time.deltaTime);

        // Counts down from mLifeTime, set in Activate. Reaching zero or below ends the piece.
        mTimer -= Time.deltaTime;
        if (mTimer <= 0)
        {
            Deactivate();
        }
    }

    public void Activate(Vector3 pos)
    {
        // Each axis adds the fixed offset plus a random amount within ±range. For example, offset
        // 2 with range 1 moves x by between 1 and 3.
        pos.x += mStartOffset.x + Random.Range(-mRandomStartOffset.x, mRandomStartOffset.x);
        // Height is replaced, not added to: it is read from ZBitHandler.mHCurve at the new x, then
        // offset.
        pos.y = ZBitHandler.mHCurve.Evaluate(pos.x) + mStartOffset.y + Random.Range(-mRandomStartOffset.y, mRandomStartOffset.y);
        pos.z += mStartOffset.z + Random.Range(-mRandomStartOffset.z, mRandomStartOffset.z);
        mTrans.position = pos;
        mTrans.rotation = mStartRot;
        mActive = true;
        mTimer = mLifeTime;
        // mActive and the Deactivatable state are switched together. Deactivate mirrors this,
        // keeping the two in step.
        mDeact.SetState(true);

        // Velocity and spin are rolled once per activation as base ± random, then held for the
        // whole lifetime.
        mMPS = mMovementPerSecond;
        mMPS.x += Random.Range(-mRandomMovement.x, mRandomMovement.x);
        mMPS.y += Random.Range(-mRandomMovement.y, mRandomMovement.y);
        mMPS.z += Random.Range(-mRandomMovement.z, mRandomMovement.z);

        mRPS = mRotationPerSecond;
        mRPS.x += Random.Range(-mRandomRotation.x, mRandomRotation.x);
        mRPS.y += Random.Range(-mRandomRotation.y, mRandomRotation.y);
        mRPS.z += Random.Range(-mRandomRotation.z, mRandomRotation.z);
    }

    public void Deactivate()
    {
        mActive = false;
        mDeact.SetState(false);
    }
}
