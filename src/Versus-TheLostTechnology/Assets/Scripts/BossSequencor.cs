/*
 * Enables one group of objects, with their children, per Activate. Groups come in order and wrap
 * after the last, or at random when mPickRandom is set. ActivateI enables a specific group without
 * moving the cursor, and Deactivate disables every group.
 */
using System;
using UnityEngine;

[Serializable]
public class SequenceGroup
{
	public GameObject[] mGameObjects;
}

public class BossSequencor : BossResource
{
	public SequenceGroup[] mGroups;

	public bool mPickRandom;

	private int mNext;

	public override void Activate()
	{
		if (this.mGroups.Length == 0)
		{
			return;
		}
		if (this.mPickRandom)
		{
			this.mNext = UnityEngine.Random.Range(0, this.mGroups.Length);
		}
		for (int i = 0; i < this.mGroups[this.mNext].mGameObjects.Length; i++)
		{
			this.mGroups[this.mNext].mGameObjects[i].SetActiveRecursively(true);
		}
		// In sequence mode with three groups the cursor runs 0, 1, 2, 0; a random pick overwrites
		// it anyway.
		this.mNext++;
		this.mNext %= this.mGroups.Length;
	}

	public override void ActivateI(int number)
	{
		if (number < 0 || number >= this.mGroups.Length)
		{
			UnityEngine.Debug.Log(base.name + ": Attempted to activate with an index which was out of range.");
			return;
		}
		for (int i = 0; i < this.mGroups[number].mGameObjects.Length; i++)
		{
			this.mGroups[number].mGameObjects[i].SetActiveRecursively(true);
		}
	}

	public override void Deactivate()
	{
		for (int i = 0; i < this.mGroups.Length; i++)
		{
			for (int j = 0; j < this.mGroups[i].mGameObjects.Length; j++)
			{
				this.mGroups[i].mGameObjects[j].SetActiveRecursively(false);
			}
		}
	}
}
