/*
 * Keeps a scene-wide registry of enemies and boss weakpoints and answers targeting and win/loss
 * queries against it. Enemy and BossWeakpoint objects add themselves through Register into static
 * lists. The first query after PrepareForNew freezes those lists into arrays, and later queries
 * reuse those arrays, so anything registered after that query is not seen until PrepareForNew runs
 * again. The Enemies field on the scene instance mirrors the frozen enemy array.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyTracker : MonoBehaviour {
	public Enemy[] Enemies;
	static Enemy[] mEnemies;
	static BossWeakpoint[] mWeakpoints;
	static List<Enemy> mEnemyList = new List<Enemy>();
	static List<BossWeakpoint> mWeakpointList = new List<BossWeakpoint>();
	static EnemyTracker Local;
	void Awake() {
		Local = this;
	}
	public static void Register(Enemy enemy) {
		mEnemyList.Add(enemy);
	}
	public static void Register(BossWeakpoint weakPoint) {
		mWeakpointList.Add(weakPoint);
	}
	/// <summary>
	/// Nulling the arrays forces the next query to rebuild them from the lists, and clearing the
	/// lists drops the previous registrations.
	/// </summary>
	public static void PrepareForNew() {
		mEnemies = null;
		mEnemyList.Clear();
		mWeakpoints = null;
		mWeakpointList.Clear();
	}
	public static Transform GetEnemy(Vector3 point, float range, bool includeTurrets) {
		return GetEnemy(point, range, includeTurrets, new Enemy[]{});
	}
	public static Transform GetEnemy(Vector3 point, float range, bool includeTurrets, Enemy ignore) {
		return GetEnemy(point, range, includeTurrets, new Enemy[1]{ignore});
	}
	/// <summary>
	/// Returns the transform of the nearest active, living enemy (turrets only if includeTurrets)
	/// or active weakpoint strictly inside range, or null if there is none; ignored enemies are
	/// matched by reference.
	/// </summary>
	public static Transform GetEnemy(Vector3 point, float range, bool includeTurrets, Enemy[] ignore) {
		// Null. Maybe it hasn't Register?
		if (mEnemies == null)  {
			// Try again!
			mEnemies = mEnemyList.ToArray();
			if (Local != null) {
				Local.Enemies = mEnemies;
			}
			mWeakpoints = mWeakpointList.ToArray();
		}
		
		// Traverse and find shortest
		int closest = -1;
		// Squared distances avoid square roots, and rangeSQR shrinks to each new best: with range
		// 5 it starts at 25, and an enemy 3 away lowers it to 9.
		float rangeSQR = range * range;
		float rangeCur = 0;
		bool toIgnore = false;
		for(int i = 0; i < mEnemies.Length; ++i) {
			// Inactive?
			if (!mEnemies[i].gameObject.active) 
				continue;
			
			// Dead?
			if (mEnemies[i].mCurHP <= 0)
				continue;
			
			// Turret?
			if (mEnemies[i].IsTurret && !includeTurrets)
				continue;
			
			// Skip those to ignore
			toIgnore = false;
			for(int j = 0; j < ignore.Length; ++j) {
				if (mEnemies[i] == ignore[j]) {
					toIgnore = true;
					break;
				}
			}
			if (toIgnore)
				continue;
			
			// Compare distance
			rangeCur = Vector3.SqrMagnitude(mEnemies[i].mTrans.position - point);
			if (rangeCur < rangeSQR) {
				rangeSQR = rangeCur;
				closest = i;
			}
		}

		// Traverse weakpoints too
		bool targetIsWeakpoint = false;
		// Weakpoints are not filtered by HP or turret flag, and one wins only if strictly closer
		// than the best so far; closest then indexes mWeakpoints, which targetIsWeakpoint records.
		for(int i = 0; i < mWeakpoints.Length; ++i) {
			// Inactive?
			if (!mWeakpoints[i].gameObject.active) 
				continue;
			
			// Compare distance
			rangeCur = Vector3.SqrMagnitude(mWeakpoints[i].transform.position - point);
			if (rangeCur < rangeSQR) {
				rangeSQR = rangeCur;
				closest = i;
				targetIsWeakpoint = true;
			}
		}

		if (closest != -1) {
			if (targetIsWeakpoint) {
				return mWeakpoints[closest].transform;
			}
			else {
				return mEnemies[closest].transform;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Collects enemies and weakpoints whose x offset from point has the same sign as xDirAndMag
	/// and no larger magnitude, ignoring y and z. With point.x 10 and xDirAndMag -4, an enemy at x
	/// 7 (offset -3) is included and one at x 15 is not.
	/// </summary>
	public static Transform[] GetEnemiesInDirection(Vector3 point, float xDirAndMag, bool includeTurrets) {
		// Null. Maybe it hasn't Register?
		if (mEnemies == null)  {
			// Try again!
			mEnemies = mEnemyList.ToArray();
			if (Local != null) {
				Local.Enemies = mEnemies;
			}
			mWeakpoints = mWeakpointList.ToArray();
		}		
		
		// Traverse all enemies!
		Transform[] list = new Transform[0];
		for(int i = 0; i < mEnemies.Length; ++i) {
			// Inactive?
			if (!mEnemies[i].gameObject.active) 
				continue;
			
			// Dead?
			if (mEnemies[i].mCurHP <= 0)
				continue;
			
			// Turret?
			if (mEnemies[i].IsTurret && !includeTurrets)
				continue;
			
			// Is it in the Vector zone?
			float newx = mEnemies[i].transform.position.x - point.x;
			bool inDirection = Mathf.Sign(newx) == Mathf.Sign(xDirAndMag);
			bool near = Mathf.Abs(newx) <= Mathf.Abs(xDirAndMag);
			if (inDirection && near) {
				list = AddTransToArray(mEnemies[i].transform, list);
			}
		}
		
		// Traverse all weakpoints
		for(int i = 0; i < mWeakpoints.Length; ++i) {
			// Inactive?
			if (!mWeakpoints[i].gameObject.active) 
				continue;
			
			// Is it in the Vector zone?
			float newx = mWeakpoints[i].transform.position.x - point.x;
			bool inDirection = Mathf.Sign(newx) == Mathf.Sign(xDirAndMag);
			bool near = Mathf.Abs(newx) <= Mathf.Abs(xDirAndMag);
			if (inDirection && near) {
				list = AddTransToArray(mWeakpoints[i].transform, list);
			}
		}		
		
		return list;
	}
	
	/// <summary>
	/// Each call copies into a new array one element longer and returns it, so callers must keep
	/// the returned array.
	/// </summary>
	static Transform[] AddTransToArray(Transform trans, Transform[] array) {
		Transform[] newObj = new Transform[array.Length + 1];
		for(int i = 0; i < array.Length; ++i) {
			newObj[i] = array[i];	
		}
		newObj[newObj.Length - 1] = trans;
		array = newObj;
		return array;
	}
	
	/// <summary>
	/// True when no enemy, other than EnemyFollowers and objects whose name contains "core" in any
	/// case, still has HP above zero; true for an empty registry. It rebuilds only the enemy array,
	/// not the weakpoints.
	/// </summary>
	public static bool KilledAll() {
		Debug.Log("Killed all?");
		if (mEnemies == null)  {
			// Try again!
			mEnemies = mEnemyList.ToArray();
			if (Local != null) {
				Local.Enemies = mEnemies;
			}
		}		
		
		for(int i = 0; i < mEnemies.Length; ++i) {
			if (mEnemies[i] is EnemyFollower)
				continue;
			if (mEnemies[i].name.ToLower().Contains("core"))
				continue;
			if (mEnemies[i].mCurHP > 0) {
				Debug.Log("Did not kill all.");
				return false;
			}
		}
		
		Debug.Log("Killed all.");
		return true;
	}
	
	/// <summary>
	/// Uses the same exclusions as KilledAll, but returns false as soon as any counted enemy has HP
	/// at or below zero.
	/// </summary>
	public static bool KilledNone() {
		Debug.Log("Killed none?");
		if (mEnemies == null)  {
			// Try again!
			mEnemies = mEnemyList.ToArray();
			if (Local != null) {
				Local.Enemies = mEnemies;
			}
		}		
		
		for(int i = 0; i < mEnemies.Length; ++i) {
			if (mEnemies[i] is EnemyFollower)
				continue;
			if (mEnemies[i].name.ToLower().Contains("core"))
				continue;
			if (mEnemies[i].mCurHP <= 0) {
				Debug.Log("Killed some.");
				return false;
			}
		}
		
		Debug.Log("Killed none.");
		return true;
	}
}
