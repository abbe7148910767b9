/*
 * Groups the loot prefabs into one array per rarity, held in static fields. Awake must run before
 * SortLoot, which works through the instance Awake stored.
 */
using UnityEngine;

public class LootTable : MonoBehaviour
{

	public static Loot[][] SortedLoot;
	public static int[] Rarity;

	public Loot[] mLootPrefabs;
	public int[] mRarity;

	static LootTable mLocal;

	void Awake()
	{
		mLocal = this;
		LootTable.Rarity = mRarity;
	}

	public static void SortLoot()
	{
		mLocal.SortLootTable();
	}
	private void SortLootTable()
	{
		
		// Every prefab's rarity must be 0 to 4, or indexing this array throws.
		int[] rareCount = new int[5];
		for ( int i = 0; i < rareCount.Length; i++ ) {
			rareCount[i] = 0;
		}
		for (int i = 0; i < mLootPrefabs.Length; i++)
		{
			rareCount[mLootPrefabs[i].mRarity]++;
		}

		SortedLoot = new Loot[rareCount.Length][];
		for ( int i = 0; i < SortedLoot.Length; i++ ) {
			SortedLoot[i] = new Loot[ rareCount[i] ];
		}
		for (int i = 0; i < rareCount.Length; i++)
		{
			// The counts restart so they act as fill positions: two prefabs of rarity 1 go to
			// slots 0 and 1 of SortedLoot[1].
			rareCount[i] = 0;
		}
		for (int i = 0; i < mLootPrefabs.Length; i++)
		{
			SortedLoot[mLootPrefabs[i].mRarity][ rareCount[mLootPrefabs[i].mRarity] ] = mLootPrefabs[i];
			rareCount[mLootPrefabs[i].mRarity]++;
		}
	}
}
