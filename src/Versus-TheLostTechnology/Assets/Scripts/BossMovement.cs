/*
 * Moves this object at constant speed around a closed loop of waypoints from a chosen list,
 * wrapping from the last point back to the first. Update only moves while mMove is set. ActivateI
 * picks the list and resets the distance tracking, and Deactivate stops the object where it is.
 */
using System;
using UnityEngine;

[Serializable]
public class WaypointList
{
	public Transform[] mPoints;
}

public class BossMovement : BossResource
{
	public WaypointList[] mLists;

	public float mSpeed = 5f;

	private int mCurrentList;

	private int mCurPathTarget;

	private float mPrevDist;

	private Transform mTrans;

	private bool mMove;

	private void Awake()
	{
		this.mTrans = base.transform;
	}

	private void Update()
	{
		if (!this.mMove)
		{
			return;
		}
		this.mTrans.position = Vector3.MoveTowards(this.mTrans.position, this.mLists[this.mCurrentList].mPoints[this.mCurPathTarget].position, this.mSpeed * Time.deltaTime);
		float distance = (this.mTrans.position - this.mLists[this.mCurrentList].mPoints[this.mCurPathTarget].position).magnitude;
		// Arrival is detected when the distance stops shrinking. The frame after MoveTowards lands
		// on the point, the distance 0 is not below the previous 0, so the object snaps to the
		// point and aims at the next one.
		if (distance >= this.mPrevDist)
		{
			this.mTrans.position = this.mLists[this.mCurrentList].mPoints[this.mCurPathTarget].position;
			this.mCurPathTarget++;
			this.mCurPathTarget %= this.mLists[this.mCurrentList].mPoints.Length;
			this.mPrevDist = (this.mTrans.position - this.mLists[this.mCurrentList].mPoints[this.mCurPathTarget].position).magnitude;
		}
		else
		{
			this.mPrevDist = distance;
		}
	}

	public override void Activate()
	{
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
			// Keeps the old target index but wraps it into the new list's range, e.g. index 4 on a
			// three-point list becomes 1.
			this.mCurPathTarget %= this.mLists[number].mPoints.Length;
			// MaxValue makes the first frame's distance always count as shrinking.
			this.mPrevDist = float.MaxValue;
			this.mMove = true;
		}
	}

	public override void Deactivate()
	{
		this.mMove = false;
	}
}
