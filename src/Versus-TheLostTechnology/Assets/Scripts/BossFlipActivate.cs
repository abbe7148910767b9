/*
 * Switches two object sets in opposition. Activate turns the mOnActivate objects on and the
 * mOnDeactivate objects off, and Deactivate reverses both.
 */
using UnityEngine;

public class BossFlipActivate : BossResource
{
	public GameObject[] mOnActivate;

	public GameObject[] mOnDeactivate;

	public override void Activate()
	{
		this.SetState(true);
	}

	public override void Deactivate()
	{
		this.SetState(false);
	}

	private void SetState(bool state)
	{
		for (int i = 0; i < this.mOnActivate.Length; i++)
		{
			this.mOnActivate[i].active = state;
		}
		for (int j = 0; j < this.mOnDeactivate.Length; j++)
		{
			this.mOnDeactivate[j].active = !state;
		}
	}
}
