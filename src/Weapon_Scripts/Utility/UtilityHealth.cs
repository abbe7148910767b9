/*
 * A utility that differs from the base only by reporting the HealthUpgrade type.
 */
using UnityEngine;

public class UtilityHealth : UtilityEquip
{
    public override UtilityType mType
    {
        get
        {
            return UtilityType.HealthUpgrade;
        }
    }
}
