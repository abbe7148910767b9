/*
 * Runs a boss fight as phases chosen by health ratio, each with on-enter actions and timed actions
 * that command indexed BossResources. A Player trigger or Activate starts phase 0, and Damage
 * lowers mHP and may jump several phases at once. Update advances mTimer and fires the actions
 * whose time falls in that frame's window, wrapping when the phase loops. At zero HP, Defeat stops
 * the resources, records the reward with BossRewards and plays the mDefeat phase, while
 * BossInProgress and the GUIAccess bars mirror the fight.
 */
using System;
using UnityEngine;

public enum BossCommand
{
	Activate,
	Deactivate,
	ActivateI,
	ActivateF
}

[Serializable]
public class BossAction
{
	/// <summary>
	/// Seconds into the phase; Begin fires from -1, so actions at 0 run on entry.
	/// </summary>
	public float mTime;

	/// <summary>
	/// Index into Boss.mResources; a bad or null slot is only logged.
	/// </summary>
	public int mResource;

	public BossCommand mCommand;

	public int mInt;

	public float mFloat;
}

[Serializable]
public class BossPhase
{
	// The phase begins once the boss' health ratio is at or below this.
	public float mFromHP = 1f;

	// The timed actions start over after this many seconds (0: they run once).
	public float mLoopTime;

	public BossAction[] mOnEnter;

	public BossAction[] mActions;
}

public class Boss : MonoBehaviour
{
	public static bool BossInProgress;

	public BossResource[] mResources = new BossResource[0];

	public float mHP = 100f;

	public BossPhase[] mPhases = new BossPhase[0];

	public BossPhase mDefeat;

	public int mRewardID = -1;

	private float mMaxHP;

	private int mPhase = -1;

	private BossPhase mCurrent;

	private float mTimer;

	private bool mFighting;

	public bool IsDefeated { get; private set; }

	public float HPRatio
	{
		get
		{
			return (this.mMaxHP > 0f) ? (this.mHP / this.mMaxHP) : 0f;
		}
	}

	private void Awake()
	{
		// The starting mHP set on the object becomes the full-health reference, so HPRatio starts
		// at 1.
		this.mMaxHP = this.mHP;
		for (int i = 0; i < this.mResources.Length; i++)
		{
			BossWeakpoint weakpoint = this.mResources[i] as BossWeakpoint;
			if (weakpoint != null && weakpoint.mBoss == null)
			{
				weakpoint.mBoss = this;
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			this.Activate();
		}
	}

	public void Activate()
	{
		if (this.mFighting || this.IsDefeated)
		{
			return;
		}
		UnityEngine.Debug.Log(Time.frameCount + ": " + base.name + " starts the fight.");
		this.mFighting = true;
		Boss.BossInProgress = true;
		GUIAccess.BossSubHP = new float[0];
		this.UpdateBars();
		this.EnterPhase(0);
	}

	public void Damage(float damage)
	{
		if (!this.mFighting)
		{
			return;
		}
		this.mHP -= damage;
		if (this.mHP <= 0f)
		{
			this.mHP = 0f;
			this.Defeat();
			return;
		}
		int phase = this.mPhase;
		// With mFromHP 1, 0.6 and 0.3, a hit from 0.7 to 0.25 walks phase 0 up to 2, and only
		// phase 2 is entered.
		while (phase + 1 < this.mPhases.Length && this.HPRatio <= this.mPhases[phase + 1].mFromHP)
		{
			phase++;
		}
		if (phase != this.mPhase)
		{
			this.EnterPhase(phase);
		}
	}

	private void Update()
	{
		if (this.mFighting)
		{
			this.UpdateBars();
		}
		if (this.mCurrent == null)
		{
			return;
		}
		BossPhase phase = this.mCurrent;
		float from = this.mTimer;
		this.mTimer += Time.deltaTime;
		this.Fire(phase, from, this.mTimer);
		// Skipped if Fire's actions replaced the phase; with mLoopTime 4, a timer of 3.9 plus 0.2
		// fires (3.9, 4.1], then 0.1 remains and (-1, 0.1] fires.
		if (phase == this.mCurrent && phase.mLoopTime > 0f && this.mTimer >= phase.mLoopTime)
		{
			this.mTimer -= phase.mLoopTime;
			this.Fire(phase, -1f, this.mTimer);
		}
	}

	private void EnterPhase(int phase)
	{
		this.mPhase = phase;
		UnityEngine.Debug.Log(Time.frameCount + ": " + base.name + " enters phase " + phase);
		// An index past mPhases, as with no phases, leaves no current phase.
		this.Begin((phase < this.mPhases.Length) ? this.mPhases[phase] : null);
	}

	private void Begin(BossPhase phase)
	{
		this.mCurrent = phase;
		this.mTimer = 0f;
		if (phase == null)
		{
			return;
		}
		if (phase.mOnEnter != null)
		{
			// Stops early once an action has switched phases.
			for (int i = 0; i < phase.mOnEnter.Length && phase == this.mCurrent; i++)
			{
				this.Do(phase.mOnEnter[i]);
			}
		}
		this.Fire(phase, -1f, 0f);
	}

	// Runs the phase's actions timed after 'from' and up to 'to'.
	private void Fire(BossPhase phase, float from, float to)
	{
		if (phase.mActions == null)
		{
			return;
		}
		for (int i = 0; i < phase.mActions.Length && phase == this.mCurrent; i++)
		{
			// The half-open window (from, to] fires each action once per pass.
			if (phase.mActions[i].mTime > from && phase.mActions[i].mTime <= to)
			{
				this.Do(phase.mActions[i]);
			}
		}
	}

	private void Do(BossAction action)
	{
		if (action.mResource < 0 || action.mResource >= this.mResources.Length || this.mResources[action.mResource] == null)
		{
			UnityEngine.Debug.Log(base.name + ": No boss resource at index " + action.mResource);
			return;
		}
		BossResource resource = this.mResources[action.mResource];
		switch (action.mCommand)
		{
		case BossCommand.Activate:
			resource.Activate();
			break;
		case BossCommand.Deactivate:
			resource.Deactivate();
			break;
		case BossCommand.ActivateI:
			resource.ActivateI(action.mInt);
			break;
		case BossCommand.ActivateF:
			resource.ActivateF(action.mFloat);
			break;
		}
	}

	private void Defeat()
	{
		UnityEngine.Debug.Log(Time.frameCount + ": " + base.name + " is defeated.");
		// Cleared first so later Damage is ignored; mCurrent goes null before the resources are
		// deactivated, and the defeat phase runs last so its actions can reactivate them.
		this.mFighting = false;
		this.IsDefeated = true;
		this.UpdateBars();
		Boss.BossInProgress = false;
		this.mCurrent = null;
		for (int i = 0; i < this.mResources.Length; i++)
		{
			if (this.mResources[i] != null)
			{
				this.mResources[i].Deactivate();
			}
		}
		if (this.mRewardID >= 0)
		{
			BossRewards.BossDefeated(this.mRewardID);
		}
		this.Begin(this.mDefeat);
	}

	private void UpdateBars()
	{
		GUIAccess.BossMainHP = this.HPRatio;
	}

	private void OnDestroy()
	{
		// Only a boss that was fighting clears the shared flag.
		if (this.mFighting)
		{
			Boss.BossInProgress = false;
		}
	}
}
