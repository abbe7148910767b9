/*
 * Shows lamp states by recoloring a per-instance material copy. Index 0 is the idle color, applied
 * in Awake and on Deactivate, and Activate applies index 1.
 */
using UnityEngine;

public class BossLamp : BossResource
{
	public Color[] mColors;

	public Renderer mRenderer;

	private Material mMaterial;

	private void Awake()
	{
		this.mMaterial = this.mRenderer.material;
		if (this.mColors.Length > 0)
		{
			this.mMaterial.color = this.mColors[0];
		}
	}

	public override void Activate()
	{
		this.ActivateI(1);
	}

	public override void ActivateI(int number)
	{
		// Out-of-range indices are ignored, so with only one color Activate leaves the lamp
		// unchanged.
		if (number >= 0 && number < this.mColors.Length)
		{
			this.mMaterial.color = this.mColors[number];
		}
	}

	public override void Deactivate()
	{
		if (this.mColors.Length > 0)
		{
			this.mMaterial.color = this.mColors[0];
		}
	}
}
