/*
 * Places weapons at registered weapon slots. Create takes the stage level and filters each
 * configured list to weapons revealed by that level that match the difficulty. It then fills each
 * slot with its fixed weapon or a seeded pick from its list, destroying the slot markers and
 * clearing the registry.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



[Serializable]
public class WeaponList
{
	public Weapon[] mWeapons;

	public WeaponList(Weapon[] weapons)
	{
		this.mWeapons = weapons;
	}

	public Weapon GetRandom()
	{
		// An empty list gives null; otherwise a seeded index is used.
		if(mWeapons.Length == 0) return null;

		return mWeapons[GenerationTable.GetSeedInt() % (mWeapons.Length)];
	}
}

public class WeaponHandler : MonoBehaviour 
{
    #region Exposed
	public WeaponList[] mWeaponLists;
	public int mWeaponsPerList = 2;

    #endregion
    private WeaponList[] mChosenWeaponLists;
	private int mLevel = 1;
    
    private static List<WeaponSlot> mSlots = new List<WeaponSlot>();
    
	public static void RegisterWeaponSlot(WeaponSlot slot)
	{
		mSlots.Add(slot);
	}

	private void PrepareWeapons()
	{
		// Any difficulty other than Easy uses Hard weapons.
		WeaponDifficulty difficulty = (GlobalAccess.LevelDifficulty == LevelDifficulties.Easy ? WeaponDifficulty.Easy : WeaponDifficulty.Hard);



		List<Weapon> weaps = new List<Weapon>();

		// Filtered lists keep the order of mWeaponLists, so a slot's mWeaponListIndex refers to
		// both.
		mChosenWeaponLists = new WeaponList[mWeaponLists.Length];
		for(int i = 0; i < mWeaponLists.Length; i++)
		{
			weaps.Clear();
			for(int j = 0; j < mWeaponLists[i].mWeapons.Length; j++)
			{
				if(mWeaponLists[i].mWeapons[j].mRevealLevel <= mLevel)
				{
					if(mWeaponLists[i].mWeapons[j].mDifficulty == difficulty || mWeaponLists[i].mWeapons[j].mDifficulty == WeaponDifficulty.All)
					{
						weaps.Add(mWeaponLists[i].mWeapons[j]);
					}
				}
			}

			mChosenWeaponLists[i] = new WeaponList(weaps.ToArray());
            
		}
	}

    public void Create()
	{

		// Must be set before PrepareWeapons, which filters by it.
		mLevel = Progression.StageLevel;
		PrepareWeapons();
        
		for( int i = mSlots.Count-1; i >= 0; i-- )
		{
            // Destroyed slot objects compare equal to null in Unity and are skipped.
            if(mSlots[i] == null) continue;

			GameObject weap;
			if(mSlots[i].mUseSpecificWeapon != null)
			{
				weap = Instantiate(mSlots[i].mUseSpecificWeapon.gameObject, mSlots[i].transform.position, mSlots[i].transform.rotation) as GameObject;
			}
			else
			{
				// A slot whose filtered list is empty is removed without a weapon.
				if(mChosenWeaponLists[mSlots[i].mWeaponListIndex].mWeapons.Length <= 0)
				{
					Destroy(mSlots[i].gameObject);
					continue;
				}
				
				weap = Instantiate(mChosenWeaponLists[mSlots[i].mWeaponListIndex].mWeapons[GenerationTable.GetSeedInt() % (mChosenWeaponLists[mSlots[i].mWeaponListIndex].mWeapons.Length)].gameObject, mSlots[i].transform.position, mSlots[i].transform.rotation) as GameObject;   
			}
			// The weapon is scaled to the parent's world scale before being parented.
			weap.transform.localScale = mSlots[i].transform.parent.lossyScale;
			
			weap.transform.parent = mSlots[i].transform.parent;

			weap.GetComponent<Weapon>().mShooter = mSlots[i].mShooter;

			Destroy(mSlots[i].gameObject);
		}

		// Every handled slot was destroyed above, so the registry is emptied.
		mSlots.Clear();
	}
}
