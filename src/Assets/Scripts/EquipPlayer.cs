/*
 * Holds the chosen weapon and armor on one static instance, saves their names in PlayerPrefs, and
 * restores them at startup. Restoring matches each saved name first against owned random items,
 * then against a store list. The static setters look for a scene object named Wardrobe when no
 * instance has awoken yet. LEquip pushes the current choices onto the player, applies clones of
 * the utilities, and gathers effects last.
 */
using UnityEngine;

public class EquipPlayer : MonoBehaviour
{
	public UtilityEquip[] mUtilities { get; set; }
	public int mEquipSlots = 3;


	public Weapon			mWeapon;
	public bool				mOverrideWeaponLoad;
	public Equipment		mArmor;
	public EquipList[]		mStoreList;

	static EquipPlayer		Local;

	void Awake()
	{
		// The last EquipPlayer to awake becomes the one every static method acts on.
		Local				 = this;
	}

	void Start()
	{
		// Armor loads before the weapon; each successful match calls a setter that saves the same
		// name back.
		LoadArmor();
		// Setting mOverrideWeaponLoad leaves mWeapon as it stands instead of restoring the saved
		// name.
		if (!mOverrideWeaponLoad)
			LoadWeapon();
	}

	public void LEquip()
	{
		// This runs before any apply call below, so each call rebuilds equipment from the current
		// choices.
		Player.ResetEquipment();
		
		Player.Local.SetWeapon(mWeapon);
		// Passing false selects the in-game path of Equipment.Apply rather than the display-port
		// path.
		if (mArmor != null) mArmor.Apply(AnimationHandler.Trans, false);
		
		ModuleManager.Load();
		// Each non-null utility is cloned, and the clone, not the stored asset, is applied.
		for (int i = 0; i < mUtilities.Length; i++)
			if (mUtilities[i] != null)
				(Instantiate(mUtilities[i]) as UtilityEquip).Apply(AnimationHandler.Trans, false);
		// This is called last so that the weapon, the armor and every utility have already been
		// applied.
		Player.GatherEffects();
	}
	public static void Equip()
	{
		// Does nothing before any EquipPlayer has awoken.
		if (Local == null) return;
		Local.LEquip();
	}
	public static void EquipItem(Item item)
	{
		// Weapon is checked first, so an item with both components is only set as weapon; an item
		// with neither changes nothing.
		Weapon					weapon	= item.gameObject.GetComponent<Weapon>();

		if (weapon != null)
		{
			SetWeapon(weapon);
			return;
		}

		Equipment				armor	= item.gameObject.GetComponent<Equipment>();
		
		if (armor != null)
		{
			SetArmor(armor);
		}
	}
	public static void SetArmor(Equipment armor)
	{
		// Falls back to an EquipPlayer on a scene object named Wardrobe when no instance has
		// registered yet.
		if (Local == null)
		{
			GameObject wardrobe = GameObject.Find("Wardrobe");
			if (wardrobe != null)
				Local = wardrobe.GetComponent<EquipPlayer>();
		}

		if (Local == null) return;
		Local.mArmor = armor;
		SaveArmor(armor);
	}
	public static Equipment GetArmor()
	{
		if (Local == null) return null;
		return Local.mArmor;
	}
	
	public static bool SetWeapon(Weapon weapon)
	{
		// Returns false when nothing was set, either because the weapon is null or because no
		// instance was found.
		if (weapon == null) return false;
		if (Local == null)
		{
			GameObject wardrobe = GameObject.Find("Wardrobe");
			if (wardrobe != null)
				Local = wardrobe.GetComponent<EquipPlayer>();
		}

		if (Local == null) return false;
		Local.mWeapon = weapon;
		SaveWeapon();
		return true;
	}
	public static Weapon GetWeapon()
	{
		return Local.mWeapon;
	}

	public static EquipList GetList(int index)
	{
		// A negative index is only logged; an index past the end yields a new list with no id and
		// an empty item array.
		if (index < 0) Debug.Log(Time.frameCount + ": Can't fetch a List Index that is lower than 0.");
		else if (index >= Local.mStoreList.Length) return new EquipList{mEquipments = new Item[0]};
		return Local.mStoreList[index];
	}
	
	static void SaveArmor(Equipment armor)
	{
		// Only the name is stored, and LoadArmor later matches it against object names.
		PlayerPrefs.SetString("PArmor", armor.name);
	}
	static void SaveWeapon()
	{
		PlayerPrefs.SetString("PWeaponName", Local.mWeapon.name);
	}
	static void LoadWeapon()
	{
		string					weapon	= PlayerPrefs.GetString("PWeaponName", string.Empty);
		// With no saved name there is nothing to restore.
		if (weapon == string.Empty) return;

		// Owned random weapons are searched before store list 0, and the first name match wins.
		Weapon[]				weapons	= GUIAccess.GetOwnedRandomWeapons();
		for (int i = 0; i < weapons.Length; i++)
			if (weapons[i].name == weapon)
			{
				SetWeapon(weapons[i]);
				return;
			}

			// Store list 0 is searched by name, skipping null slots, and the match's Weapon
			// component is set.
			for (int j = 0; j < Local.mStoreList[0].mEquipments.Length; j++)
				if (Local.mStoreList[0].mEquipments[j] != null)
					if (Local.mStoreList[0].mEquipments[j].name == weapon)
					{
						SetWeapon(Local.mStoreList[0].mEquipments[j].GetComponent<Weapon>());
						return;
					}
	}
	static void LoadArmor()
	{
		string					armor	= PlayerPrefs.GetString("PArmor", string.Empty);
		if (armor == string.Empty) return;
		
		Equipment[]				armors	= GUIAccess.GetOwnedRandomArmors();
		for (int i = 0; i < armors.Length; i++)
			if (armors[i].name == armor)
			{
				SetArmor(armors[i]);
				return;
			}
		
		// Armor falls back to store list 1, mirroring the weapon search.
		for (int j = 0; j < Local.mStoreList[1].mEquipments.Length; j++)
			if (Local.mStoreList[1].mEquipments[j] != null)
			if (Local.mStoreList[1].mEquipments[j].name == armor)
			{
				SetArmor(Local.mStoreList[1].mEquipments[j].GetComponent<Equipment>());
				return;
			}
	}
}
