/*
 * Pre-creates a fixed pool of RandomZBit instances. While the game is on, it activates a free one
 * at the player's position after random intervals.
 */
using UnityEngine;

public class RandomZBitHandler : MonoBehaviour
{
    public float mMinSpawnTime;
    public float mMaxSpawnTime;
    public int mPoolSizePerPrefab = 1;
    public RandomZBit[] mPrefabs;

    private float mSpawnTimer;
    private RandomZBit[] mPool;


    void Awake()
    {
        // With 3 prefabs and 2 per prefab, the pool has 6 slots filled A,B,C,A,B,C by i % 3.
        mPool = new RandomZBit[mPrefabs.Length*mPoolSizePerPrefab];
        for (int i = 0; i < mPool.Length; i++)
        {
            mPool[i] = Instantiate(mPrefabs[i%mPrefabs.Length]) as RandomZBit;
            mPool[i].Deactivate();
        }
    }

    void Update()
    {
        // An empty pool would make the random index below invalid, so spawning stops here.
        if (!StateManager.GameOn || mPool.Length == 0)
        {
            return;
        }
        mSpawnTimer -= Time.deltaTime;
        if (mSpawnTimer <= 0)
        {
            // Each delay is drawn between the min and max. The timer starts at 0, so the first
            // spawn happens on the first frame the game is on.
            mSpawnTimer = Random.Range(mMinSpawnTime, mMaxSpawnTime);
            Create();
        }
    }

    void Create()
    {
        int index = -1;
        int indexCheck = 0;
        // Tries up to 11 random slots. If each try lands on an active piece, this spawn is skipped
        // instead of waiting for a free one.
        while (index < 0)
        {
            index = Random.Range(0, mPool.Length);
            if (!mPool[index].mActive)
            {
                break;
            }
            index = -1;
            indexCheck++;
            if (indexCheck > 10)
            {
                index = -1;
                break;
            }
        }

        if (index == -1)
        {
            return;
        }
        mPool[index].Activate(Player.Position);
    }
}
