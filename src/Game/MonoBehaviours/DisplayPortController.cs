/*
 * Drives a preview stage through a static Local instance that Awake sets, so Awake must run before
 * any static call. DisplayArmor and DisplayWeapon show the animated model wearing the given armor
 * and holding a copy of the weapon. DisplayObject hides the model and spawns a copy of a prefab at
 * mObjectPosition instead. Each call first destroys the previously displayed object, then sets the
 * stage pieces and the manufacturer logo. Disable tears the preview down and turns the camera off.
 * ChangeMaterial swaps the model's suit (slot 0) and armor (slot 1) materials, and a null argument
 * restores the material captured in Awake.
 */
using UnityEngine;

public class DisplayPortController : MonoBehaviour {
	public DPAnimation mAnimation;
	public WeaponTurret mTurret;
	public Collider mSillyWorkaround;
	public GameObject[] mWeaponStage;
	public Renderer mManufacturerLogoDisplay;
	public Texture[] mManufacturers;
	public GameObject mCamera;
	public Transform mObjectPosition;
	GameObject mObject;
	private Material mManufacturerDisplay;
	private static DisplayPortController Local;
	void Awake()
	{
		Local = this;
		// Renderer.material gives this renderer its own material instance, so changing the logo
		// texture affects only this display.
		mManufacturerDisplay = mManufacturerLogoDisplay.material;
		// Slot 0 holds the suit material and slot 1 the armor material. ChangeMaterial restores
		// these when passed null.
		Material[] lArray = mAnimation.mRenderer.materials;
		mBaseSuitMaterial = lArray[0];
		mBaseArmorMaterial = lArray[1];
		
		//!NOTE: Since this is the first scene that is loaded that has any access to these classes after the game has been loaded we put this here.
		GlobalAccess.SetEnemyLayer(LayerMask.NameToLayer("Enemy"));
		GlobalAccess.SetEnemyFollowLayer(LayerMask.NameToLayer("EnemyFollow"));
		GlobalAccess.SetIgnoreProjectileLayer(LayerMask.NameToLayer("ProjectileIgnore"));
		GlobalAccess.SetPlayerLayer(LayerMask.NameToLayer("Player"));
		GlobalAccess.SetDefaultLayer(LayerMask.NameToLayer("Default"));
		GlobalAccess.SetEnemyProjectileLayer(LayerMask.NameToLayer("EnemyProjectile"));
		GlobalAccess.SetPlayerProjectileLayer(LayerMask.NameToLayer("PlayerProjectile"));
		GlobalAccess.SetIgnoreCollisionLayer(LayerMask.NameToLayer("IgnoreCollision"));
		GlobalAccess.SetRagdollLayer(LayerMask.NameToLayer("Ragdoll"));
		GlobalAccess.SetLethalLayer(LayerMask.NameToLayer("Lethal Bits"));
	}
	public static void Disable()
	{
		// Local, the turret and its weapon are each checked before the weapon is destroyed.
		if(Local != null && Local.mTurret != null && Local.mTurret.mWeapon != null)
		{
			Destroy(Local.mTurret.mWeapon.gameObject);
		}
		PlayerGFX.Clear();
		Local.mCamera.active = false;
		if(Local.mObject != null)
			Destroy(Local.mObject);
	}
	public static void DisplayArmor(Equipment armor, Weapon weapon)
	{
		if(Local.mObject != null)
		{
			Destroy(Local.mObject);
		}
		Local.mAnimation.gameObject.SetActiveRecursively(true);
		// Player.Dead is set true for armor and object previews and false for weapon previews.
		Player.Dead = true;
		Local.mAnimation.ArmorDisplay();
		ApplyArmor(armor);
		ApplyWeapon(weapon);
		Local.SetStageDisplay(false);
		// The name is lowercased because the matching in SetManufacturer is case-sensitive.
		Local.SetManufacturer(armor.mShopName.ToLower());
		Local.mCamera.active = true;
		
	}
	public static void DisplayWeapon(Weapon weapon, Equipment armor)
	{
		if(Local.mObject != null)
		{
			Destroy(Local.mObject);
		}
		Local.mAnimation.gameObject.SetActiveRecursively(true);
		Player.Dead = false;
		ApplyArmor(armor);
		ApplyWeapon(weapon);
		// The turret faces +x, the same direction ApplyWeapon gives the muzzle.
		Local.mTurret.transform.rotation = Quaternion.LookRotation(Vector3.right);
		Local.mAnimation.WeaponDisplay();
		Local.SetStageDisplay(true);
		Local.SetManufacturer(weapon.mShopName.ToLower());
		Local.mCamera.active = true;
	}
	public static void DisplayObject(GameObject go, string manufacturer)
	{
print("Display Port displaying Object");		
		if(Local.mObject != null)
		{
			Destroy(Local.mObject);
		}
		Player.Dead = true;
		Local.mAnimation.gameObject.SetActiveRecursively(false);
		Local.SetStageDisplay(false);
		if(go != null)
		{
			// A null prefab still clears the old object and the model, leaving only the logo
			// updated.
			Local.mObject = Instantiate(go, Local.mObjectPosition.position, Quaternion.identity) as GameObject;
		}
		Local.SetManufacturer(manufacturer);
	}
	/// <summary>
	/// Checks the keywords in order and uses the first match, provided the texture array is long
	/// enough for that index. Any other name falls back to index 5 when the array has at least six
	/// entries. Otherwise the current texture stays.
	/// </summary>
	private void SetManufacturer(string iName)
	{
		if(iName.Contains("drauger") && mManufacturers.Length > 0)
		{
			mManufacturerDisplay.mainTexture = mManufacturers[0];
		} else if(iName.Contains("rengric") && mManufacturers.Length > 1)
		{
			mManufacturerDisplay.mainTexture = mManufacturers[1];
		} else if(iName.Contains("maqwuian") && mManufacturers.Length > 2)
		{
			mManufacturerDisplay.mainTexture = mManufacturers[2];
		} else if(iName.Contains("orbus") && mManufacturers.Length > 3)
		{
			mManufacturerDisplay.mainTexture = mManufacturers[3];
		} else if(iName.Contains("galagic") && mManufacturers.Length > 4)
		{
			mManufacturerDisplay.mainTexture = mManufacturers[4];
		} else if(mManufacturers.Length > 5)
		{
			mManufacturerDisplay.mainTexture = mManufacturers[5];
		}
	}
	/// <summary>
	/// Weapon previews turn these stage objects on; armor and object previews turn them off.
	/// </summary>
	private void SetStageDisplay(bool state)
	{
		for(int i = 0; i < mWeaponStage.Length; ++i)
		{
			mWeaponStage[i].active = state;
		}
	}
	private static void ApplyWeapon(Weapon weapon)
	{
		// The previous weapon copy is destroyed first, so only one weapon stays on the turret.
		if(Local.mTurret.mWeapon != null)
		{
			Destroy(Local.mTurret.mWeapon.gameObject);
		}
		// A copy is instantiated so the passed weapon is left untouched. WeaponRoot then points at
		// the copy's transform.
		Weapon lWep = Instantiate(weapon) as Weapon;
		lWep.gameObject.active = true;
		WeaponRoot = lWep.transform;
		Local.mTurret.mWeapon = lWep;
		Local.mTurret.mMuzzle.rotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
		lWep.DPInitiate(Local.mTurret.mMuzzle, Local.mSillyWorkaround);
	}
	private static void ApplyArmor(Equipment armor)
	{
		// The previous armor graphics are cleared before the new armor is applied to the model.
		PlayerGFX.Clear();
		armor.Apply(Local.mAnimation.transform, true);
	}
	
	public static Transform WeaponRoot{get; set;}
	
	Material mBaseArmorMaterial;
	Material mBaseSuitMaterial;
	public static void ChangeMaterial(Material armorMat, Material bodySuitMat)
	{
		// Renderer.materials returns a copy of the array, so the edited array must be assigned
		// back below.
		Material[] lArray = Local.mAnimation.mRenderer.materials;
		if(bodySuitMat == null)
		{
			lArray[0] = Local.mBaseSuitMaterial;
		} else {
			lArray[0] = bodySuitMat;
		}
		if(armorMat == null)
		{
			lArray[1] = Local.mBaseArmorMaterial;
		} else {
			lArray[1] = armorMat;
		}
		Local.mAnimation.mRenderer.materials = lArray;
	}
	public static Material GetMaterial()
	{
		// Returns the material currently in the armor slot, index 1.
		return Local.mAnimation.mRenderer.materials[1];
	}
}
