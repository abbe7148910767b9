/*
 * A vulnerable boss part that forwards damage to mBoss only while active, flashing red when a
 * Blinking is set. Activate and Deactivate show or hide its object together with its
 * vulnerability.
 */
using UnityEngine;

public class BossWeakpoint : BossResource
{
	public Boss mBoss;

	public bool mActive;

	public Blinking mDmgFlash;

	private GameObject mGO;

	protected virtual void Awake()
	{
		this.mGO = base.gameObject;
		this.mGO.layer = LayerMask.NameToLayer("Enemy");
		EnemyTracker.Register(this);
	}

	public virtual void Damage(float damage)
	{
		if (this.mActive)
		{
			this.mBoss.Damage(damage);
			if (this.mDmgFlash != null)
			{
				this.mDmgFlash.Blink(Color.red);
			}
		}
	}

	public override void Activate()
	{
		this.mActive = true;
		this.mGO.active = true;
	}

	public override void Deactivate()
	{
		this.mActive = false;
		this.mGO.active = false;
	}
}
