/*
 * Holds inspector-set arrays of piece names for medium and hard levels.
 */
using UnityEngine;

public class PiecePack : MonoBehaviour
{
	public string[] mMediumPieceNames;
	public string[] mHardPieceNames;
}
