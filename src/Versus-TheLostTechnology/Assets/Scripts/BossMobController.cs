/*
 * Sends an Enemy along one of several waypoint lists, picked at random or by index; Deactivate
 * hands it an empty path.
 */
using System;
using UnityEngine;

public class BossMobController : BossResource
{
	public Enemy mEnemy;

	public WaypointList[] mLists;

	private int mCurrentList;

	public override void Activate()
	{
		// The integer overload of Random.Range excludes the upper bound. With an empty mLists it
		// returns 0, and ActivateI then logs the error.
		this.ActivateI(UnityEngine.Random.Range(0, this.mLists.Length));
	}

	public override void ActivateI(int number)
	{
		if (number < 0 || number >= this.mLists.Length)
		{
			UnityEngine.Debug.LogError(Time.frameCount + ": WARNING! TRYING TO ACTIVATE A WAYPOINT-LIST THAT DOES NOT EXIST!");
		}
		else
		{
			this.mCurrentList = number;
			this.mEnemy.SetPath(this.mLists[this.mCurrentList].mPoints);
		}
	}

	public override void Deactivate()
	{
		this.mEnemy.SetPath(new Transform[0]);
	}
}
