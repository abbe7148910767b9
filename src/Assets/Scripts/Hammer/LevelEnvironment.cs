/*
 * Sets up a generated level when it wakes. It picks one background and one music track by a seeded
 * value, registers and places its boes and sub pieces, and spawns an optional ZBitHandler under
 * the generation root. It then hands its texture and lightmap names to GenerationTable. IsAvailble
 * compares an unlock level with the player's level.
 */
using UnityEngine;

public class LevelEnvironment : MonoBehaviour 
{
    public int mLevelUnlock;
	public BackgroundCollection[] mBackgrounds; // GameObjects with background scripts
	
	// Mostly a PieceCollection script ends up here
	public ZBitHandler	mZBitHandlerPrefab;

	public string[] mMusic;
	
	public PhysicBoes[] mBoes;
	public SubPiece[] mSubPieces;
	public string mBackgroundTexture;
	
	public string mZTowerTexture;
	public string mZTowerLightmap;
	public string mZTowerCatTexture;
	public string mZTowerCatLightmap;
	
	public string mPieceTexture;
	public string mPieceLightmap;
	
	public string mDecorationTexture;
	public string mDectorationLightmap;
	
	public string mCordTexture;
	public string mCordLightmap;

	public string mYbitTexture;
	public string mYbitLightmap;
	
	public string mWallTexture;
	public string mWallLightmap;
	
	public string mCheckpointTexture;
	public string mCheckpointLightmap;

	void Awake() {
		// mBackgrounds needs at least one entry, because the seeded integer modulo its length
		// picks which one is spawned.
		Instantiate(mBackgrounds[GenerationTable.GetSeedInt() % mBackgrounds.Length].gameObject);
		
		BoesManager.AddBoesToCollection(mBoes);
		BoesManager.PlaceBoes();
		
		// Pieces must be added before Place runs, since Place only draws from pieces already
		// registered.
		AddSubPieces();
		SubPieceHandler.Place();
		
		if(mZBitHandlerPrefab != null)
            (Instantiate(mZBitHandlerPrefab) as ZBitHandler).Initiate().parent = GenerationTable.Root;
		
		if(mMusic.Length > 0) {
			MusicManager.LoadMusic(mMusic[GenerationTable.GetSeedInt() % mMusic.Length]);
			MusicManager.PlayMusic();
		}
		
		GenerationTable.SetPieceTexture(mBackgroundTexture, mZTowerTexture, mZTowerLightmap,
			mZTowerCatTexture, mZTowerCatLightmap, mPieceTexture, mPieceLightmap, mDecorationTexture,
			mDectorationLightmap, mCordTexture, mCordLightmap, mYbitTexture, mYbitLightmap,
			mWallTexture, mWallLightmap, mCheckpointTexture, mCheckpointLightmap);
	}
	
	void AddSubPieces () {
		for(int i = 0; i < mSubPieces.Length; i++)
			SubPieceHandler.AddSubPiece(mSubPieces[i]);
	}

    /// <summary>
    /// E.g. mLevelUnlock 3 is available from player level 3 upward.
    /// </summary>
    public bool IsAvailble()
    {
        return mLevelUnlock <= GUIAccess.PlayerLevel;
    }
}
