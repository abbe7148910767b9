/*
 * Keeps a fixed pool of followers per prefab and periodically activates dead ones at a point
 * offset along x from the player, choosing types by weight. Start builds the pool and the ratio
 * total, and Update counts down and clears the pool on request. Spawn finds a location and an
 * amount, and CreateType reuses the first dead member of a type. A follower counts as alive while
 * mCurHP is above zero.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour 
{

	public EnemyFollower[] mEnemyPrefabs;
	protected EnemyFollower[,] mSwarm;
	public float[] mEnemyRatios;
	protected float mTotalRatio = 0;
	protected float mSpawnTimer;
	public float mXOffset = -25;
	public float mYOffset = 5;
	public float mSpawnSpeed = 15;

	public int mMinSpawnAmount = 1;
	public int mMaxSpawnAmount = 1;
	public int mMaxNumber = -1;
	public float mMaxActiveRange = -1;

	protected bool mDoSphereCheck = true;
	//any enemy
	private int mEnemyMask = ~(1<<21);


	protected virtual void Start()
	{
		mSpawnTimer = mSpawnSpeed;
		if(mMaxNumber < 0)
		{
			mMaxNumber = mMaxSpawnAmount;
		}
		// One row per prefab, mMaxNumber deep; mMaxNumber falls back to mMaxSpawnAmount when left
		// negative.
		mSwarm = new EnemyFollower[mEnemyPrefabs.Length, mMaxNumber];
		for(int i = 0; i < mEnemyPrefabs.Length; i++)
		{
			for(int j = 0; j < mMaxNumber; j++)
			{
				mSwarm[i,j] = Instantiate(mEnemyPrefabs[i]) as EnemyFollower;
				mSwarm[i,j].Deactivate();

				mSwarm[i,j].transform.parent = transform;

				// Without an explicit range, followers stay active within 1.25 times the spawn
				// offset, e.g. 31.25 for an offset of -25.
				mSwarm[i, j].mMaxXRange = (mMaxActiveRange < 0 ? Mathf.Abs(mXOffset * 1.25f) : mMaxActiveRange);
			}
		}

		transform.parent = GenerationTable.Root;

		mTotalRatio = 0;
		for(int i = 0; i < mEnemyPrefabs.Length && i < mEnemyRatios.Length; i++)
		{
			mTotalRatio += mEnemyRatios[i];
		}
	}

	protected virtual void Update()
	{
		if(LevelRestorer.ClearProjectiles)
		{
			for(int i = 0; i < mEnemyPrefabs.Length; i++)
			{
				for(int j = 0; j < mMaxNumber; j++)
				{
					mSwarm[i, j].Deactivate();

				}
			}
		}
		mSpawnTimer -= Time.deltaTime;
		if(mSpawnTimer <= 0)
		{
			Spawn();
		}
	}
	
	
	protected virtual void Spawn()
	{
		float spawnX = Player.Position.x + mXOffset;
		// Past the level end nothing spawns and the timer is not reset, so this is retried every
		// frame.
		if(spawnX > GlobalAccess.WinX)
		{
			return;
		}
		if(!mDoSphereCheck)
		{
			spawnX = InterestSystem.GetPieceEnd(spawnX);
		}

		Vector3 spawn = new Vector3(spawnX, ZBitHandler.mHCurve.Evaluate( spawnX ) + mYOffset, 0);

		// A blocked spot retries after one second instead of a full interval.
		if(mDoSphereCheck && Physics.CheckSphere(spawn, 2, mEnemyMask))
		{
			mSpawnTimer = 1;
			return;
		}

		int aliveCount = 0;
		for(int i = 0; i < mEnemyPrefabs.Length; i++)
		{
			for(int j = 0; j < mMaxNumber; j++)
			{
				if(mSwarm[i,j].mCurHP > 0)
					aliveCount++;
			}
		}

		// Integer Random.Range excludes its upper bound, hence the +1; the amount never exceeds
		// the free pool slots.
		int toSpawnAmount = Mathf.Min(mMaxNumber - aliveCount, Random.Range(mMinSpawnAmount, mMaxSpawnAmount + 1));

		int toSpawnEnemy = 0;
		for(int curToSpawn = 0; curToSpawn < toSpawnAmount; curToSpawn++)
		{
			float spawnNum = Random.Range(0, mTotalRatio);
				
			toSpawnEnemy = -1;
			float ratioWalk = 0;
				
			// Cumulative-weight walk over mEnemyRatios; a roll of 0 leaves index -1, which is
			// clamped below.
			while(ratioWalk < spawnNum)
			{
				toSpawnEnemy++;
				ratioWalk += mEnemyRatios[toSpawnEnemy];
			}
				
			if(toSpawnEnemy < 0)
			{
				toSpawnEnemy = 0;
			}
				
			// Spawned followers are raised by the alive count and jittered up to one unit
			// sideways.
			CreateType( toSpawnEnemy, spawn + Vector3.up * aliveCount + Vector3.right * Random.Range(-1f, 1f));
		}
		mSpawnTimer = mSpawnSpeed;
	}

	/// <summary>
	/// Returns false when every member of that type is alive, in which case that spawn is skipped.
	/// </summary>
	protected virtual bool CreateType(int eType, Vector3 pos)
	{
		for(int j = 0; j < mMaxNumber; j++)
		{
			if(mSwarm[eType, j].mCurHP > 0)
				continue;

			mSwarm[eType, j].mCurHP = mSwarm[eType, j].mHP;
			mSwarm[eType, j].Activate(pos);
			return true;
		}
		return false;
	}
}
