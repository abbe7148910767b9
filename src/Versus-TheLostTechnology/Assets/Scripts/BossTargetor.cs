/*
 * Points a set of turrets at one target after another, in order with wrap-around or at random, and
 * can make them fire on each switch. Without mUseTimer each Activate switches once. With it,
 * Activate lets Update switch every mSwitchTime seconds until Deactivate.
 */
using System;
using UnityEngine;

public class BossTargetor : BossResource
{
	public WeaponTurret[] mTurrets;

	public Transform[] mTargets;

	public bool mPickRandom;

	public bool mControlShooting;

	public bool mUseTimer;

	public float mSwitchTime = 1f;

	public bool mActive;

	public bool mResetSequence;

	private int mNext;

	private float mTimer;

	private void Awake()
	{
		// With mControlShooting the turrets are flagged PartOfGroup, and this component calls
		// Shoot on them itself.
		if (this.mControlShooting)
		{
			for (int i = 0; i < this.mTurrets.Length; i++)
			{
				this.mTurrets[i].PartOfGroup = true;
			}
		}
		this.mTimer = this.mSwitchTime;
	}

	public override void Activate()
	{
		if (this.mTargets.Length == 0)
		{
			return;
		}
		// Restarting the sequence aims every turret at the first target at once, before any timer
		// delay.
		if (this.mResetSequence)
		{
			this.mNext = 0;
			for (int i = 0; i < this.mTurrets.Length; i++)
			{
				this.mTurrets[i].mTarget = this.mTargets[this.mNext];
			}
		}
		if (this.mUseTimer)
		{
			this.mActive = true;
			// Timer is reset to the full interval, so the first timed switch comes mSwitchTime
			// seconds after activation.
			this.mTimer = this.mSwitchTime;
		}
		else
		{
			this.InternalActivate();
		}
	}

	public override void ActivateI(int number)
	{
		if (number < 0 || number >= this.mTargets.Length)
		{
			UnityEngine.Debug.Log(base.name + ": Attempted to activate with an index which was out of range.");
			return;
		}
		for (int i = 0; i < this.mTurrets.Length; i++)
		{
			this.mTurrets[i].mTarget = this.mTargets[number];
		}
		// ActivateI leaves the cursor alone, so a later timed switch continues from where the
		// sequence was.
		if (this.mControlShooting)
		{
			for (int j = 0; j < this.mTurrets.Length; j++)
			{
				this.mTurrets[j].Shoot(false);
			}
		}
		if (this.mUseTimer)
		{
			this.mActive = true;
			this.mTimer = this.mSwitchTime;
		}
	}

	public override void Deactivate()
	{
		this.mActive = false;
	}

	private void Update()
	{
		if (!this.mUseTimer || !this.mActive)
		{
			return;
		}
		this.mTimer -= Time.deltaTime;
		if (this.mTimer <= 0f)
		{
			this.InternalActivate();
			this.mTimer = this.mSwitchTime;
		}
	}

	private void InternalActivate()
	{
		if (this.mTargets.Length == 0)
		{
			return;
		}
		if (this.mPickRandom)
		{
			this.mNext = UnityEngine.Random.Range(0, this.mTargets.Length);
		}
		for (int i = 0; i < this.mTurrets.Length; i++)
		{
			this.mTurrets[i].mTarget = this.mTargets[this.mNext];
		}
		// With three targets the cursor runs 0, 1, 2, 0.
		this.mNext++;
		this.mNext %= this.mTargets.Length;
		if (this.mControlShooting)
		{
			for (int j = 0; j < this.mTurrets.Length; j++)
			{
				this.mTurrets[j].FollowTarget();
				this.mTurrets[j].Shoot(false);
			}
		}
	}
}
