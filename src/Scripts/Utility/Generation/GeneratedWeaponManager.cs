/*
 * Stores the player's owned generated weapons, and a batch of random offer weapons, in PlayerPrefs
 * as '|'-separated strings. Load must run first: it sets the static Local and rebuilds the owned
 * weapons from RWep0 to RWepN-1 through WeaponFactory.CreateWeapon. Add serialises a weapon with
 * DataString, saves it under the next RWep key and keeps the copy the factory rebuilds from it.
 * CreateNewRandomWeapons saves a new batch under RCWep keys. GetCurrentRandomWeapons reloads that
 * batch when none is cached, using the GMWBID counter as its size.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds all the generated weapons
/// </summary>
public class GeneratedWeaponManager : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Mirrors the OwnedRWeps pref and is also the index of the next free RWep key.
    /// </summary>
    int mOwnedWeapons;
    List<Weapon> mWeapons;

    // random helper
    Weapon[] mCurrentRandomWeapons;

    /// <summary>
    /// Set by Load. Every static method except GetOwnedWeapons dereferences it without a null
    /// check.
    /// </summary>
    static GeneratedWeaponManager Local;

    #endregion

    #region Functions

    /// <summary>
    /// Call from somewhere after the statics are loaded to setup the generated weapons
    /// </summary>
    public void Load()
    {
        Local = this;
        mOwnedWeapons = PlayerPrefs.GetInt("OwnedRWeps",0);
        mWeapons = new List<Weapon>();
        for (int i = 0; i < mOwnedWeapons; ++i)
            mWeapons.Add(WeaponFactory.CreateWeapon(PlayerPrefs.GetString("RWep" + i)));
    }

    /// <summary>
    /// A scratch buffer that each DataString call clears and refills. Add and
    /// CreateNewRandomWeapons read this field after the call instead of using the return value.
    /// </summary>
    string mData;
    /// <summary>
    /// Appends the data plus a split char
    /// </summary>
    /// <param name="data"></param>
    void Data(string data) { mData += (data + "|"); }
    /// <summary>
    /// Figures out the string to use
    /// </summary>
    /// <param name="weapon"></param>
    /// <returns></returns>
    string DataString(Weapon weapon, bool saveBatch)
    {
        // The saved strings are later passed to WeaponFactory.CreateWeapon, so the field order
        // below defines the stored format. Every value, including the last one, is followed by
        // '|'.
        mData = string.Empty;
        Data(weapon.mCooldown.ToString());// mCooldown
        Data(((int)weapon.mHitType).ToString());
        Data(weapon.mDamage.ToString());
        Data(weapon.mSpreadShots.ToString());
        Data(weapon.mSpinnShots.ToString());
        // Size is written as a single field in the form "x, y, z".
        Data(weapon.mSize.x + ", " + weapon.mSize.y + ", " + weapon.mSize.z);
        Data(weapon.mExplosionRadius.ToString());
        Data(((int)weapon.mDispersal).ToString());
        Data(weapon.mFollow.ToString());
        Data(((int)weapon.mShape).ToString());
        Data(weapon.mPlayerOwned.ToString());
        Data(weapon.mSpeed.ToString());
        Data(weapon.mLifeTime.ToString());
        Data(weapon.mAcceleration.ToString());
        Data(weapon.mMaxSpeed.ToString());
        Data(weapon.mSpinnSpeed.ToString());
        Data(weapon.mSpinnDistance.ToString());
        Data(weapon.mStartForce.ToString());
        Data(weapon.mBounciness.ToString());
        Data(weapon.mBeamLength.ToString());
        Data(weapon.mHomingRotationSpeed.ToString());
        Data(weapon.mAngle.ToString());
        Data(weapon.mSpread.ToString());
        Data(weapon.mBurstDelay.ToString());
        Data(weapon.mHitOpponentSFX.ToString());
        Data(weapon.mHitOtherSFX.ToString());
        Data(weapon.mSoundIndex.ToString());
        Data(weapon.name); // mProjectile
        Data(weapon.mFesk.name); // mProjectileFesk
        Data(weapon.mUseColor.ToString());
        Data(weapon.mColor.r.ToString());
        Data(weapon.mColor.g.ToString());
        Data(weapon.mColor.b.ToString());
        Data(weapon.mColor.a.ToString());
        // The count is written before the variable number of hit effect names that follow it.
        Data(weapon.mHitGFXs.Length.ToString());
        for (int i = 0; i < weapon.mHitGFXs.Length; ++i)
            Data(weapon.mHitGFXs[i].name);

        // Batch weapons take their IDs from GMWBID, which CreateNewRandomWeapons resets to 0.
        // Batch IDs therefore run 0, 1, 2, and so on, and the counter ends equal to the batch
        // size. Permanent weapons use the separate GWMNextID counter, which is never reset here.
        // In both cases the weapon's mRandomID is set to the value written.
        if (saveBatch)
        {
            Data(PlayerPrefs.GetInt("GMWBID", 0).ToString());
            weapon.mRandomID = PlayerPrefs.GetInt("GMWBID", 0);
            PlayerPrefs.SetInt("GMWBID", PlayerPrefs.GetInt("GMWBID", 0) + 1);
        }
        else
        {
            Data(PlayerPrefs.GetInt("GWMNextID", 0).ToString()); //mRandomID
            weapon.mRandomID = PlayerPrefs.GetInt("GWMNextID", 0);
            PlayerPrefs.SetInt("GWMNextID", PlayerPrefs.GetInt("GWMNextID", 0) + 1);
        }

        Data(weapon.mShootEffect.name);
        Data(weapon.mScreenShake.ToString());
        Data(weapon.mFireScreenShake.ToString());
        Data(((int)weapon.mType).ToString());
        Data(weapon.mCost.ToString());
        Data(weapon.mPremiumCost.ToString());
        Data(weapon.mManufacturer.ToString());
        // A missing weapon graphic is written as the marker NoWeaponGFX instead of a name.
        if(weapon.mWeaponGFX == null)
            Data("NoWeaponGFX"); //mWeaponGFX
        else
            Data(weapon.mWeaponGFX.name); //mWeaponGFX
        Data(weapon.mDescription);

        Data(""+weapon.mPenetrationTier);
        Data(""+weapon.mPowerLevel);
        Data(""+weapon.mShopName);
        return mData;
    }

    /// <summary>
    /// Adds this weapon permanently
    /// </summary>
    /// <param name="weapon"></param>
    public Weapon Add(Weapon weapon)
    {
        // For example, with two owned weapons the string goes to RWep2, the rebuilt copy becomes
        // mWeapons[2] and OwnedRWeps becomes 3. The rebuilt copy is returned, not the argument.
        DataString(weapon, false);
        PlayerPrefs.SetString("RWep" + mOwnedWeapons, mData);
        mWeapons.Add(WeaponFactory.CreateWeapon(mData));
        ++mOwnedWeapons;
        PlayerPrefs.SetInt("OwnedRWeps",mOwnedWeapons);
        return mWeapons[mOwnedWeapons - 1];
    }

    /// <summary>
    /// Adds a weapon to the owned list
    /// </summary>
    /// <param name="weapon"></param>
    public static Weapon AddOwned(Weapon weapon) { return Local.Add(weapon); }

    /// <summary>
    /// Returns the weapons which the player owns
    /// </summary>
    /// <returns></returns>
    public static Weapon[] GetOwnedWeapons()
    {
        // Before Load this returns an empty array instead of throwing; after Load it returns a
        // copy of the list.
        if (Local == null)
            return new Weapon[0];
        return Local.mWeapons.ToArray();
    }

    /// <summary>
    /// Gets new random weapons
    /// </summary>
    public static void CreateNewRandomWeapons(int amount)
    {
        // Resetting the counter first makes DataString number this batch from zero. Older RCWep
        // keys beyond the new amount stay stored but are never read, because the reload uses the
        // counter as the length.
        PlayerPrefs.SetInt("GMWBID", 0);
        Local.mCurrentRandomWeapons = new Weapon[amount];
        for (int i = 0; i < amount; ++i)
        {
            Local.mCurrentRandomWeapons[i] = WeaponFactory.CreateRandom();
            Local.DataString(Local.mCurrentRandomWeapons[i], true);
            PlayerPrefs.SetString("RCWep" + i, Local.mData);
        }
    }

    /// <summary>
    /// Retrieves the current random weapons
    /// </summary>
    /// <returns></returns>
    public static Weapon[] GetCurrentRandomWeapons()
    {
        if (Local.mCurrentRandomWeapons == null)
        {
            // A zero counter means there is no stored batch, so an empty batch is created and
            // cached. Otherwise the counter equals the stored size; for example, 3 reloads RCWep0
            // to RCWep2.
            if (PlayerPrefs.GetInt("GMWBID", 0) == 0)
            {
                CreateNewRandomWeapons(0);
            }
            else
            {
                Local.mCurrentRandomWeapons = new Weapon[PlayerPrefs.GetInt("GMWBID", 0)];
                for (int i = 0; i < Local.mCurrentRandomWeapons.Length; ++i)
                    Local.mCurrentRandomWeapons[i] = WeaponFactory.CreateWeapon(PlayerPrefs.GetString("RCWep" + i));
            }
        }

        return Local.mCurrentRandomWeapons;
    }
    #endregion
}
