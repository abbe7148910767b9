/*
 * Tracks a weakpoint's health, and the particle output grows as that health falls. Damage only
 * applies while the base class's mActive is set. It also flashes red, and at zero HP triggers the
 * ragdoll force and, when a ragdoll is set, the death explosion.
 */
using UnityEngine;

public class ObjectWeakpoint : BossWeakpoint
{
    #region READ/WRITE
    public float mHP = 100;
    public EnemyRagdoller mRagdoll;
    public BossExplosion mDeathExplosion;
    public ParticleEmitter mEmitter;
    public int mMinEmission;
    public int mMaxEmission;
    #endregion

    #region READ ONLY
    public float MaxHP
    {
        get;
        private set;
    }

    public bool IsDestroyed
    {
        get
        {
            return mHP <= 0;
        }
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();
        // Records the starting HP as the full-health reference for the emission ratio. Emission
        // begins at zero until the first hit.
        MaxHP = mHP;
        mEmitter.minEmission = 0;
        mEmitter.maxEmission = 0;
    }

    public override void Damage(float damage)
    {
        if (mActive)
        {
            mHP -= damage;
            mDmgFlash.Blink(Color.red);
            if (mHP <= 0)
            {
                if (mRagdoll != null)
                {
                    mRagdoll.Force();

                    if (mDeathExplosion != null)
                    {
                        mDeathExplosion.Activate();
                    }
                }
            }
            // Above half health the lerp factor is below 1. For example, HP 75 of 100 gives 1 -
            // (0.25 × 2) = 0.5, halfway between min and max. Full health gives 0, and Lerp clamps
            // half health and below to mMaxEmission.
            mEmitter.minEmission = Mathf.Lerp(mMinEmission, mMaxEmission, 1 - ((mHP / MaxHP) - 0.5f) * 2);
            mEmitter.maxEmission = mEmitter.minEmission;
        }
    }
}
