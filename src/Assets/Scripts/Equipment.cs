/*
 * Item carrying armor stats, two materials and attachable pieces. Apply either hands itself to the
 * player and recolors the in-game renderer, or changes the display-port preview's materials. In
 * both cases it then spawns and places clones of its attachments on the target.
 */
using UnityEngine;

public class Equipment : Item
{
	public Material						mArmorMaterial;
	public Material						mBodySuitMaterial;
	public float						mSpeed;
	public float						mJump;
	public float						mIncreaseJumpStrength;
	public float						mAirControl;
	public float						mHP;
	public int							mAirJumps;

	public float						mArmorEnergy;
	public float						mEnergyRegen;

	public bool							mInvulnerabilityKinda;

	public float						mExpGain;

	public ArmorBoes[]					mBoes;

	public int							mPowerLevel;

	public float						mShopSpeed;
	public float						mShopJump;
	public float						mShopHealth;

	public virtual bool					IsUtility { get { return false; } }

	public ArmorBalance					mBalance { get; set; }

	/// <summary>
	/// When displayPort is false, stats and materials go to the live player; when true, only the
	/// preview's materials change.
	/// </summary>
	public virtual void Apply(Transform target, bool displayPort)
	{
		if (!displayPort)
		{
			Player.ApplyEquipment(this);
			if (AnimationHandler.Renderer != null)
			{
				if (mBodySuitMaterial != null || mArmorMaterial != null)
				{
					// The reset happens only when there is a material to set, and it comes before
					// any slot is overwritten.
					AnimationHandler.Reset();
					if (mBodySuitMaterial != null || mArmorMaterial != null)
					{
						// Renderer.materials returns a copy, so the slots are edited on the array
						// and it is assigned back; slot 0 takes the body suit, slot 1 the armor.
						Material[] materials = AnimationHandler.Renderer.materials;
						if (mBodySuitMaterial != null)
							materials[0] = mBodySuitMaterial;
						if (mArmorMaterial != null)
							materials[1] = mArmorMaterial;
						AnimationHandler.Renderer.materials	= materials;
					}
				}
			}
		}
		else
		{
			DisplayPortController.ChangeMaterial(mArmorMaterial, mBodySuitMaterial);
		}

		// All transforms under target are collected once and shared by every attachment's Place
		// call.
		Transform[]				find	= target.GetComponentsInChildren<Transform>();
		for (int i = 0; i < mBoes.Length; i++)
		{
			if (mBoes[i] == null) continue;

			ArmorBoes		boes	= (Instantiate(mBoes[i].gameObject) as GameObject).GetComponent<ArmorBoes>();
			// While the game runs, the attachment takes the renderer's slot 1 material; otherwise
			// it takes the preview's material.
			boes.Place(find, StateManager.GameOn ? AnimationHandler.Renderer.materials[1] : DisplayPortController.GetMaterial());

			// Each clone is handed to PlayerGFX after placement.
			PlayerGFX.AddGO(boes.gameObject);
		}
	}
}
