using UnityEngine;

/// <summary>
/// A placement for a weapon mount.
/// The WeaponHandler will take all WeaponSlot that this fellow own and put
/// any Weapon available to it, and that is in the WeaponHandler's list of
/// available weapons, into the slot.
/// 
/// Why use both a WeaponSlot and a WeaponTurret? Because they are used for
/// different things. The WeaponTurret is a weapon player by an enemy,
/// the WeaponSlot is a placement on a model in the player's hierarchy
/// that moves with the player.
/// </summary>
public class WeaponSlot : MonoBehaviour
{
    ///<summary>
    /// The Shooter of the WeaponHandler that uses the weapon of this WeaponSlot.
    /// </summary>
    public Collider mShooter;
    ///<summary>
    /// Override the weapon given from the Weapon List in the WeaponHandler with
    /// one of these states;
    ///     null    : Get a Weapon from the Weapon List the WeaponHandler.
    ///     Weapon  : Get this specific Weapon rather than one on the Weapon List.
    ///</summary>
    public Weapon mUseSpecificWeapon;

    public int mWeaponListIndex;

    void Awake()
    {
        WeaponHandler.RegisterWeaponSlot(this);
    }
}
