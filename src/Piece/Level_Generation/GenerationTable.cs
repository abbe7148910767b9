/*
 * Builds a level under the Root transform, either by cloning a premade level found by name or by
 * chaining pieces picked with a string-seeded number stream. Activate reaches the scene instance
 * in Local and calls Begin, which resets player state and calls Generate. Generate normalizes the
 * seed, resets other subsystems and tries CreatePremade, falling back to the CreateSeeded
 * coroutine for ordinary levels. Both build paths end in PostCreation, which sets
 * StageCreationComplete. The stream state in mStaticSeed and mIndices is static and shared by
 * every GetSeedInt caller, so SetSeed resets it before each stage that must be reproducible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenerationTable : MonoBehaviour
{
	public string StartSeed = "Scizorx";
	public PieceCollection mPieceCollection;
	public GameObject mProgressGUI;
	public Background mBackground;
	public BoesManager mBoesManager;

	/// <summary>
	/// Base x extent for Short levels; every other LevelLengths value uses mLongLength (see
	/// CreateSeeded).
	/// </summary>
	public int mShortLength = 250;
	public int mLongLength = 600;

	private static PieceCollection mSPieceCollection;
	/// <summary>
	/// Base length chosen in CreateSeeded before LengthMultiplier scales it.
	/// </summary>
	private static int mMaxLength = 250;
	public static string Seed = string.Empty;
	/// <summary>
	/// Working copy of the seed's character codes. GetSeededInt changes it in place, so together
	/// with mIndices it is the generator's whole state.
	/// </summary>
	private static int[] mStaticSeed;
	/// <summary>
	/// Cursors into mStaticSeed, half the seed length and at least one. Cursor 0 also picks which
	/// cursor the next GetSeedInt advances.
	/// </summary>
	private static int[] mIndices;
	/// <summary>
	/// Position where the next piece is placed; each placed piece moves it by that piece's position
	/// change.
	/// </summary>
	private static Vector3 mStartPos;
	public GameObject mEnemyManager;
	public static GameObject mSEnemyManager;
	/// <summary>
	/// Parent of everything spawned for the current level; it is destroyed and replaced at the
	/// start of each build.
	/// </summary>
	public static Transform Root;
	private Rect[] mRects;
	/// <summary>
	/// Set in Awake. Static methods such as Activate, Generate and SetPieceTexture reach the
	/// inspector fields and StartCoroutine through it, so the component must have awoken first.
	/// </summary>
	private static GenerationTable Local;

	/// <summary>
	/// Product of the special-mode length factors, reset to 1 at each seeded build.
	/// </summary>
	public static float LengthMultiplier = 1.0f;

	public Material mBackgroundMaterial;
	public Material mZTowerMaterial;
	public Material mZTowerCatMaterial;
	public Material mBitMaterial;
	public Material mDecorationMaterial;
	public Material mDecorationCordMaterial;
	public Material mYbitMaterial;
	public Material mWallMaterial;
	public Material mCheckpointMaterial;

	public Texture mBitTexture;

	private Vector3 mTargetPos;
	private Vector3 mPrevMouse;

	/// <summary>
	/// Normalized seed of the current level, kept so later steps can reset the stream to it.
	/// </summary>
	private static string mUsedSeed;

	private Vector3[] mTargets;
	
	/// <summary>
	/// False from the start of Generate until PostCreation finishes; a seeded build spans several
	/// frames in between.
	/// </summary>
	public static bool StageCreationComplete = false;

	/// <summary>
	/// Registers the instance and resolves the named physics layers once for GlobalAccess;
	/// NameToLayer returns -1 for a name the project does not define.
	/// </summary>
	void Awake()
	{
		Local = this;

		// The bit material keeps the inspector texture until SetPieceTexture replaces it.
		mBitMaterial.mainTexture = mBitTexture;

		GlobalAccess.SetEnemyLayer(LayerMask.NameToLayer("Enemy"));
		GlobalAccess.SetEnemyFollowLayer(LayerMask.NameToLayer("EnemyFollow"));
		GlobalAccess.SetIgnoreProjectileLayer(LayerMask.NameToLayer("ProjectileIgnore"));
		GlobalAccess.SetPlayerLayer(LayerMask.NameToLayer("Player"));
		GlobalAccess.SetDefaultLayer(LayerMask.NameToLayer("Default"));
		GlobalAccess.SetEnemyProjectileLayer(LayerMask.NameToLayer("EnemyProjectile"));
		GlobalAccess.SetPlayerProjectileLayer(LayerMask.NameToLayer("PlayerProjectile"));
		GlobalAccess.SetIgnoreCollisionLayer(LayerMask.NameToLayer("IgnoreCollision"));
		GlobalAccess.SetRagdollLayer(LayerMask.NameToLayer("Ragdoll"));
		GlobalAccess.SetLethalLayer(LayerMask.NameToLayer("Lethal Bits"));
		GlobalAccess.SetBoosterLayer(LayerMask.NameToLayer("Booster"));
		GlobalAccess.SetBulletPhaseLayer(LayerMask.NameToLayer("BulletPhase"));
	}

	/// <summary>
	/// Needs Awake to have set Local.
	/// </summary>
	public static void Activate(bool boss)
	{
		Local.Begin(boss);
	}

	/// <summary>
	/// Resets win, death and ghost-recording state and locks the player. Generate then unlocks and
	/// repositions the player itself.
	/// </summary>
	public void Begin(bool boss)
	{
		InterestSystem.PrepareForNew();

		mSEnemyManager = mEnemyManager;

		mSPieceCollection = mPieceCollection;
		
		Player.Local.mWinGUI = false;
		Player.mWinTimer = 0.0f;
		GhostRecorder.Begin();
		Player.mDeaths = 0;

		Player.StartPosition = Vector3.up * 3.0f;

		Player.Lock(true);

		Generate(boss);
	}

	private static void Generate(bool boss)
	{
		StageCreationComplete = false;

		Boss.BossInProgress = false;

		Player.Lock(false);

		Player.StartPosition = Vector3.up * 1.2f;
		Player.InitiateRagdoll();
		PlayerGFX.Show();

		Player.Position = Vector3.up * 1.2f;

		LevelRestorer.PrepareForNew();

		AchievementSystem.BeginLevel();

		// The seed is the boss or level name, trimmed and lower-cased, so names that differ only
		// in case or outer spaces build the same level.
		mUsedSeed = (boss ? GlobalAccess.BossName : GlobalAccess.LevelName).Trim().ToLower();
		if(boss)
		{
			GlobalAccess.BossName = mUsedSeed;
		}
		else
		{
			// Ordinary levels overwrite the boss name with a fixed label.
			GlobalAccess.BossName = "Under Construction";
		}

		// SetSeed is repeated before Prepare, before CreateTable and before building, so each
		// stage starts from the same stream state whatever earlier stages drew. Moving or dropping
		// one of these calls changes what every seed produces.
		SetSeed(mUsedSeed);

		mSPieceCollection.Prepare();

		LootTable.SortLoot();

		LootList.NewGeneration();

		SetSeed(mUsedSeed);

		GlobalAccess.LowestY = 0;

		CollectionTable.CreateTable();

		InterestSystem.PrepareForNew();

		ZBitHandler.PrepareForNew();

		SmoothFollow2D.Reset();

		SetSeed(mUsedSeed);

		// A boss with no matching premade builds nothing here, because the seeded path is taken
		// only for ordinary levels.
		if(boss)
		{
			CreatePremade(true);
		}
		else
		{
			if(!CreatePremade(false))
			{
				// The coroutine builds the level over several frames, so Generate returns before
				// the level exists.
				Local.StartCoroutine(Local.CreateSeeded());
			}
		}
	}

	/// <summary>
	/// Final step of both build paths.
	/// </summary>
	private static void PostCreation()
	{
		// Reset so that whatever draws after this point starts from the same stream state, however
		// many numbers piece placement consumed.
		SetSeed(mUsedSeed);

		EquipPlayer.Equip();

		ZBitHandler.Create();

		Piece.Batch();

		((GameObject)Instantiate(mSEnemyManager)).transform.parent = Root;

		LootList.Generate();
		LootList.PlaceLoot();

		GenericMarkerSystem.Create();

		InterestSystem.Build();

		StateManager.RequestGarbageCollection();

		StageCreationComplete = true;

		FunnelFlagAnalytics.ReportStartStage();
	}

	/// <summary>
	/// Returns false when no premade matches, changing only StateManager.IsPremade. Otherwise it
	/// builds the level and runs PostCreation.
	/// </summary>
	private static bool CreatePremade(bool boss)
	{
		PremadeLevel premade = boss ? PremadeLevels.GetBoss(GlobalAccess.BossName) : PremadeLevels.Get(GlobalAccess.LevelName);

		if(premade == null)
		{
			StateManager.IsPremade = false;
			return false;
		}

		StateManager.IsPremade = true;

		FunnelFlagAnalytics.ReportStartPremade(premade.mString);

		if(Root != null)
		{
			DestroyImmediate(Root.gameObject);
		}

		// Instantiating runs the clone's PremadeLevel.Awake, which sets the boss flags. The
		// component is then taken from the clone, so LoadPieces fills the clone's array and not
		// the prefab's.
		Root = ((GameObject)Instantiate(premade.gameObject, Vector3.zero, Quaternion.identity)).transform;
		premade = Root.GetComponent<PremadeLevel>();

		premade.LoadPieces();

		mStartPos = Vector3.zero;

		// Pieces are laid end to end: each goes at mStartPos, which then moves by that piece's
		// position change.
		if(premade.mUseStartPiece)
		{
			((GameObject)Instantiate(PieceCollection.Start.gameObject, mStartPos, Quaternion.identity)).transform.parent = Root;
			mStartPos += PieceCollection.Start.PositionChange;
		}

		for(int i = 0; i < premade.mPieces.Length; i++)
		{
			((GameObject)Instantiate(premade.mPieces[i].gameObject, mStartPos, Quaternion.identity)).transform.parent = Root;
			mStartPos += premade.mPieces[i].mPositionChange;
			// LowestY and HighestY track the extreme heights the chain reaches.
			if(mStartPos.y < GlobalAccess.LowestY)
			{
				GlobalAccess.LowestY = mStartPos.y;
			}
			if(mStartPos.y > GlobalAccess.HighestY)
			{
				GlobalAccess.HighestY = mStartPos.y;
			}
		}

		if(premade.mUseEndPiece)
		{
			GameObject end = (GameObject)Instantiate(PieceCollection.End.gameObject, mStartPos, Quaternion.identity);
			end.transform.parent = Root;
		}
		
		// Lowers the recorded lowest point 150 units below the lowest placed position.
		GlobalAccess.LowestY -= 150.0f;
		
		// Reset so the environment pick below depends only on the seed.
		SetSeed(mUsedSeed);

		// The premade's own environment wins. Otherwise one is chosen by a seeded draw modulo the
		// count; for example, a draw of 7 with 3 environments gives index 1.
		if(premade.mEnvironment != null)
		{
			((GameObject)Instantiate(premade.mEnvironment.gameObject)).transform.parent = Root;
		}
		else if(PieceCollection.Environments.Length > 0)
		{
			((GameObject)Instantiate(PieceCollection.Environments[GetSeedInt() % PieceCollection.Environments.Length].gameObject)).transform.parent = Root;
		}

		PostCreation();

		return true;
	}

	/// <summary>
	/// Yields once per placed piece, so a long level is spread over many frames.
	/// </summary>
	private IEnumerator CreateSeeded()
	{
		if(Root != null)
		{
			DestroyImmediate(Root.gameObject);
		}

		Root = new GameObject("GameRoot").transform;

		// Each section between checkpoints needs 20 plus a seeded extra below 20, so 20 to 39
		// units of x.
		int minSectionLength = 20;
		int maxSectionLength = 40;
		// Only Short uses the short length; Medium and Long both use mLongLength.
		if(GlobalAccess.LevelLength == LevelLengths.Short)
		{
			mMaxLength = Local.mShortLength;
		}
		else
		{
			mMaxLength = Local.mLongLength;
		}

		LengthMultiplier = 1.0f;

		bool checkPoints = true;
		
		// Each special-mode result either turns off checkpoints or multiplies the length. For
		// example, HalfLength then ExtraLong on a 250 base gives 0.5 * 10 * 250 = 1250.
		foreach(SMResult res in SpecialModes.Create())
		{
			switch(res)
			{
				case SMResult.Normal: continue;
				case SMResult.NoCheckpoints: checkPoints = false; continue;
				case SMResult.HalfLength: LengthMultiplier *= 0.5f; continue;
				case SMResult.DoubleLength: LengthMultiplier *= 2.0f; continue;
				case SMResult.ExtraLong: LengthMultiplier *= 10.0f; continue;
			}
		}

		float maxLength = LengthMultiplier * mMaxLength;

		mStartPos = Vector3.zero;

		((GameObject)Instantiate(PieceCollection.Start.gameObject, mStartPos, Quaternion.identity)).transform.parent = Root;
		mStartPos += PieceCollection.Start.PositionChange;
		
		int sectionOffset = (maxSectionLength - minSectionLength);

		bool first = true;

		float length = 0.0f;

		// Whole sections are added while the chain's end is short of maxLength, so the finished
		// level usually ends beyond it.
		while(mStartPos.x < maxLength)
		{
			// Checkpoints go between sections, never before the first one, and none are placed
			// under NoCheckpoints.
			if(!first && checkPoints)
			{
				mStartPos = AddCheckpoint(mStartPos);
			}

			// For example, a draw of 47 gives 47 % 20 = 7, so the section needs at least 27 units.
			float minLength = (minSectionLength + (GetSeedInt() % sectionOffset));

			length = 0.0f;

			// Pieces are added until their summed x advance reaches the section minimum, so a
			// section ends with the piece that crosses it.
			while(length < minLength)
			{
				Piece nextPiece = FindPiece();
				((GameObject)Instantiate(nextPiece.gameObject, mStartPos, Quaternion.identity)).transform.parent = Root;
				mStartPos += nextPiece.PositionChange;

				if(mStartPos.y < GlobalAccess.LowestY)
				{
					GlobalAccess.LowestY = mStartPos.y;
				}
				if(mStartPos.y > GlobalAccess.HighestY)
				{
					GlobalAccess.HighestY = mStartPos.y;
				}

				length += nextPiece.PositionChange.x;

				yield return null;
			}

			first = false;
		}

		// The end piece goes at the final chain position.
		GameObject theEnd = (GameObject)Instantiate(PieceCollection.End.gameObject, mStartPos, Quaternion.identity);
		theEnd.transform.parent = Root;

				
		GlobalAccess.LowestY -= 150.0f;
		
		// No reset precedes this draw, so the environment depends on how many numbers the pieces
		// consumed.
		if(PieceCollection.Environments.Length > 0)
		{
			((GameObject)Instantiate(PieceCollection.Environments[GetSeedInt() % PieceCollection.Environments.Length].gameObject)).transform.parent = Root;
		}

		PostCreation();
	}
	
	/// <summary>
	/// Draws a number, lets CollectionTable turn it into a piece index, and fetches that piece.
	/// </summary>
	private static Piece FindPiece()
	{
		return PieceCollection.GetPiece(CollectionTable.GetIndex(GetSeedInt()));
	}

	/// <summary>
	/// Places a checkpoint at pos and returns the position just past it.
	/// </summary>
	private static Vector3 AddCheckpoint(Vector3 pos)
	{
		((GameObject)Instantiate(PieceCollection.CheckPoint.gameObject, pos, Quaternion.identity)).transform.parent = Root;

		return pos + PieceCollection.CheckPoint.mPositionChange;
	}

	/// <summary>
	/// Resets the generator: copies the seed's UTF-16 codes and zeroes the cursors. The seed must
	/// be non-empty, because GetSeededInt wraps cursors modulo its length. For example, "ab" gives
	/// mStaticSeed [97, 98] and one cursor.
	/// </summary>
	public static void SetSeed(string seed)
	{
		mStaticSeed = new int[seed.Length];
		for(int i = 0; i < mStaticSeed.Length; i++)
		{
			mStaticSeed[i] = seed[i];
		}

		mIndices = new int[Mathf.Max(mStaticSeed.Length / 2, 1)];
		for(int i = 0; i < mIndices.Length; i++)
		{
			mIndices[i] = 0;
		}
	}

	/// <summary>
	/// Two steps per call: one draw through cursor 0 selects a cursor, then a second draw advances
	/// the selected cursor.
	/// </summary>
	public static int GetSeedInt()
	{
		return GetSeededInt(GetIndex());
	}

	/// <summary>
	/// Moves the cursor at index one slot around the seed array. It adds 3011 to an odd slot or
	/// -983 to an even one, folds a value outside 0..2147483597 back by that amount, and returns
	/// the slot. For "ab": cursor 0 reaches slot 1, 98 + 3011 = 3109, and 3109 % 1 = 0. The next
	/// step moves it to slot 0, where 97 - 983 = -886 folds to 2147482711.
	/// </summary>
	private static int GetSeededInt(int index)
	{
		// An out-of-range index is logged and replaced by 0 instead of throwing.
		if(index >= mIndices.Length ||
		   index < 0)
		{
			Debug.Log("Index incorrect: " + index);
			index = 0;
		}

		mIndices[index]++;
		mIndices[index] %= mStaticSeed.Length;
		mStaticSeed[mIndices[index]] += (mIndices[index] % 2 == 1) ? 3011 : -983;

		if(mStaticSeed[mIndices[index]] < 0)
		{
			mStaticSeed[mIndices[index]] += 2147483597;
		}
		else if(mStaticSeed[mIndices[index]] > 2147483597)
		{
			mStaticSeed[mIndices[index]] -= 2147483597;
		}

		return mStaticSeed[mIndices[index]];
	}

	/// <summary>
	/// Uses one draw of cursor 0 to select a cursor; with a single cursor the result is always 0.
	/// </summary>
	private static int GetIndex()
	{
		return GetSeededInt(0) % mIndices.Length;
	}

	/// <summary>
	/// Swaps textures on the shared materials by Resources path. A null or empty name leaves that
	/// slot unchanged. A path that loads nothing, or loads a non-Texture, sets the slot to null
	/// through the as cast. Light maps go to the _LightMap shader property.
	/// </summary>
	public static void SetPieceTexture(
		string background,
		string zTowerTexture, string zTowerLightMap, 
		string zTowerCatTexture, string zTowerCatLightMap,
		string texture, string lightMap, 
		string decoTexture, string decoLightMap,
		string cordTexture, string cordLightMap, 
		string ybitTexture, string ybitLightMap,
		string wallTexture, string wallLightMap, 
		string checkpointTexture, string checkpointLightMap)
	{
		if(!string.IsNullOrEmpty(background))
		{
			Local.mBackgroundMaterial.mainTexture = Resources.Load(background) as Texture;
		}

		if(!string.IsNullOrEmpty(zTowerTexture))
		{
			Local.mZTowerMaterial.mainTexture = Resources.Load(zTowerTexture) as Texture;
		}
		if(!string.IsNullOrEmpty(zTowerLightMap))
		{
			Local.mZTowerMaterial.SetTexture("_LightMap", Resources.Load(zTowerLightMap) as Texture);
		}

		if(!string.IsNullOrEmpty(zTowerCatTexture))
		{
			Local.mZTowerCatMaterial.mainTexture = Resources.Load(zTowerCatTexture) as Texture;
		}
		if(!string.IsNullOrEmpty(zTowerCatLightMap))
		{
			Local.mZTowerCatMaterial.SetTexture("_LightMap", Resources.Load(zTowerCatLightMap) as Texture);
		}

		if(!string.IsNullOrEmpty(texture))
		{
			Local.mBitMaterial.mainTexture = Resources.Load(texture) as Texture;
		}
		if(!string.IsNullOrEmpty(lightMap))
		{
			Local.mBitMaterial.SetTexture("_LightMap", Resources.Load(lightMap) as Texture);
		}

		if(!string.IsNullOrEmpty(decoTexture))
		{
			Local.mDecorationMaterial.mainTexture = Resources.Load(decoTexture) as Texture;
		}
		if(!string.IsNullOrEmpty(decoLightMap))
		{
			Local.mDecorationMaterial.SetTexture("_LightMap", Resources.Load(decoLightMap) as Texture);
		}

		if(!string.IsNullOrEmpty(cordTexture))
		{
			Local.mDecorationCordMaterial.mainTexture = Resources.Load(cordTexture) as Texture;
		}
		if(!string.IsNullOrEmpty(cordLightMap))
		{
			Local.mDecorationCordMaterial.SetTexture("_LightMap", Resources.Load(cordLightMap) as Texture);
		}

		if(!string.IsNullOrEmpty(ybitTexture))
		{
			Local.mYbitMaterial.mainTexture = Resources.Load(ybitTexture) as Texture;
		}
		if(!string.IsNullOrEmpty(ybitLightMap))
		{
			Local.mYbitMaterial.SetTexture("_LightMap", Resources.Load(ybitLightMap) as Texture);
		}

		if(!string.IsNullOrEmpty(wallTexture))
		{
			Local.mWallMaterial.mainTexture = Resources.Load(wallTexture) as Texture;
		}
		if(!string.IsNullOrEmpty(wallLightMap))
		{
			Local.mWallMaterial.SetTexture("_LightMap", Resources.Load(wallLightMap) as Texture);
		}

		if(!string.IsNullOrEmpty(checkpointTexture))
		{
			Local.mCheckpointMaterial.mainTexture = Resources.Load(checkpointTexture) as Texture;
		}
		if(!string.IsNullOrEmpty(checkpointLightMap))
		{
			Local.mCheckpointMaterial.SetTexture("_LightMap", Resources.Load(checkpointLightMap) as Texture);
		}
	}

	/// <summary>
	/// Clears environment textures and light maps from the shared materials; it does nothing if no
	/// instance has awoken.
	/// </summary>
	public static void UnloadEnvironmentTextures()
	{
		if(Local == null)
		{
			return;
		}

		Local.mBackgroundMaterial.mainTexture = null;
		Local.mZTowerMaterial.mainTexture = null;
		Local.mZTowerMaterial.SetTexture("_LightMap", null);
		Local.mZTowerCatMaterial.mainTexture = null;
		Local.mZTowerCatMaterial.SetTexture("_LightMap", null);
		Local.mBitMaterial.mainTexture = null;
		Local.mBitMaterial.SetTexture("_LightMap", null);
		Local.mDecorationMaterial.mainTexture = null;
		Local.mDecorationMaterial.SetTexture("_LightMap", null);
		Local.mYbitMaterial.mainTexture = null;
		Local.mYbitMaterial.SetTexture("_LightMap", null);
		Local.mWallMaterial.mainTexture = null;
		Local.mWallMaterial.SetTexture("_LightMap", null);
		Local.mCheckpointMaterial.mainTexture = null;
		Local.mCheckpointMaterial.SetTexture("_LightMap", null);
	}

	/// <summary>
	/// Sizes the GUI from the screen size at call time, so it must run before GenerationGUI; the
	/// rects do not follow later size changes.
	/// </summary>
	private void CreateGUI()
	{
		mRects = new Rect[12];
		mTargets = new Vector3[3];

		// Rects 0 to 2 are full-screen frames, the last two shifted 60% of a screen sideways and
		// 30% down. mTargets holds their corners with y negated.
		mRects[0] = new Rect(0, 0, Screen.width, Screen.height);
		mTargets[0] = new Vector3(mRects[0].x, -mRects[0].y, 0.0f);

		mRects[1] = new Rect(0, 0, Screen.width, Screen.height);
		mRects[1].x -= (mRects[1].width / 100) * 60;
		mRects[1].y += (mRects[1].height / 100) * 30;
		mTargets[1] = new Vector3(mRects[1].x, -mRects[1].y, 0.0f);

		mRects[2] = new Rect(0, 0, Screen.width, Screen.height);
		mRects[2].x += (mRects[2].width / 100) * 60;
		mRects[2].y += (mRects[2].height / 100) * 30;
		mTargets[2] = new Vector3(mRects[2].x, -mRects[2].y, 0.0f);

		// The Generate button is a quarter of the height tall and 1.5 quarters wide, centered
		// horizontally with its middle at 0.75 of the height. Integer division runs first, so at
		// 1920x1080 it is 720x270 at (600, 675).
		mRects[3] = new Rect();
		mRects[3].height = Screen.height / 4;
		mRects[3].width = Screen.width / 4 * 1.5f;
		mRects[3].y = (2.25f * (Screen.height / 3)) - (mRects[3].height / 2);
		mRects[3].x = (Screen.width / 2) - (mRects[3].width / 2);

		// Rects 4 to 6 form a row of quarter-width buttons starting at 0.5, 1.5 and 2.5 widths,
		// two sixths down the screen. Rects 9 to 11 repeat the row one sixth lower.
		mRects[4] = new Rect();
		mRects[4].height = Screen.height / 6;
		mRects[4].width = Screen.width / 4;
		mRects[4].y = mRects[4].height * 2;
		mRects[4].x = mRects[4].width * 0.5f;

		mRects[5] = new Rect();
		mRects[5].height = Screen.height / 6;
		mRects[5].width = Screen.width / 4;
		mRects[5].y = mRects[5].height * 2;
		mRects[5].x = mRects[5].width * 1.5f;

		mRects[6] = new Rect();
		mRects[6].height = Screen.height / 6;
		mRects[6].width = Screen.width / 4;
		mRects[6].y = mRects[6].height * 2;
		mRects[6].x = mRects[6].width * 2.5f;

		mRects[9] = new Rect();
		mRects[9].height = Screen.height / 6;
		mRects[9].width = Screen.width / 4;
		mRects[9].y = mRects[4].height * 3;
		mRects[9].x = mRects[4].width * 0.5f;

		mRects[10] = new Rect();
		mRects[10].height = Screen.height / 6;
		mRects[10].width = Screen.width / 4;
		mRects[10].y = mRects[5].height * 3;
		mRects[10].x = mRects[5].width * 1.5f;

		mRects[11] = new Rect();
		mRects[11].height = Screen.height / 6;
		mRects[11].width = Screen.width / 4;
		mRects[11].y = mRects[6].height * 3;
		mRects[11].x = mRects[6].width * 2.5f;

		// The level-name field is three quarters wide, centered, one sixth down.
		mRects[7] = new Rect();
		mRects[7].height = Screen.height / 6;
		mRects[7].width = (Screen.width / 4) * 3;
		mRects[7].x = (Screen.width / 2) - (mRects[7].width / 2);
		mRects[7].y = mRects[7].height;

		mRects[8] = new Rect(mRects[2].x, mRects[2].y, mRects[2].width, mRects[2].height);
	}

	private void SetLevelLength(LevelLengths length)
	{
		GlobalAccess.SetLevelLength(length);
	}

	/// <summary>
	/// Drawn each GUI pass. The text field writes the name back on every pass, and Generate runs
	/// only for a non-empty name.
	/// </summary>
	private void GenerationGUI()
	{
		GlobalAccess.SetLevelName(GUI.TextField(mRects[7], GlobalAccess.LevelName));
		
		if(GUI.Button(mRects[3], "Generate"))
		{
			if(GlobalAccess.LevelName.Length > 0)
			{
				Generate(false);

				// Set after Generate, replacing the 1.2 start height that Generate assigned.
				Player.StartPosition = Vector3.up * 3.0f;

				Player.Lock(false);
				Instantiate(mProgressGUI);
			}
		}

		// Medium and Long both map to mLongLength in CreateSeeded.
		if(GUI.Button(mRects[5], "Medium"))
		{
			SetLevelLength(LevelLengths.Medium);
		}
		if(GUI.Button(mRects[6], "Long"))
		{
			SetLevelLength(LevelLengths.Long);
		}

		if(GUI.Button(mRects[10], "Moderate"))
		{
			GlobalAccess.SetLevelDifficulty(LevelDifficulties.Moderate);
		}
		if(GUI.Button(mRects[11], "Hard"))
		{
			GlobalAccess.SetLevelDifficulty(LevelDifficulties.Hard);
		}
	}
}
