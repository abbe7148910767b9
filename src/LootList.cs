/*
 * Builds each stage's loot from marker positions registered during level generation, spawns it,
 * and tracks which pieces the player has kept across checkpoints, deaths, transitions and wins.
 * Markers arrive through AddPosition until Generate locks the non-enemy list and runs
 * CreateLootData, which halves a value budget between enemy and world markers through Fill. All
 * state lives in statics shared through the scene's single Local instance, so NewGeneration must
 * run before markers for a new level are added.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootList : MonoBehaviour
{
 public int[]    mLootPerStage;
 public Loot[]   mJackpot;

 static LootData[] mLoot;

 static LootList Local;
 void Awake()
 {
  Local = this;
 }

 static LootResult mPrevResult;

 public LootTableGroup[]  mLootTables;
 LootTableGroup           mTable;
 void CreateLootData()
 {
  int lvl = Progression.StageLevel;
  // Scans from the end and takes the first group whose mLevel is at most lvl, which assumes groups
  // sorted by ascending level; with no match mTable keeps its previous value.
  for (int i = mLootTables.Length - 1; i >= 0; i--)
  {
   if (lvl >= mLootTables[i].mLevel)
   {
    mTable = mLootTables[i];
    break;
   }
  }
  mTotalPlacedValue = 0;
  // The clamp maps level 1 to index 0 and reuses the last entry beyond the array, e.g. lvl 7 with
  // five entries reads index 4.
  int lootCount = Mathf.RoundToInt(mLootPerStage[Mathf.Clamp(lvl - 1, 0, mLootPerStage.Length - 1)] * GenerationTable.LengthMultiplier);
  // Integer halving drops one unit of an odd budget.
  List<LootData> loot = Fill(mEnemyLoot, lootCount / 2);
  loot.AddRange(Fill(mPossiblePositions, lootCount / 2));
  Debug.Log("Created loot for a total value of " + mTotalPlacedValue + " Credits.");
  mLoot = new LootData[loot.Count];
  for (int i = 0; i < mLoot.Length; i++)
  {
   mLoot[i] = loot[i];
   Loot l = Instantiate(mLoot[i].mJackpot ? mJackpot[mLoot[i].mIndex] : mTable.mLoot[mLoot[i].mIndex], mLoot[i].mPos, Quaternion.identity) as Loot;
   l.transform.parent = mLoot[i].mParent != null ? mLoot[i].mParent : GenerationTable.Root;
   if (l.transform.parent == null)
    Debug.Log(l.name + ": parent is null. This should absolutely not be possible.");
   l.SetID(i);
   mLoot[i].mLootName = l.LootName;
   mLoot[i].mLootValue = l.mLootValue;
   mLoot[i].mLoot = l;
   // Enemy loot is linked both ways, hidden, and reparented to the root instead of its marker
   // parent.
   if (mLoot[i].mEnemy != null)
   {
    mLoot[i].mEnemy.mLoot = l;
    mLoot[i].mLoot.mEnemy = mLoot[i].mEnemy;
    l.SetState(false);
    l.transform.parent = GenerationTable.Root;
   }
  }
 }
 int mTotalPlacedValue;
 List<LootData> Fill(List<LootMarkerData> positions, int totalValue)
 {
  List<LootData> loot = new List<LootData>();

  mTable.Initialize();
  int placedValue = 0;
  int count = 0;
  // Target value per marker, used to judge whether placement is running ahead of or behind budget.
  float avValue = totalValue / (float)positions.Count;

  float diff = 0;
  int pos = 0;
  // The last pick may overshoot totalValue; markers are removed from the shared list as they are
  // used.
  while (positions.Count > 0 && placedValue < totalValue)
  {
   pos = Random.Range(0, positions.Count);
   LootMarkerData data = positions[pos];
   count++;
   int index;
   float curDiff;
   if (data.mRarity >= 0)
   {
    index = data.mRarity;
    // With avValue 10, count 2, placed 5 and an item worth 8, curDiff is 20 - 13 = 7, so the next
    // rarity up is chosen.
    curDiff = (count * avValue) - (placedValue + mTable.mLoot[index].mLootValue);
    if (curDiff > 0 || count == 1)
     index += 1;
    placedValue += mTable.mLoot[index].mLootValue;
   }
   else
   {
    index = mTable.GetLoot(diff);
    curDiff = (count * avValue) - (placedValue + mTable.mLoot[index].mLootValue);
    // Shortfall normalized by the whole budget, passed to the next GetLoot call.
    diff = (curDiff / totalValue);
    placedValue += mTable.mLoot[index].mLootValue;
   }
   // One chance in 1000; jackpots always use mJackpot index 0.
   bool jackpot = Random.Range(0, 1000) == 0;

   loot.Add(new LootData(jackpot ? 0 : index,
    jackpot,
    data.mPos,
    data.mParent,
    data.mEnemy));
   positions.RemoveAt(pos);
  }
  mTotalPlacedValue += placedValue;
  return loot;
 }

 public static void ReportLoot(int id)
 {
  // Permanent, unlike mTempTaken, which a death clears.
  if (!mLoot[id].mTaken)
   mLoot[id].mTaken = true;
 }
 public static void ReportCheckpoint()
 {
  for (int i = 0; i < mLoot.Length; i++)
  {
   if (mLoot[i].mTempTaken)
   {
    mLoot[i].mTaken = true;
    mLoot[i].mTempTaken = false;
   }
  }
 }
 public static void ReportDeath()
 {
  for (int i = 0; i < mLoot.Length; i++)
   mLoot[i].mTempTaken = false;
 }
 public static void ReportTransition()
 {
  mPrevResult = CreateResult();
 }

 static LootResult CreateResult()
 {
  // Promotes temporary pickups first so they count as collected.
  ReportCheckpoint();
  int missed = 0;
  int collected = 0;
  if (mLoot != null)
  {
   for (int i = 0; i < mLoot.Length; i++)
   {
    if (mLoot[i].mTaken)
     collected += mLoot[i].mLootValue;
    else
     missed += mLoot[i].mLootValue;
   }
  }
  return new LootResult(collected, missed, BoostManager.CreditMultiplier());
 }

 public static LootResult ReportWin()
 {
  // On a boss stage the totals saved at the last transition are added to this stage's totals.
  if (StateManager.IsBoss)
  {
   LootResult next = CreateResult();
   mPrevResult = new LootResult(mPrevResult.Collected + next.Collected,
     mPrevResult.Missed + next.Missed,
     BoostManager.CreditMultiplier());
  }
  else
   mPrevResult = CreateResult();
  // Collected credits accumulate across runs in player prefs.
  PlayerPrefs.SetInt("Troid", PlayerPrefs.GetInt("Troid", 0) + mPrevResult.Collected);
  return mPrevResult;
 }

 static int GetRarity()
 {
  // r runs 1 to 1000; the highest index whose threshold is below r wins.
  int r = Random.Range(1, 1001);
  for (int i = LootTable.Rarity.Length - 1; i >= 0; i--)
  {
   if (r > LootTable.Rarity[i])
    return i;
  }
  return 0;
 }

 static bool mAcceptPositions = true;
 static List<LootMarkerData> mPossiblePositions = new List<LootMarkerData>();
 static List<LootMarkerData> mEnemyLoot = new List<LootMarkerData>();

 public static void AddPosition(LootMarkerData pos, bool enemy)
 {
  // Enemy markers are accepted even after LockLoot.
  if (enemy)
   mEnemyLoot.Add(pos);
  else if (mAcceptPositions)
   mPossiblePositions.Add(pos);
 }

 public static void NewGeneration()
 {
  mAcceptPositions = true;
  mPossiblePositions.Clear();
  mEnemyLoot.Clear();
  mLoot = new LootData[0];
 }
 public static void Generate()
 {
  LockLoot();
  Local.CreateLootData();
 }
 public static void LockLoot()
 {
  mAcceptPositions = false;
 }
 public static void PlaceLoot()
 {
  if (mLoot == null)
   return;
  for (int i = 0; i < mLoot.Length; i++)
  {
   if (mLoot[i].mTaken)
   {
    mLoot[i].mLoot.SetState(false);
   }
   else
   {
    mLoot[i].mTempTaken = false;
    if (mLoot[i].mLoot != null)
     mLoot[i].mLoot.SetState(true);
   }
  }
 }
 public static bool CheckTaken(int id)
 {
  // Ids outside the array return false rather than throwing.
  if (id >= mLoot.Length)
   return false;
  if (id < 0)
  {
   Debug.Log(Time.frameCount + ": below 0: " + id);
   return false;
  }
      
  return mLoot[id].mTaken;
 }
 public static bool CheckTempTaken(int id)
 {
  if (id >= mLoot.Length)
   return false;
  return mLoot[id].mTempTaken;
 }
}
