/*
 * Builds random armor pieces as Equipment objects, and rebuilds saved ones from pipe-separated
 * strings. Create rolls a level around the player's progression, splits a stat budget three ways,
 * and classifies the result with NameArmor. That class then picks the material, the graphics group
 * fed to AddBoes, the manufacturer and the description. CreateLArmor reads fields in exactly the
 * order GeneratedArmorManager writes them. All static entry points go through Local, so they only
 * work once Awake or OnDrawGizmos has set it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmorFactory : MonoBehaviour
{
	public GeneratedArmorManager	mManager;
	public LootList                 mLootList;
	public float                    mHPNormaliser;
	public float                    mSpeedNormaliser;
	public float                    mJumpNormaliser;
	/// <summary>
	/// Cost per stage index, sampled by Create at the floor and ceiling of the rolled level and
	/// interpolated between them.
	/// </summary>
	public float[]					mStagesToAfford;
	public AnimationCurve           mLevelVariationCurve;
	public float                    mLevelVariationMultiplier;
	public Descriptions				mDescriptions;

	public ArmorGFXGroup[]          mGalagicArmorGFX;
	public ArmorGFXGroup[]			mRengricArmorGFX;
	public ArmorGFXGroup[]			mDraugerArmorGFX;
	public ArmorGFXGroup[]			mMaqwuianArmorGFX;

	public Material                 mSpeedMaterial;
	public Material                 mJumpMaterial;
	public Material                 mHPMaterial;
	public Material                 mBalanceMaterial;

	/// <summary>
	/// With these defaults a level-50 armor gets a total stat budget of Mathf.Lerp(0.01, 0.2, 0.5)
	/// = 0.105 before normalising.
	/// </summary>
	public float                    mLevelOneValue          = 0.01f;
	public float                    mLevelHundredValue      = 0.2f;
	public float                    mBoesAdditionStages     = 0.25f;
	public string                   mSpeedManu;
	public string                   mJumpManu;
	public string                   mHPManu;
	public string                   mBalanceManu;
	public WordList                 mSpeedAdjectives;
	public WordList                 mJumpAdjectives;
	public WordList                 mHPAdjectives;
	public WordList                 mBalancedAdjectives;
	public WordList                 mArmorNouns;

	public EquipPlayer				mWardrobe;

	/// <summary>
	/// Scratch list shared between Create and AddBoes; Create replaces it for every armor and then
	/// copies it into the armor's own array.
	/// </summary>
	static List<ArmorBoes>          mBoes;

	static ArmorFactory				Local;

	public bool						mCreateDebugArmor;

	/// <summary>
	/// Local must be set before Load, because Load rebuilds saved armors through CreateArmor, which
	/// dereferences Local.
	/// </summary>
	void Awake()
	{
		Local					= this;
		mManager.Load();
	}
	/// <summary>
	/// Editor hook: ticking mCreateDebugArmor builds one armor and clears the flag, so exactly one
	/// armor is made per tick. Local is set here because Awake may not have run outside play mode.
	/// </summary>
	void OnDrawGizmos()
	{
		if (mCreateDebugArmor == false) return;
		mCreateDebugArmor		 = false;

		Local					 = this;
		
		Equipment				Armor	= Create();
		Armor.transform.parent			= transform;
		Debug.Log("Created: " + Armor.mShopName);
	}

	Equipment Create()
	{
		Equipment				Armor	= new GameObject().AddComponent<Equipment>();
		// The curve sample times the multiplier offsets the player's level, and the result is
		// never below 5.
		float					Level	= Mathf.Max(Progression.Level + mLevelVariationCurve.Evaluate(Random.value) * mLevelVariationMultiplier, 5);

		float					Value	= Mathf.Lerp(Local.mLevelOneValue, Local.mLevelHundredValue, Level / 100);

		float					Left	= Value;
		float[]					Values	= new float[3];

		// cyc becomes a shuffled order of the three stat slots, so the slot handed the leftover
		// share changes from roll to roll.
		int[]					cyc		= new int[Values.Length];
		for (int i = 0; i < cyc.Length; i++)
			cyc[i] = i;

		for (int i = 0; i < cyc.Length; i++)
		{
			int					place	= Random.Range(0, cyc.Length);
			int					hold	= cyc[place];
			cyc[place] = cyc[i];
			cyc[i] = hold;
		}

		// Every slot but the last takes a random part of what is left, and the last takes the
		// remainder, so the three values always sum to Value. For example, with Value 0.1: 0.04,
		// then 0.03 of the remaining 0.06, then 0.03.
		for (int i = 0; i < Values.Length; i++)
		{
			if (i == Values.Length - 1)
				Values[cyc[i]] = Left;
			else
				Values[cyc[i]] = Random.Range(0.0f, Left);

			Left -= Values[cyc[i]];
		}

		Armor.mSpeed					= Values[0];
		Armor.mIncreaseJumpStrength		= Values[1];
		Armor.mHP						= Values[2];
		Armor.mPowerLevel				= Scaling.GetPowerLevel(Level);

		// Shop figures are percentages truncated to one decimal, taken before normalising: 0.0537
		// gives 53 and then 5.3.
		Armor.mShopSpeed				= (int)(Armor.mSpeed * 1000) / 10f;
		Armor.mShopJump					= (int)(Armor.mIncreaseJumpStrength * 1000) / 10f;
		Armor.mShopHealth				= (int)(Armor.mHP * 1000) / 10f;

		// NameArmor sets mBalance, which the three switches below depend on, so it must run first.
		NameArmor(Armor, Mathf.RoundToInt(Level));

		switch (Armor.mBalance)
		{
                case ArmorBalance.Balanced	:	Armor.mArmorMaterial = mBalanceMaterial;	break;
                case ArmorBalance.Jump		:	Armor.mArmorMaterial = mJumpMaterial;		break;
                case ArmorBalance.HP		:	Armor.mArmorMaterial = mHPMaterial;			break;
                case ArmorBalance.Speed		:	Armor.mArmorMaterial = mSpeedMaterial;		break;
		}
		
		// AddBoes is passed the raw float level, not the rounded one that NameArmor received.
		mBoes = new List<ArmorBoes>();
		switch (Armor.mBalance)
		{
                case ArmorBalance.Speed		:	Local.AddBoes(mGalagicArmorGFX, Level);		break;
                case ArmorBalance.Jump		:	Local.AddBoes(mRengricArmorGFX, Level);		break;
                case ArmorBalance.HP		:	Local.AddBoes(mDraugerArmorGFX, Level);		break;
                case ArmorBalance.Balanced	:	Local.AddBoes(mMaqwuianArmorGFX, Level);	break;
		}
		Armor.mBoes						= mBoes.ToArray();

		// Normalisers scale the stats only after classification and shop figures, so neither of
		// those sees them.
		Armor.mHP						*= mHPNormaliser;
		Armor.mSpeed					*= mSpeedNormaliser;
		Armor.mIncreaseJumpStrength		*= mJumpNormaliser;

		// Cost is the interpolated stage cost times the interpolated loot per stage, rounded up.
		// At level 7.4, both tables are read at indices 7 and 8 with weight 0.4; indices past
		// either table end are clamped to its last entry.
		Armor.mCost						= Mathf.CeilToInt(Mathf.Lerp(mStagesToAfford[Mathf.Clamp(Mathf.FloorToInt(Level), 0, mStagesToAfford.Length - 1)],
		                                                             mStagesToAfford[Mathf.Clamp(Mathf.CeilToInt(Level), 0, mStagesToAfford.Length - 1)],
		                                                             Level - Mathf.Floor(Level)) *
		                                                Mathf.Lerp(mLootList.mLootPerStage[Mathf.Clamp(Mathf.FloorToInt(Level), 0, mLootList.mLootPerStage.Length - 1)],
		                                                           mLootList.mLootPerStage[Mathf.Clamp(Mathf.CeilToInt(Level), 0, mLootList.mLootPerStage.Length - 1)],
		                                                           Level - Mathf.Floor(Level)));

		Manufacturers			manufacturer = Manufacturers.Maqwuian;
		switch (Armor.mBalance)
		{
		case ArmorBalance.Balanced	:	manufacturer = Manufacturers.Maqwuian;	break;
		case ArmorBalance.HP		:	manufacturer = Manufacturers.Drauger;	break;
		case ArmorBalance.Jump		:	manufacturer = Manufacturers.Rengric;	break;
		case ArmorBalance.Speed		:	manufacturer = Manufacturers.Galagic;	break;
		}
		
		// The manufacturer follows the same balance mapping used to choose the graphics group.
		Armor.mDescription				= mDescriptions.Get(manufacturer, Armor.mShopName);
		Armor.transform.parent			= transform;

		StateManager.RequestGarbageCollection();
		return Armor;
	}
	void NameArmor(Equipment armor, int level)
	{
		// Classification uses each stat's share of the total, so it does not depend on the armor's
		// level.
		float					total			= armor.mSpeed + armor.mHP + armor.mIncreaseJumpStrength;

		float					speedpercent	= (armor.mSpeed) / total;
		float					jumppercent		= (armor.mIncreaseJumpStrength) / total;
		float					hppercent		= (armor.mHP) / total;
		
		//Balance		= 20 - 50 % equal
		
		float					minBalance		= 0.2f;
		float					maxBalance		= 0.5f;
		
		// Balanced needs every share within 20–50%, e.g. 0.3/0.3/0.4. Otherwise the largest share
		// wins, and ties go to jump, then speed, then HP: 0.6 speed, 0.3 jump, 0.1 HP gives Speed.
		if (speedpercent >= minBalance && speedpercent <= maxBalance &&
		    jumppercent >= minBalance && jumppercent <= maxBalance &&
		    hppercent >= minBalance && hppercent <= maxBalance)
		{
			AddName(armor, level, Local.mBalanceManu, Local.mBalancedAdjectives);
			armor.mBalance				= ArmorBalance.Balanced;
		}
		else
			if (jumppercent >= speedpercent && jumppercent >= hppercent)
			{
				AddName(armor, level, Local.mJumpManu, Local.mJumpAdjectives);
				armor.mBalance			= ArmorBalance.Jump;
			}
			else
				if (speedpercent >= jumppercent && speedpercent >= hppercent)
				{
					AddName(armor, level, Local.mSpeedManu, Local.mSpeedAdjectives);
					armor.mBalance		= ArmorBalance.Speed;
				}
				else
				{
					AddName(armor, level, Local.mHPManu, Local.mHPAdjectives);
					armor.mBalance		= ArmorBalance.HP;
				}
	}
	void AddName(Equipment Armor, int level, string Manufacturer, WordList Adjectives)
	{
		Armor.mShopName					= Manufacturer + " " + Adjectives.GetRandom() + " " + Local.mArmorNouns.GetRandom();
		// The object name is "A" plus a counter kept in PlayerPrefs and bumped on every call, so
		// names keep growing across sessions.
		Armor.name						= "A" + PlayerPrefs.GetInt("ArmFacNextID", 0).ToString();
		PlayerPrefs.SetInt("ArmFacNextID", PlayerPrefs.GetInt("ArmFacNextID", 0) + 1);
	}
	void AddBoes(ArmorGFXGroup[] group, float param)
	{
		int						level	= -1;

		// Scanning from the end picks the last group in array order whose mLevel is at or below
		// the level. If no group qualifies, nothing is added and the armor has no pieces.
		for (int i = group.Length - 1; i >= 0; i--)
			if (param >= group[i].mLevel)
			{
				level			= i;
				break;
			}

		if (level == -1) return;

		for (int i = 0; i < group[level].mArmorPieces.Length; i++)
			mBoes.Add(group[level].mArmorPieces[i]);
	}

	public static void EquipRandom()
	{
		// Replaces the wardrobe's armor with a fresh random one.
		Local.mWardrobe.mArmor			= Local.Create();
	}
	public static Equipment CreateRandom()
	{
		return Local.Create();
	}
	public static Equipment CreateArmor(string data)
	{
		return Local.CreateLArmor(data);
	}
	/// <summary>
	/// Fields are read positionally and must match GeneratedArmorManager.DataString field for
	/// field.
	/// </summary>
	Equipment CreateLArmor(string armData)
	{
		Equipment					Armor	= new GameObject("Loaded Armor").AddComponent<Equipment>();

		int							index	= 0;
		string[]					data = armData.Split('|');

		Armor.mAirControl					= float.Parse(data[index++]);
		Armor.mAirJumps						= int.Parse(data[index++]);
		Armor.mExpGain						= float.Parse(data[index++]);
		Armor.mHP							= float.Parse(data[index++]);
		Armor.mIncreaseJumpStrength			= float.Parse(data[index++]);
		Armor.mJump							= float.Parse(data[index++]);
		Armor.mSpeed						= float.Parse(data[index++]);

		Armor.mArmorEnergy					= float.Parse(data[index++]);
		Armor.mEnergyRegen					= float.Parse(data[index++]);

		// This flag is not part of the saved string and is always reset to false on loading.
		Armor.mInvulnerabilityKinda			= false;

		Armor.mBalance						= (ArmorBalance)int.Parse(data[index++]);
		switch (Armor.mBalance)
		{
		case ArmorBalance.Balanced	:	Armor.mArmorMaterial = mBalanceMaterial;	break;
		case ArmorBalance.Jump		:	Armor.mArmorMaterial = mJumpMaterial;		break;
		case ArmorBalance.HP		:	Armor.mArmorMaterial = mHPMaterial;			break;
		case ArmorBalance.Speed		:	Armor.mArmorMaterial = mSpeedMaterial;		break;
		}

		// A piece count is followed by that many names. Each name is matched against the Galagic,
		// Rengric, Drauger and Maqwuian groups in that order, and the first piece with that name
		// is used.
		Armor.mBoes							= new ArmorBoes[int.Parse(data[index++])];
		bool						found	= false;
		for (int i = 0; i < Armor.mBoes.Length; i++)
		{
			found							= false;
			for (int j = 0; j < mGalagicArmorGFX.Length; j++)
			{
				for (int k = 0; k < mGalagicArmorGFX[j].mArmorPieces.Length; k++)
					if (mGalagicArmorGFX[j].mArmorPieces[k].name == data[index])
					{
						Armor.mBoes[i]		= mGalagicArmorGFX[j].mArmorPieces[k];
						found				= true;
						index++;
						break;
					}
				if (found) break;
			}
			if (found) continue;
			
			for (int j = 0; j < mRengricArmorGFX.Length; j++)
			{
				for (int k = 0; k < mRengricArmorGFX[j].mArmorPieces.Length; k++)
					if (mRengricArmorGFX[j].mArmorPieces[k].name == data[index])
					{
						Armor.mBoes[i]		= mRengricArmorGFX[j].mArmorPieces[k];
						found				= true;
						index++;
						break;
					}
				if (found) break;
			}
			if (found) continue;
			
			for (int j = 0; j < mDraugerArmorGFX.Length; j++)
			{
				for (int k = 0; k < mDraugerArmorGFX[j].mArmorPieces.Length; k++)
					if (mDraugerArmorGFX[j].mArmorPieces[k].name == data[index])
					{
						Armor.mBoes[i]		= mDraugerArmorGFX[j].mArmorPieces[k];
						found				= true;
						index++;
						break;
					}
				if (found) break;
			}
			if (found) continue;
			
			for (int j = 0; j < mMaqwuianArmorGFX.Length; j++)
			{
				for (int k = 0; k < mMaqwuianArmorGFX[j].mArmorPieces.Length; k++)
					if (mMaqwuianArmorGFX[j].mArmorPieces[k].name == data[index])
					{
						Armor.mBoes[i]		= mMaqwuianArmorGFX[j].mArmorPieces[k];
						found				= true;
						index++;
						break;
					}
				if (found) break;
			}
			if (found) continue;
			index++;	// a piece no group has any more: its slot stays empty
		}

		// The trailing empty element produced by the final '|' is never read.
		Armor.mCost							= int.Parse(data[index++]);
		Armor.mPremiumCost					= int.Parse(data[index++]);
		Armor.mDescription					= data[index++];
		Armor.name							= data[index++];
		Armor.mShopName						= data[index++];
		Armor.mPowerLevel					= int.Parse(data[index++]);
		Armor.mShopSpeed					= float.Parse(data[index++]);
		Armor.mShopJump						= float.Parse(data[index++]);
		Armor.mShopHealth					= float.Parse(data[index++]);

		Armor.transform.parent				= transform;
		// Rebuilt armor starts deactivated.
		Armor.gameObject.active				= false;
		return Armor;
	}
}
