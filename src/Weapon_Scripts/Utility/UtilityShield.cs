/*
 * Shield utility that absorbs damage in proportion to the player's energy. LActivate compares the
 * incoming damage with energy times mShieldBlock, blocks what it can, and stores the energy used
 * in mEnergyCost.
 */
using UnityEngine;

/// <summary>
/// Shield utility.
/// </summary>
public class UtilityShield : UtilityEquip
{
    #region Fields
    
    public float mShieldBlock = 1f;
    
    float mDmgTaken;
    float mBlockValue;
    #endregion

    #region Functions

    public override UtilityType mType
    {
        get { return UtilityType.Shield; }
    }

    public override void Apply(Transform target, bool displayPort)
    {
        base.Apply(target, displayPort);
    }

    /// <summary>
    /// Unlike the base, there is no energy check here. The amount subtracted is the cost that
    /// LActivate has just computed.
    /// </summary>
    public override float Activate(float currentEnergy)
    {
        LActivate(currentEnergy);
        return currentEnergy - mEnergyCost;
    }

    /// <summary>
    /// Port specific activation method. Called from Activate.
    /// </summary>
    /// <param name="currentEnergy"></param>
    protected override void LActivate(float currentEnergy)
    {
        mDmgTaken = Player.ShieldDamgeCheck();
        mBlockValue = currentEnergy * mShieldBlock;
        // For example, with energy 10 and block 2 the block value is 20. Damage of 30 blocks 20
        // and costs all 10 energy. Damage of 4 blocks 4 and costs 4/20*10 = 2.
        if (mBlockValue <= mDmgTaken)
        {
            mEnergyCost = currentEnergy;
            Player.ShieldBlock(mBlockValue);
        }
        else
        {
            mEnergyCost = mDmgTaken / mBlockValue * currentEnergy;
            Player.ShieldBlock(mDmgTaken);
        }
    }
    #endregion
}
