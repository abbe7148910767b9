/*
 * Holds a weapon together with its DPS and fire-rate bounds and minimum level.
 */
using UnityEngine;

public class WeaponTemplate : MonoBehaviour
{
	public Weapon				mWeapon;
	public float				mMinDPS				= 5;
	public float				mMaxDPS				= 10;
	public float				mMinFireRate		= 1;
	public float				mMaxFireRate		= 4;
	public int					mMinLevel			= 1;
}
