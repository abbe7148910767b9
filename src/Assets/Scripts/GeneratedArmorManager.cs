/*
 * Persists armors as pipe-separated strings in PlayerPrefs. Owned armors use keys "RArm"+i counted
 * by "OwnedRArms", and the current random offers use "RCArm"+i counted by "GAMBID". Every stored
 * armor is rebuilt through ArmorFactory.CreateArmor, so DataString's field order must match its
 * parser. Load is called from ArmorFactory.Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneratedArmorManager : MonoBehaviour
{
	int							mOwnedArmors;
	static string				mData;

	List<Equipment>				mEquips;

	static GeneratedArmorManager	Local;

	void Awake()
	{
		Local					= this;
		mEquips					= new List<Equipment>();
	}

	public void Load()
	{
		mOwnedArmors			= PlayerPrefs.GetInt("OwnedRArms", 0);
		mEquips					= new List<Equipment>();

		for (int i = 0; i < mOwnedArmors; i++)
			mEquips.Add(ArmorFactory.CreateArmor(PlayerPrefs.GetString("RArm" + i)));
	}
	static void Data(string data)
	{
		// Every field, the last included, is followed by '|'.
		mData					+= data + "|";
	}

	string DataString(Equipment armor, bool saveBatch)
	{
		// mData is static and is reset on each call, so a string must be used before the next call
		// rebuilds it.
		mData					= string.Empty;

		Data(armor.mAirControl.ToString());
		Data(armor.mAirJumps.ToString());
		Data(armor.mExpGain.ToString());
		Data(armor.mHP.ToString());
		Data(armor.mIncreaseJumpStrength.ToString());
		Data(armor.mJump.ToString());
		Data(armor.mSpeed.ToString());

		Data(armor.mArmorEnergy.ToString());
		Data(armor.mEnergyRegen.ToString());
		
		Data(((int)armor.mBalance).ToString());

		Data(armor.mBoes.Length.ToString());
		for (int i = 0; i < armor.mBoes.Length; i++)
			Data(armor.mBoes[i] != null ? armor.mBoes[i].name : string.Empty);	// a piece lost on loading stays empty

		Data(armor.mCost.ToString());
		Data(armor.mPremiumCost.ToString());
		Data(armor.mDescription);
		Data(armor.name);
		Data(armor.mShopName);
		Data(armor.mPowerLevel.ToString());
		Data(armor.mShopSpeed.ToString());
		Data(armor.mShopJump.ToString());
		Data(armor.mShopHealth.ToString());

		return mData;
	}

	public Equipment Add(Equipment armor)
	{
		// Add reads mData right after this call, relying on DataString having just filled it.
		DataString(armor, false);

		PlayerPrefs.SetString("RArm" + mOwnedArmors, mData);

		// The list holds a copy rebuilt from the saved string, not the object passed in, and that
		// copy is what gets returned.
		mEquips.Add(ArmorFactory.CreateArmor(mData));

		mOwnedArmors++;
		PlayerPrefs.SetInt("OwnedRArms", mOwnedArmors);

		return mEquips[mOwnedArmors - 1];
	}

	public static Equipment AddOwned(Equipment armor)
	{
		return Local.Add(armor);
	}

	public static Equipment[] GetOwnedArmors()
	{
		if (Local == null) return new Equipment[0];
		return Local.mEquips.ToArray();
	}

	static Equipment[]				mCurrentArmors;
	public static void CreateNewRandomArmors(int amount)
	{
		// The offer count is reset first, then raised as each new armor is made.
		PlayerPrefs.SetInt("GAMBID", 0);
		mCurrentArmors = new Equipment[amount];
		for (int i = 0; i < amount; i++)
		{
			mCurrentArmors[i] = ArmorFactory.CreateRandom();
			PlayerPrefs.SetInt("GAMBID", i + 1);
			PlayerPrefs.SetString("RCArm" + i, Local.DataString(mCurrentArmors[i], true));
		}
	}
	public static Equipment[] GetCurrentRandomArmors()
	{
		if (mCurrentArmors == null)
		{
			// With no saved offers, this yields an empty array rather than generating new ones.
			if (PlayerPrefs.GetInt("GAMBID", 0) == 0)
				CreateNewRandomArmors(0);
			else
			{
				mCurrentArmors			= new Equipment[PlayerPrefs.GetInt("GAMBID", 0)];
				for (int i = 0; i < mCurrentArmors.Length; i++)
					mCurrentArmors[i]	= ArmorFactory.CreateArmor(PlayerPrefs.GetString("RCArm" + i));
			}
		}
		return mCurrentArmors;
	}
}
