/*
 * Base class for utility equipment. Apply registers the item with Player. Activate spends energy
 * and then calls the LActivate hook, which subclasses override.
 */
using UnityEngine;

public class UtilityEquip : Equipment
{
    #region Fields

    public float mEnergyCost = 1f;

    #endregion

    #region Functions
    
    public virtual UtilityType mType
    {
        get { return UtilityType.TroidMagnet; }
    }

    public override bool IsUtility
    {
        get
        {
            return true;
        }
    }
    
    public override void Apply(Transform target, bool displayPort)
    {
        base.Apply(target, displayPort);
        Player.ApplyUtility(this);
    }
    
	public virtual float Activate(float currentEnergy)
    {
        // The cost is scaled by the fixed timestep, so calling this every fixed step drains
        // mEnergyCost per second. For example, a cost of 1 with a 0.02 step takes 0.02 per call.
        // Energy must exceed that amount, not just equal it.
        if (currentEnergy > mEnergyCost * Time.fixedDeltaTime)
        {
            LActivate(currentEnergy);
            return currentEnergy - mEnergyCost * Time.fixedDeltaTime;
        }
        return currentEnergy;
    }
    
    protected virtual void LActivate(float currentEnergy)
    {
    }
    #endregion
}
