/*
 * Drone utility. Apply spawns a drone from the assigned object and parents it under
 * GenerationTable.Root. Activate then triggers that drone without spending any energy.
 */
using UnityEngine;

public class UtilityDrone : UtilityEquip
{
    #region Fields
    public Drone mDrone;
    #endregion

    #region Functions

    public override UtilityType mType
    {
        get { return UtilityType.Drone; }
    }

    public override void Apply(Transform target, bool displayPort)
    {
        // Spawns the drone 3 units above the origin, facing +x. The field is then replaced with
        // the spawned instance, which LActivate uses.
        mDrone = Instantiate(mDrone, Vector3.up * 3f, Quaternion.LookRotation(Vector3.right)) as Drone;
        mDrone.transform.parent = GenerationTable.Root;
        base.Apply(target, displayPort);
    }
    /// <summary>
    /// Activates once
    /// </summary>
    public override float Activate(float currentEnergy)
    {
        LActivate(currentEnergy);
        return currentEnergy;
    }

    protected override void LActivate(float currentEnergy)
    {
        mDrone.Activate();
    }

    #endregion
}
