/*
 * Populates a level from marker objects. Enemy, ground-enemy and turret slots register themselves
 * into static lists. On Awake this component picks the enemy group for the current stage and
 * splits its prefabs into ground and flying pools with summed weights. It then spends the slots by
 * spawning seeded random enemies and turrets in their place. Every consumed slot is destroyed and
 * removed, and Start then hands weapon placement to the WeaponHandler once enemy generation is
 * done.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EnemyManager : MonoBehaviour
{

	#region Exposed
	public float mBaseNumOfEnemies = 10.0f;
	public float mNumVariation = 3;

	public float mTurretDmg;
	public float mTurretHP = 32;
	public float mTurretDmgHardcore;
	public float mTurretHPHardcore = 64;
	public Turret[] mTurretPrefabs;

	public WeaponHandler mWeaponHandler;

	public Enemy[] mEnemyPrefabs;
	public EnemyManagementGroup[] mEnemies;

    
	#endregion
	private EnemyManagementGroup mChosenEnemies;
	private float mNumOfEnemies = -1;

	/// <summary>
	/// Static so slot markers can register without a reference to this component; only slots
	/// registered before CreateEnemies runs are used, and CreateEnemies drains every list.
	/// </summary>
	private static List<EnemySlot> mEnemySlots = new List<EnemySlot>();
	private static List<GroundEnemyMarker> mGroundSlots = new List<GroundEnemyMarker>();
	private static List<TurretSlot> mTurretSlots = new List<TurretSlot>();
    
	private Enemy[][] mPrefabs;
	private static Turret[] mTurrets;

	public static float TurretHP
	{ get; private set; }
	public static float TurretDamage
	{ get; private set; }

	void Awake()
	{
		// The base count is shifted by the seed into [base - variation, base + variation) for a
		// non-negative seed, then scaled by level length; e.g. base 10, variation 3, seed 17: 17 %
		// 6 = 5, 5 - 3 = 2, giving 12 times the multiplier.
		mNumOfEnemies = (mBaseNumOfEnemies + ((GenerationTable.GetSeedInt() % (2 * mNumVariation)) - mNumVariation)) * GenerationTable.LengthMultiplier;

		PreparePrefabs();

		// PreparePrefabs leaves mChosenEnemies null when no group fits the stage, and then no
		// enemies or turrets are created.
		if(mChosenEnemies != null)
		CreateEnemies();
	}

	void Start()
	{

		mWeaponHandler.Create();
	}

	public static void RegisterEnemySlot(EnemySlot slot)
	{
		mEnemySlots.Add(slot);
	}

	public static void RegisterGroundEnemySlot(GroundEnemyMarker slot)
	{
		mGroundSlots.Add(slot);
	}

	public static void RegisterTurretSlot(TurretSlot slot)
	{
		mTurretSlots.Add(slot);
	}

	void PreparePrefabs()
	{
		int level = Progression.StageLevel;

       

		// Scanning from the end takes the last group whose mLevel is at most the stage level, so
		// groups are expected in ascending level order.
		for(int i = mEnemies.Length - 1; i >= 0; i--)
		{
			if(mEnemies[i].mLevel <= level)
			{
				mChosenEnemies = mEnemies[i];
				break;
			}
		}

		if(mChosenEnemies == null)
		{
			Debug.LogError("Found no EnemyGroup! Aborting enemy generation!");
			return;
		}
		// Reset before the sums below so they reflect only this pass.
		mChosenEnemies.TotalGroundRatio = 0;
		mChosenEnemies.TotalFlyRatio = 0;
		mChosenEnemies.HasGround = false;

		List<int> ground = new List<int>();
		List<float> groundRatio = new List<float>();
		List<int> fly = new List<int>();
		List<float> flyRatio = new List<float>();

		// Entries are matched by position: mEnemyRatios[i] weights mPrefabIndexes[i], and that
		// prefab's mIsGround decides which pool both go into.
		for(int i = 0; i < mChosenEnemies.mPrefabIndexes.Length; i++)
		{
			if(mEnemyPrefabs[mChosenEnemies.mPrefabIndexes[i]].mIsGround)
			{
				mChosenEnemies.HasGround = true;
				ground.Add(mChosenEnemies.mPrefabIndexes[i]);
				groundRatio.Add(mChosenEnemies.mEnemyRatios[i]);
				mChosenEnemies.TotalGroundRatio += mChosenEnemies.mEnemyRatios[i];
			}
			else
			{
				fly.Add(mChosenEnemies.mPrefabIndexes[i]);
				flyRatio.Add(mChosenEnemies.mEnemyRatios[i]);
				mChosenEnemies.TotalFlyRatio += mChosenEnemies.mEnemyRatios[i];
			}
		}

		mChosenEnemies.mGroundIndexes = ground.ToArray();
		mChosenEnemies.mGroundRatios = groundRatio.ToArray();
		mChosenEnemies.mFlyIndexes = fly.ToArray();
		mChosenEnemies.mFlyRatios = flyRatio.ToArray();
	}

	/// <summary>
	/// Creates all type of enemies to be used during stuff.
	/// </summary>
	
	void CreateEnemies()
	{
		// The count is capped by flying slots only, although ground slots placed in this loop also
		// count toward it.
		mNumOfEnemies = Mathf.Min(mNumOfEnemies, mEnemySlots.Count);
       
		Debug.Log("NumOfenmies:" + mNumOfEnemies + ", GroundSlots: " + mGroundSlots.Count);
		//create enemies
		for(int i = 0; i < mNumOfEnemies; i++)
		{
			// Ground is only possible while the group has ground prefabs and unused ground slots
			// remain.
			bool ground = mChosenEnemies.HasGround && mGroundSlots.Count > 0;

			if(!ground && mChosenEnemies.mFlyIndexes.Length == 0)
			{
				Debug.Log("Ran out of slots!");
				break;
			}
			if(ground && mChosenEnemies.mFlyIndexes.Length != 0)
			{
				// When both kinds are possible this is a seeded weighted pick: with flying total 3
				// and ground total 1, seed % 4 lands on 3 one time in four, choosing ground.
				ground = ((GenerationTable.GetSeedInt() % (mChosenEnemies.TotalFlyRatio + mChosenEnemies.TotalGroundRatio)) >= mChosenEnemies.TotalFlyRatio);
			}

			int slotIndex = GenerationTable.GetSeedInt() % (ground ? mGroundSlots.Count : mEnemySlots.Count);

			Transform slot = (ground ? mGroundSlots[slotIndex].transform : mEnemySlots[slotIndex].transform);

			// Ground slots give an empty path while flying slots pass their own path, and the loop
			// index is the seed offset so successive picks differ.
			CreateEnemy(slot,
				slot.parent,
                ground ? new Transform[0] : mEnemySlots[slotIndex].mPath,
                (ground ? mGroundSlots[slotIndex].mOverrideEnemy : mEnemySlots[slotIndex].mEnemyOverride),
				i,
				ground);

			// The slot is destroyed and removed so it cannot be picked again, which also shrinks
			// the range of the next slot index.
			Destroy(ground ? mGroundSlots[slotIndex].gameObject : mEnemySlots[slotIndex].gameObject);
			if(ground)
			{
				mGroundSlots.RemoveAt(slotIndex);
			}
			else
			{
				mEnemySlots.RemoveAt(slotIndex);
			}
		}
        
		Debug.Log("Total Created enemies: " + mNumOfEnemies + " from level " + mChosenEnemies.mLevel + " group.");

		// Remaining slots only spawn if flagged mAlwaysCreate; the override prefab is used when
		// set, otherwise a random flying prefab if the group has any. Every remaining slot is
		// destroyed either way.
		while(mEnemySlots.Count > 0)
		{
			if(mEnemySlots[0].mEnemyOverride != null && mEnemySlots[0].mAlwaysCreate)
			{
				Transform slot = mEnemySlots[0].transform;
				CreateEnemy(slot, slot.parent, mEnemySlots[0].mPath, mEnemySlots[0].mEnemyOverride, 1);
			}
			else if(mChosenEnemies.mFlyIndexes.Length > 0 && mEnemySlots[0].mAlwaysCreate)
			{
				Transform slot = mEnemySlots[0].transform;
				CreateEnemy(slot, slot.parent, mEnemySlots[0].mPath, mEnemySlots[0].mEnemyOverride, 1);
			}

			Destroy(mEnemySlots[0].gameObject);
			mEnemySlots.RemoveAt(0);
		}

		// Same rule for leftover ground slots, with the random fallback drawn from the ground
		// pool.
		while(mGroundSlots.Count > 0)
		{
			if(mGroundSlots[0].mOverrideEnemy != null && mGroundSlots[0].mAlwaysCreate)
			{
				Transform slot = mGroundSlots[0].transform;
				CreateEnemy(slot, slot.parent, new Transform[0], mGroundSlots[0].mOverrideEnemy, 1);
			}
			else if(mChosenEnemies.mGroundIndexes.Length > 0 && mGroundSlots[0].mAlwaysCreate)
			{
				Transform slot = mGroundSlots[0].transform;
				CreateEnemy(slot, slot.parent, new Transform[0], mGroundSlots[0].mOverrideEnemy, 1, true);
			}

			Destroy(mGroundSlots[0].gameObject);
			mGroundSlots.RemoveAt(0);
		}


		// Static so turrets can read them; damage is a fraction of the player's HP rounded up,
		// e.g. HP 100 and factor 0.25 give 25.
		TurretHP = (GlobalAccess.LevelDifficulty == LevelDifficulties.Hard ? mTurretHPHardcore : mTurretHP);
		TurretDamage = Mathf.CeilToInt(Progression.HP * (GlobalAccess.LevelDifficulty == LevelDifficulties.Hard ? mTurretDmgHardcore : mTurretDmg));

		mTurrets = new Turret[mTurretSlots.Count];
		int it = 0;
		while(mTurretSlots.Count > 0)
		{
			// The slot's mType, cast to int, indexes mTurretPrefabs; each turret takes the slot's
			// fire rate, position and parent before the slot is destroyed.
			mTurrets[it] = (Instantiate(mTurretPrefabs[(int)mTurretSlots[0].mType].gameObject) as GameObject).GetComponent<Turret>();
			mTurrets[it].mShootSpeed = mTurretSlots[0].mShootSpeed;
			mTurrets[it].transform.position = mTurretSlots[0].transform.position;
			mTurrets[it].transform.parent = mTurretSlots[0].transform.parent;

			Destroy(mTurretSlots[0].gameObject);
			mTurretSlots.RemoveAt(0);
			it++;
		}
	}

	/// <summary>
	/// Picks a prefab by weight and spawns it at the slot. Seed times 0.73 times seedOffset, modulo
	/// the pool's total weight, gives a point, and the loop walks the cumulative weights until it
	/// reaches it: with weights [2, 5, 3] and pick 4.2 the walk goes 2 then 7, choosing index 1.
	/// The seed is read even when an override prefab skips this choice.
	/// </summary>
	void CreateEnemy(Transform slotTrans, Transform slotParent, Transform[] slotPath, Enemy slotOverride, float seedOffset, bool ground = false)
	{
		float ratioPick = ((GenerationTable.GetSeedInt() * 0.73f) * (seedOffset)) % ((ground ? mChosenEnemies.TotalGroundRatio: mChosenEnemies.TotalFlyRatio));
		int currentIndex = -1;
		float currentWalk = 0;
		while((currentWalk < ratioPick && currentIndex < (ground ? mChosenEnemies.mGroundRatios: mChosenEnemies.mFlyRatios).Length))
		{
			currentIndex++;
			currentWalk += (ground ? mChosenEnemies.mGroundRatios : mChosenEnemies.mFlyRatios)[currentIndex];
		}
		// A pick of 0 never enters the loop, so index -1 is clamped to the first prefab.
		if(currentIndex < 0) currentIndex = 0;
       

		Enemy enemy;

		if(slotOverride != null)
		{
			enemy = Instantiate(slotOverride, slotTrans.position, slotTrans.rotation) as Enemy;
		}
		else
		{
			if(ground)
			{
				// An index outside mEnemyPrefabs is logged and the slot gets no enemy.
				if(mChosenEnemies.mGroundIndexes[currentIndex] < 0 || mChosenEnemies.mGroundIndexes[currentIndex] >= mEnemyPrefabs.Length)
				{
					Debug.LogError("Attempted to instantiate an enemy that was not within the prefab list. This is bad. Check the enemy at index " + currentIndex + " in the level " + mChosenEnemies.mLevel + " EnemyGroup.");
					return;
				}
			}
			else if(mChosenEnemies.mFlyIndexes[currentIndex] < 0 || mChosenEnemies.mFlyIndexes[currentIndex] >= mEnemyPrefabs.Length)
			{
				Debug.LogError("Attempted to instantiate an enemy that was not within the prefab list. This is bad. Check the enemy at index " + currentIndex + " in the level " + mChosenEnemies.mLevel + " EnemyGroup.");
				return;
			}

			enemy = Instantiate(mEnemyPrefabs[ ground ? mChosenEnemies.mGroundIndexes[currentIndex] : mChosenEnemies.mFlyIndexes[currentIndex] ], slotTrans.position, slotTrans.rotation) as Enemy;
		}

		// The new enemy starts at full HP, follows the slot's path (empty for ground) and joins
		// the slot's parent before Register.
		enemy.mPath = slotPath;
		enemy.mCurHP = enemy.mHP;
		enemy.transform.parent = slotParent;

		enemy.Register();
	}
}
