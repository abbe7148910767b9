/*
 * Picks indices from weights summing to 100; each pick halves the chosen weight and spreads that
 * half evenly over the others, so repeats grow rarer. CreateTable must run first.
 */
using UnityEngine;

#region "CollectionTable"

public class CollectionTable : MonoBehaviour
{
	static private float[] mTable = null;
	
	public static void CreateTable()
	{
		mTable = new float[PieceCollection.CollectionLength];
		
		float chance = 100.0f/mTable.Length;
		
		for(int i=0; i<mTable.Length; i++)
		{
			mTable[i] = chance;
		}
	}
	
	public static int GetIndex(int seed)
	{
		seed %= 100;
		float acc = 0.0f;
		for(int i=0; i<mTable.Length; i++)
		{
			acc += mTable[i];
			// With four weights of 25 and seed 30, index 1 is picked, since 25 < 30 and 50 >= 30.
			if(acc >= seed) 
			{
				ChangeProbability(i);
				return i;
			}
		}
		
		Debug.Log("WARNING! WARNING! PROBABILITY LEAK DETECTED!");
		
		//Something went wrong, this should not happen, return 0.
		return 0;
	}
	
	static private void ChangeProbability(int focus)
	{
		float portion = mTable[focus]/2.0f;
		
		mTable[focus] -= portion;
		
		portion /= (mTable.Length - 1);
		for(int i=0; i<mTable.Length; i++)
		{
			if(i == focus) continue;
			
			mTable[i] += portion;
		}
	}
}

#endregion
