using UnityEngine;

/// <summary>
/// Dash utility.
/// </summary>
public class UtilityDash : UtilityEquip
{
    #region Fields
    
    public float mDashForce = 10f;

    #endregion

    #region Functions

    /// <summary>
    /// Type
    /// </summary>
    public override UtilityType mType
    {
        get { return UtilityType.Dash; }
    }

    public override void Apply(Transform target, bool displayPort)
    {
        base.Apply(target, displayPort);
    }
    
    /// <summary>
    /// Activate once pressed
    /// </summary>
    public override float Activate(float currentEnergy)
    {
        if (currentEnergy >= mEnergyCost)
        {
            LActivate(currentEnergy);
            return currentEnergy - mEnergyCost;
        }
        return currentEnergy;
    }
    /// <summary>
    /// Port specific activation method. Called from Activate after it checks for energy.
    /// </summary>
    /// <param name="currentEnergy"></param>
    protected override void LActivate(float currentEnergy)
    {
        Player.Dash(mDashForce);
    }
    #endregion
}
