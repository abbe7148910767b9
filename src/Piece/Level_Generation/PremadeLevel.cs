/*
 * Describes one hand-built level prefab: its lookup name, its pieces, an optional environment and
 * its boss flags. GenerationTable clones it and lays out the pieces.
 */
using UnityEngine;

public class PremadeLevel : MonoBehaviour
{
	public bool mMovePiecesToNames;

	public string mString;
	public LevelEnvironment mEnvironment;
	public Piece[] mPieces;
	public string[] mPieceNames;
	public bool mUseStartPiece = true;
	public bool mUseEndPiece = true;
	public bool mIsBoss;
	public bool mIsPreBossStage;
	/// <summary>
	/// Replaces mPieces with prefabs loaded by name from Resources; with no names, the inspector
	/// array is kept. Each name must load a GameObject that carries a Piece.
	/// </summary>
	public void LoadPieces()
	{
		if(mPieceNames == null ||
		   mPieceNames.Length == 0)
		{
			return;
		}

		mPieces = new Piece[mPieceNames.Length];
		for(int i = 0; i < mPieceNames.Length; i++)
		{
			mPieces[i] = (Resources.Load(mPieceNames[i]) as GameObject).GetComponent<Piece>();
		}
	}

	public int mVirtualLevel = -1;

	/// <summary>
	/// Runs when the clone is instantiated and pushes its flags into StateManager; a positive
	/// mVirtualLevel overrides the stage level.
	/// </summary>
	void Awake()
	{
		StateManager.IsBoss = mIsBoss;
		StateManager.IsPreBossStage = mIsPreBossStage;

		if(!mIsBoss && !mIsPreBossStage)
		{
			Debug.LogError("This premade stage is neither a boss nor a premade pre-boss stage, is this really correct?");
		}

		if(mVirtualLevel > 0)
		{
			Progression.StageLevel = mVirtualLevel;
		}
	}

	/// <summary>
	/// One-shot editor toggle: setting mMovePiecesToNames copies the piece names into mPieceNames
	/// and clears the flag.
	/// </summary>
	void OnDrawGizmos()
	{
		if(!mMovePiecesToNames)
		{
			return;
		}
		mMovePiecesToNames = false;

		mPieceNames = new string[mPieces.Length];
		for(int i = 0; i < mPieces.Length; i++)
		{
			mPieceNames[i] = mPieces[i].name;
		}
	}
}
