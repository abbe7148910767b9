/*
 * Builds the level's piece pool. Prepare puts in the noise pieces, then a seeded random draw of
 * medium and then hard names from the active packs. Each name is wrapped in a PieceHolder that
 * loads its prefab on first Get. Prepare also narrows the environments to the available ones.
 * Static accessors read the instance set in Awake, and CollectionLength and GetPiece need Prepare
 * to have run.
 */
using UnityEngine;
using System.Collections.Generic;
public class PieceCollection : MonoBehaviour
{
	public Piece mStart;
	public Piece mEnd;
	public Piece mCheckPoint;
	public PiecePack[] mPacks;
	public PiecePack mNoisePack;
	public bool mUseNoise = true;
	public bool[] mActivePacks;
	public LevelEnvironment[] mEnvironments;
	private static PieceHolder[] mCollection;
	public int mMinPieces = 25;
	public int mMaxPercentOfPieces = 40;
	private static PieceCollection Local{get;set;}
	
	public static int CollectionLength{get{return mCollection.Length;}}
	public static Piece Start{get{return Local.mStart;}}
	public static Piece End{get{return Local.mEnd;}}
	public static Piece CheckPoint{get{return Local.mCheckPoint;}}
	public static LevelEnvironment[] Environments{get;private set;}
	
	void Awake()
	{
		Local = this;
	}
	
	public void Prepare()
	{
		// Hard pieces join the pool only on Hard difficulty.
		int totalDifficulty = (GlobalAccess.LevelDifficulty == LevelDifficulties.Hard)?1:0;
		int totalPieceCount = 0;
		for(int i = 0; i < mPacks.Length; i++)
		{
			if(i >= mActivePacks.Length || !mActivePacks[i])
				continue;
			totalPieceCount += mPacks[i].mMediumPieceNames.Length;
			if(totalDifficulty > 0)
				totalPieceCount += mPacks[i].mHardPieceNames.Length;
		}
		int noiseSum = (mUseNoise)?(mNoisePack.mMediumPieceNames.Length + mNoisePack.mHardPieceNames.Length)	:0;
		// A small pool is used whole, and a larger one is cut to mMaxPercentOfPieces percent
		// unless that would fall to mMinPieces or below. With a minimum of 25 and 40%, 100 pieces
		// give 40 slots, while 50 pieces give all 50 because 20 is too few; noise is added either
		// way.
		if(totalPieceCount <= mMinPieces || totalPieceCount * mMaxPercentOfPieces / 100 <= mMinPieces)
			mCollection = new PieceHolder[totalPieceCount+noiseSum];
		else
			mCollection = new PieceHolder[totalPieceCount*mMaxPercentOfPieces/100+noiseSum];
			
		List<PieceHolder> mediumPieces = new List<PieceHolder>();
		List<PieceHolder> hardPieces = new List<PieceHolder>();
		
		for(int i = 0; i < mPacks.Length;i++)
		{
			if(i >= mActivePacks.Length || !mActivePacks[i])
				continue;
			for(int k = 0; k < mPacks[i].mMediumPieceNames.Length; k++)
				mediumPieces.Add(new PieceHolder(mPacks[i].mMediumPieceNames[k]));
			if(totalDifficulty >= 1)
				for(int k = 0; k < mPacks[i].mHardPieceNames.Length;k++)
					hardPieces.Add(new PieceHolder(mPacks[i].mHardPieceNames[k]));
		}
		
		int arrIndex = 0;
		if(mUseNoise)
		{
			for(int u = 0; u < mNoisePack.mMediumPieceNames.Length; u++)
			{
				mCollection[arrIndex] = new PieceHolder(mNoisePack.mMediumPieceNames[u]);
				arrIndex++;
			}
			for(int u = 0; u < mNoisePack.mHardPieceNames.Length; u++)
			{
				mCollection[arrIndex] = new PieceHolder(mNoisePack.mHardPieceNames[u]);
				arrIndex++;
			}
		}
		
		// The first half of the non-noise slots, rounded up, is medium, so 7 slots give 4 medium
		// and 3 hard. When one pool is empty the other fills the slot, and since the slots never
		// exceed the pooled total, every draw finds a piece.
		int mediumLimit = Mathf.CeilToInt((mCollection.Length - noiseSum) / 2f);
		
		for(int i = 0; i < mCollection.Length - noiseSum; i++)
		{
			if(i < mediumLimit || hardPieces.Count == 0)
			{
				int index = 0;
			
				if(mediumPieces.Count == 0 && hardPieces.Count != 0)
				{
					index = GenerationTable.GetSeedInt() % hardPieces.Count;
					mCollection[arrIndex] = hardPieces[index];
					// Removing each drawn holder stops one pack entry from filling two slots.
					hardPieces.RemoveAt(index);
					arrIndex++;
						
					continue;
				}
				index = GenerationTable.GetSeedInt() % mediumPieces.Count;
				mCollection[arrIndex] = mediumPieces[index];
				mediumPieces.RemoveAt(index);
				arrIndex++;
			} else
			{
				int index = GenerationTable.GetSeedInt() % hardPieces.Count;
				mCollection[arrIndex] = hardPieces[index];
				hardPieces.RemoveAt(index);
				arrIndex++;
			}
		}
		
		int actualEnvCount = 0;
		// Two passes: the first counts available environments to size the array, the second copies
		// them in order.
		for(int i = 0; i < mEnvironments.Length; i++)
		{
			actualEnvCount += (mEnvironments[i].IsAvailble())?1:0;
		}
		Environments = new LevelEnvironment[actualEnvCount];
		arrIndex = 0;
		for(int i = 0; i < mEnvironments.Length; i++)
		{
			if(!mEnvironments[i].IsAvailble())
				continue;
			Environments[arrIndex] = mEnvironments[i];
			arrIndex++;
		}
	}
	
	public static Piece GetPiece(int seed)
	{
		// The modulo maps any seed onto the pool, so seeds that differ by the pool length return
		// the same piece.
		return mCollection[seed%mCollection.Length].Get();
	}
	
}
public class PieceHolder
{
	private string mPieceName;
	private Piece mPiece;
	
	public PieceHolder(string pieceName)
	{
		mPieceName = pieceName;
		mPiece = null;
	}
	
	public Piece Get()
	{
		// The prefab is loaded from Resources only on the first request and cached after that.
		if(mPiece == null)
			mPiece = (Resources.Load(mPieceName) as GameObject).GetComponent<Piece>();
		return mPiece;
	}
}
