/*
 * Jetpack utility. It keeps the base energy drain per fixed step and, while energy lasts, pushes
 * the player with mJetPackForce.
 */
using UnityEngine;

/// <summary>
/// Jetpack utility for temporary flight
/// </summary>
public class UtilityJetpack : UtilityEquip
{
    #region Fields
    
    public Vector3 mJetPackForce = Vector3.up;
    
    #endregion

    #region Functions
    
    public override UtilityType mType
    {
        get { return UtilityType.Jetpack; }
    }

    public override void Apply(Transform target, bool displayPort)
    {
        base.Apply(target, displayPort);
    }
    
    protected override void LActivate(float currentEnergy)
    {
        // This runs only after the base Activate has confirmed there is enough energy for this
        // step.
        Player.Jetpack(mJetPackForce);
    }
    
    #endregion
}
