/*
 * Keeps a fixed set of pre-created enemies and reuses them. Awake builds the set, and Spawn
 * revives free entries at a given position. A timer in Update spawns mEnemiesPerSpawn enemies at
 * mSpawnPos every mSpawnFrequency seconds, but only after SetAutomatic(true).
 */
using UnityEngine;

public class EnemyPool : MonoBehaviour
{
    #region READ/WRITE
    public EnemyFollower mEnemyPrefab;
    public Transform mSpawnPos;
    public int mMaxNumOfEnemies = 5;
    public float mSpawnFrequency = 3;
    public float mFirstSpawnDelay = 1;
    public int mEnemiesPerSpawn = 1;
    #endregion

    #region READ ONLY
    private EnemyFollower[] mEnemies;
    private float mTimer;
    private bool mActive;

    public EnemyFollower mJustSpawned;
    #endregion

    void Awake()
    {
        // Pool size is fixed when Awake runs, so changing mMaxNumOfEnemies later has no effect.
        mEnemies = new EnemyFollower[mMaxNumOfEnemies];
        for (int i = 0; i < mEnemies.Length; ++i)
        {
            mEnemies[i] = Instantiate(mEnemyPrefab) as EnemyFollower;
            mEnemies[i].Deactivate();
            mEnemies[i].transform.parent = transform;
        }
    }

    public void Spawn(Vector3 position, int spawnAmount)
    {
        for (int i = 0; i < spawnAmount; ++i)
        {
            for (int j = 0; j < mEnemies.Length; ++j)
            {
                // An enemy with no HP left counts as free. If none is free, that spawn is skipped
                // without notice.
                if (mEnemies[j].mCurHP <= 0)
                {
                    mEnemies[j].mCurHP = mEnemies[j].mHP;
                    mEnemies[j].Activate(position);                    
                    mJustSpawned = mEnemies[j];
                    break;
                }
            }
        }
    }

    void Update()
    {
        if (!mActive)
        {
            return;
        }
        mTimer += Time.deltaTime;
        if (mTimer >= mSpawnFrequency)
        {
            Spawn(mSpawnPos.position, mEnemiesPerSpawn);
            // Subtracting instead of zeroing carries leftover time into the next interval.
            mTimer -= mSpawnFrequency;
        }
    }

    public void SetAutomatic(bool automatic)
    {
        if (automatic != mActive)
        {
            // Primes the timer so the first spawn comes after mFirstSpawnDelay. With frequency 3
            // and delay 1, the timer starts at 2 and reaches 3 after one second.
            mTimer = mSpawnFrequency - mFirstSpawnDelay;
        }
        mActive = automatic;
    }
}
