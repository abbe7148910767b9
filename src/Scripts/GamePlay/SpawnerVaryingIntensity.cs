/*
 * Replaces the fixed spawn interval with a seeded intensity curve over level x. Start picks the
 * settings for the stage, places peaks on the curve, and overrides pool size, spawn amounts and
 * ratios around the base setup. Update reads the curve at the player's x to set the interval. With
 * no settings for the stage, the base spawner behaviour is kept.
 */
using UnityEngine;
using System;

[Serializable]
public class SpawnIntensity
{
	public int mStartLevel;
	public int mMinPeaks;
	public float mPeakIntensity = 4;
	public int mMaxPeaks = 2;
	public float mStretchLength = 0.2f;
	public int mMinToSpawn = 2;
	public int mMaxToSpawn = 4;
	public int mMaxNumberOfEnemies = 2;

	public float[] mEnemyRatios;
}

public class SpawnerVaryingIntensity : EnemySpawner
{

	public AnimationCurve mIntensity;
	public SpawnIntensity[] mIntensities;
	public AnimationCurve mSpawnCurve;
	public float mInvertedReadValue = 40;


	public float mHardcoreTimeMultiplier = 2;

	protected override void Start()
	{
		int chose = -1;
		for(int i = mIntensities.Length - 1; i >= 0; i--)
		{
			if(mIntensities[i].mStartLevel <= Progression.StageLevel)
			{
				chose = i;
				break;
			}
		}

		if(chose == -1)
		{
			mSpawnCurve = null;
			base.Start();
			return;
		}



		mSpawnCurve = new AnimationCurve();
		
		// Half-width of each peak, as a fraction of level length.
		float stretch = mIntensities[chose].mStretchLength * GlobalAccess.WinX;
		float peakX;
		// The peak count is seeded between mMinPeaks and mMaxPeaks inclusive, and Hard guarantees
		// at least one.
		int peakCount = GenerationTable.GetSeedInt() % (mIntensities[chose].mMaxPeaks - mIntensities[chose].mMinPeaks + 1);
		peakCount += mIntensities[chose].mMinPeaks;

		if(GlobalAccess.LevelDifficulty == LevelDifficulties.Hard)
		{
			peakCount = Mathf.Max(1, peakCount);
		}

		for(int i = 0; i < peakCount;  i++)
		{
			// The peak position wraps into [0, level length).
			peakX = (GenerationTable.GetSeedInt() * 37) % Mathf.CeilToInt(GlobalAccess.WinX);

			// Edge keys keep any height already there from an overlapping peak, capped at
			// mIntensity evaluated at 5; otherwise they pin the curve to 0.
			if(mSpawnCurve.Evaluate(peakX - stretch) > 0)
			{
				mSpawnCurve.AddKey(peakX - stretch, Mathf.Min(mSpawnCurve.Evaluate(peakX - stretch), mIntensity.Evaluate( 5 )));
			}
			else
			{
				mSpawnCurve.AddKey(peakX - stretch, 0);
			}
			
			if(mSpawnCurve.Evaluate(peakX + stretch) > 0)
			{
				mSpawnCurve.AddKey(peakX + stretch, Mathf.Min(mSpawnCurve.Evaluate(peakX + stretch), mIntensity.Evaluate( 5 )));
			}
			else
			{
				mSpawnCurve.AddKey(peakX + stretch, 0);
			}
			// Overlapping peaks add up, but never past the same cap.
			mSpawnCurve.AddKey(peakX, Mathf.Min(mSpawnCurve.Evaluate( peakX ) + mIntensity.Evaluate( mIntensities[chose].mPeakIntensity ), mIntensity.Evaluate( 5 )));
		}

		Keyframe key;
		// Flat tangents keep the curve from overshooting between keys.
		for(int i = 0; i < mSpawnCurve.keys.Length; i++)
		{
			key = mSpawnCurve.keys[i];
			key.inTangent = 0;
			key.outTangent = 0;
			mSpawnCurve.MoveKey(i, key);
		}

		// Must be set before base.Start, which sizes the pool from it.
		mMaxNumber = mIntensities[chose].mMaxNumberOfEnemies;

		base.Start();

		// Set after base.Start so they override the inspector values; Hard adds two to the
		// maximum.
		mMaxSpawnAmount = mIntensities[chose].mMaxToSpawn + ((GlobalAccess.LevelDifficulty == LevelDifficulties.Hard) ? 2 : 0);

		mMinSpawnAmount = mIntensities[chose].mMinToSpawn;

		// Without the sphere check, Spawn snaps its x to the end of a level piece.
		mDoSphereCheck = false;

		mHardcoreTimeMultiplier = (GlobalAccess.LevelDifficulty == LevelDifficulties.Easy) ? 1 : mHardcoreTimeMultiplier;

		mEnemyRatios = mIntensities[chose].mEnemyRatios;
		// Recomputed because base.Start summed the old ratios.
		mTotalRatio = 0;
		for(int i = 0; i < mEnemyPrefabs.Length && i < mIntensities[chose].mEnemyRatios.Length; i++)
		{
			mTotalRatio += mEnemyRatios[i];
		}
	}

	private float ratioCalc;
	private float curveRead;
	protected override void Update()
	{
		if(mSpawnCurve == null)
		{
			base.Update();
			return;
		}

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

		curveRead = mSpawnCurve.Evaluate(Player.Position.x);
		 
		// Outside the peaks the timer is frozen rather than counting down.
		if(curveRead <= 0) return;

		// The timer keeps the same fraction of its interval while the interval changes: 10 left of
		// 20 is 0.5, and a reading of 15 with mInvertedReadValue 40 gives an interval of 25 and a
		// timer of 12.5. Higher readings mean shorter intervals.
		ratioCalc = mSpawnTimer / mSpawnSpeed;
		mSpawnSpeed = mInvertedReadValue - curveRead;
		mSpawnTimer = ratioCalc * mSpawnSpeed;

		mSpawnTimer -= Time.deltaTime * mHardcoreTimeMultiplier;
		if(mSpawnTimer <= 0)
		{
			Spawn();
		}
	}
}
