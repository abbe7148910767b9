/*
 * Builds player weapons, either rolled at random or rebuilt from a '|'-separated text record.
 * Awake stores this instance in the static Local, which the static entry points use, and calls
 * mManager.Load. A random weapon first picks a level near Progression.Level and a template open at
 * that level. It then rolls fire rate and DPS, derives per-shot damage, cost, name and
 * description, and parents the clone under this object. CreateWeapon parses a record field by
 * field and resolves named assets against the templates.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponFactory : MonoBehaviour
{
	public GeneratedWeaponManager	mManager;
	public LootList					mLootList;
	public WeaponTemplate[]			mTemplates;
	public float[]					mStagesToAfford;
	public AnimationCurve			mLevelVariationCurve;
	public float					mLevelVariationMultiplier;
	public Descriptions				mDescriptions;
	public float					mRerollCostShare		= 0.2f;

	public EquipPlayer				mWardrobe;

	/// <summary>
	/// Set in Awake. Every static method except NameToTemplateName dereferences it unchecked, so
	/// none may run before Awake.
	/// </summary>
	static WeaponFactory			Local;

	void Awake()
	{
		Local					= this;
		mManager.Load();
	}

	Weapon Create()
	{
		// The curve is sampled at a random point and scaled, then clamped to 1..LevelCap. For
		// example, level 5, curve value 0.5 and multiplier 2 give 6.
		float					Level		= Mathf.Clamp(Progression.Level + mLevelVariationCurve.Evaluate(Random.value) * mLevelVariationMultiplier, 1, Progression.LevelCap);
		WeaponTemplate			template	= PickTemplate(Level);
		Weapon					weapon		= Instantiate(template.mWeapon) as Weapon;

		// frRatio also chooses the manufacturer and adjective below, tying them to where the fire
		// rate fell in its range.
		float					frRatio		= Random.value;
		// The 0.01 floor keeps the 1/fireRate cooldown finite, at most 100 seconds.
		float					fireRate	= Mathf.Max(Mathf.Lerp(template.mMinFireRate, template.mMaxFireRate, frRatio), 0.01f);
		float					dps			= Mathf.Lerp(template.mMinDPS, template.mMaxDPS, Random.value);
		// Projectiles per shot: 1 for Single dispersal, else mSpreadShots (minimum 1), multiplied
		// by mSpinnShots for spinners. For example, 3 spread shots and 4 spins give 12.
		int						shots		= weapon.mDispersal == ProjectileDispersal.Single ? 1 : Mathf.Max(weapon.mSpreadShots, 1);
		if (weapon.mType == ProjectileType.Spinner)
			shots						*= Mathf.Max(weapon.mSpinnShots, 1);

		weapon.mCooldown				= 1 / fireRate;
		// Constant hit types use dps as it is. Other types split one cooldown's damage among the
		// shots; for example, dps 30, a 0.5 s cooldown and 3 shots give 5 per shot.
		weapon.mDamage					= weapon.mHitType == ProjectileHitType.Constant ? dps : dps * weapon.mCooldown / shots;
		weapon.mPlayerOwned				= true;
		weapon.mPenetrationTier			= Mathf.RoundToInt(Level);
		weapon.mPowerLevel				= Scaling.GetPowerLevel(Level);

		Manufacturer			manu		= AdjectiveLists.GetManufacturer(frRatio);
		weapon.mManufacturer			= manu.mID;
		weapon.mUseColor				= true;
		weapon.mColor					= manu.mColor;
		weapon.mShopName				= manu.mName + " " + AdjectiveLists.Get(frRatio) + " " + template.name;
		// A counter kept in PlayerPrefs gives each created weapon a distinct object name: W0, W1,
		// and so on.
		weapon.name						= "W" + PlayerPrefs.GetInt("WepFacNextID", 0).ToString();
		PlayerPrefs.SetInt("WepFacNextID", PlayerPrefs.GetInt("WepFacNextID", 0) + 1);

		weapon.mCost					= Cost(Level);
		weapon.mPremiumCost				= 0;
		weapon.mDescription				= mDescriptions.Get((Manufacturers)manu.mID, weapon.mShopName);
		weapon.transform.parent			= transform;

		StateManager.RequestGarbageCollection();
		return weapon;
	}
	/// <summary>
	/// Picks uniformly among templates whose mMinLevel is at most level. If none qualifies, it
	/// falls back to the lowest mMinLevel, and the earliest template wins ties. mTemplates must not
	/// be empty.
	/// </summary>
	WeaponTemplate PickTemplate(float level)
	{
		List<WeaponTemplate>	open	= new List<WeaponTemplate>();
		WeaponTemplate			lowest	= mTemplates[0];

		for (int i = 0; i < mTemplates.Length; i++)
		{
			if (mTemplates[i].mMinLevel <= level)
				open.Add(mTemplates[i]);
			if (mTemplates[i].mMinLevel < lowest.mMinLevel)
				lowest					= mTemplates[i];
		}

		return open.Count > 0 ? open[Random.Range(0, open.Count)] : lowest;
	}
	/// <summary>
	/// Multiplies the stage count by the loot per stage, each interpolated between the floor and
	/// ceiling of Level with indices clamped, and rounds up. For example, Level 2.5 with stages 4
	/// and 6 and loot 10 and 20 gives ceil(5 × 15) = 75.
	/// </summary>
	int Cost(float Level)
	{
		return Mathf.CeilToInt(Mathf.Lerp(mStagesToAfford[Mathf.Clamp(Mathf.FloorToInt(Level), 0, mStagesToAfford.Length - 1)],
		                                  mStagesToAfford[Mathf.Clamp(Mathf.CeilToInt(Level), 0, mStagesToAfford.Length - 1)],
		                                  Level - Mathf.Floor(Level)) *
		                       Mathf.Lerp(mLootList.mLootPerStage[Mathf.Clamp(Mathf.FloorToInt(Level), 0, mLootList.mLootPerStage.Length - 1)],
		                                  mLootList.mLootPerStage[Mathf.Clamp(Mathf.CeilToInt(Level), 0, mLootList.mLootPerStage.Length - 1)],
		                                  Level - Mathf.Floor(Level)));
	}
	/// <summary>
	/// The longest template name that ends shopName wins, so "RailGun" beats "Gun" for a name
	/// ending in RailGun. Returns null when no name matches.
	/// </summary>
	WeaponTemplate FindTemplate(string shopName)
	{
		WeaponTemplate			found	= null;

		for (int i = 0; i < mTemplates.Length; i++)
			if (shopName.EndsWith(mTemplates[i].name) && (found == null || mTemplates[i].name.Length > found.name.Length))
				found					= mTemplates[i];

		return found;
	}
	/// <summary>
	/// Returns the first non-null asset with this name among those that get yields for each
	/// template weapon, or null when none matches.
	/// </summary>
	T Find<T>(string name, System.Func<Weapon, T[]> get) where T : Object
	{
		for (int i = 0; i < mTemplates.Length; i++)
		{
			if (mTemplates[i].mWeapon == null) continue;

			T[]					found	= get(mTemplates[i].mWeapon);
			for (int j = 0; found != null && j < found.Length; j++)
				if (found[j] != null && found[j].name == name)
					return found[j];
		}
		return null;
	}

	public static void EquipRandom()
	{
		Local.mWardrobe.mWeapon			= Local.Create();
	}
	public static Weapon CreateRandom()
	{
		return Local.Create();
	}
	public static int GetRerollCost()
	{
		// Takes a share of the price at the current level, with no random variation, and rounds
		// up; a cost of 75 at share 0.2 gives 15.
		return Mathf.CeilToInt(Local.Cost(Progression.Level) * Local.mRerollCostShare);
	}
	public static string NameToTemplateName(string shopName)
	{
		// Tolerates a missing instance: with no instance or no match, shopName comes back
		// unchanged.
		WeaponTemplate			template	= Local == null ? null : Local.FindTemplate(shopName);
		return template == null ? shopName : template.name;
	}
	public static Weapon CreateWeapon(string data)
	{
		return Local.CreateLWeapon(data);
	}
	Weapon CreateLWeapon(string wepData)
	{
		// Fields are read in a fixed order, so the record must follow exactly that order. A
		// missing field or one that cannot be parsed throws.
		string[]				data		= wepData.Split('|');
		// With no usable template, the fields go onto a bare GameObject with a new Weapon instead
		// of a template clone.
		WeaponTemplate			template	= FindTemplate(data[data.Length - 2]);
		Weapon					weapon		= template != null && template.mWeapon != null ?
		                                      Instantiate(template.mWeapon) as Weapon :
		                                      new GameObject("Loaded Weapon").AddComponent<Weapon>();
		int						index		= 0;

		weapon.mCooldown				= float.Parse(data[index++]);
		weapon.mHitType					= (ProjectileHitType)int.Parse(data[index++]);
		weapon.mDamage					= float.Parse(data[index++]);
		weapon.mSpreadShots				= int.Parse(data[index++]);
		weapon.mSpinnShots				= int.Parse(data[index++]);
		string[]				size		= data[index++].Split(',');
		weapon.mSize					= new Vector3(float.Parse(size[0]), float.Parse(size[1]), float.Parse(size[2]));
		weapon.mExplosionRadius			= float.Parse(data[index++]);
		weapon.mDispersal				= (ProjectileDispersal)int.Parse(data[index++]);
		weapon.mFollow					= bool.Parse(data[index++]);
		weapon.mShape					= (ProjectileShape)int.Parse(data[index++]);
		weapon.mPlayerOwned				= bool.Parse(data[index++]);
		weapon.mSpeed					= float.Parse(data[index++]);
		weapon.mLifeTime				= float.Parse(data[index++]);
		weapon.mAcceleration			= float.Parse(data[index++]);
		weapon.mMaxSpeed				= float.Parse(data[index++]);
		weapon.mSpinnSpeed				= float.Parse(data[index++]);
		weapon.mSpinnDistance			= float.Parse(data[index++]);
		weapon.mStartForce				= float.Parse(data[index++]);
		weapon.mBounciness				= float.Parse(data[index++]);
		weapon.mBeamLength				= float.Parse(data[index++]);
		weapon.mHomingRotationSpeed		= float.Parse(data[index++]);
		weapon.mAngle					= float.Parse(data[index++]);
		weapon.mSpread					= float.Parse(data[index++]);
		weapon.mBurstDelay				= float.Parse(data[index++]);
		weapon.mHitOpponentSFX			= int.Parse(data[index++]);
		weapon.mHitOtherSFX				= int.Parse(data[index++]);
		weapon.mSoundIndex				= int.Parse(data[index++]);
		weapon.name						= data[index++];
		// Assets are stored by name. An unknown name keeps the asset the clone already holds.
		weapon.mFesk					= Find<GameObject>(data[index++], w => new GameObject[] { w.mFesk }) ?? weapon.mFesk;
		weapon.mUseColor				= bool.Parse(data[index++]);
		weapon.mColor					= new Color(float.Parse(data[index++]), float.Parse(data[index++]), float.Parse(data[index++]), float.Parse(data[index++]));

		// A count precedes the hit-effect names. Unmatched names leave null slots here, with no
		// fallback.
		weapon.mHitGFXs					= new GameObject[int.Parse(data[index++])];
		for (int i = 0; i < weapon.mHitGFXs.Length; i++)
			weapon.mHitGFXs[i]			= Find<GameObject>(data[index++], w => w.mHitGFXs);

		weapon.mRandomID				= int.Parse(data[index++]);
		weapon.mShootEffect				= Find<GameObject>(data[index++], w => new GameObject[] { w.mShootEffect }) ?? weapon.mShootEffect;
		weapon.mScreenShake				= float.Parse(data[index++]);
		weapon.mFireScreenShake			= float.Parse(data[index++]);
		weapon.mType					= (ProjectileType)int.Parse(data[index++]);
		weapon.mCost					= int.Parse(data[index++]);
		weapon.mPremiumCost				= int.Parse(data[index++]);
		weapon.mManufacturer			= int.Parse(data[index++]);
		string					gfx			= data[index++];
		// The NoWeaponGFX marker clears the graphics. Any other name falls back like the other
		// assets.
		weapon.mWeaponGFX				= gfx == "NoWeaponGFX" ? null : Find<WeaponGFX>(gfx, w => new WeaponGFX[] { w.mWeaponGFX }) ?? weapon.mWeaponGFX;
		weapon.mDescription				= data[index++];
		weapon.mPenetrationTier			= int.Parse(data[index++]);
		weapon.mPowerLevel				= int.Parse(data[index++]);
		weapon.mShopName				= data[index++];

		weapon.transform.parent			= transform;
		return weapon;
	}
}
