/*
 * Turntable display that spins the character and cycles armor outfits every mSwitchTime seconds,
 * giving each armor index the weapon at the same index when one exists.
 */
using UnityEngine;

public class HaliTrailerDisplay : MonoBehaviour
{
	public Transform mHali = null;
	public Equipment[] mArmors = null;
	public Weapon[] mWeapons = null;
	public float mSwitchTime = 0.25f;
	public float mRotationVelocity = 180.0f;

	private float mTimer = 0.0f;
	private int mCurrentOutfit = 0;

	void Awake()
	{
		StateManager.NeverUseThisFunctionUnlessYouAreMe();
	}

	void Update()
	{
		mHali.rotation = Quaternion.Euler(mHali.eulerAngles + Vector3.up * mRotationVelocity * Time.deltaTime);
		mTimer += Time.deltaTime;
		if(mTimer > mSwitchTime)
		{
			// Subtracting keeps the leftover time, so switches stay on schedule across uneven
			// frames.
			mTimer -= mSwitchTime;
			NextOutfit();
		}
	}

	void NextOutfit()
	{
		if(mArmors.Length == 0)
			return;

		// Increments before applying, so the first outfit shown is index 1, or 0 when there is a
		// single armor.
		mCurrentOutfit++;
		mCurrentOutfit %= mArmors.Length;

		Player.ResetEquipment();
		mArmors[mCurrentOutfit].Apply(mHali, false);
		// Indexes past the end of mWeapons keep whatever weapon the player already holds.
		if(mCurrentOutfit < mWeapons.Length)
			Player.Local.SetWeapon(mWeapons[mCurrentOutfit]);
	}
}
