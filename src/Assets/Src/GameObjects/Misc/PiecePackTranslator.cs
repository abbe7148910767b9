/*
 * Acts as an editor-time helper that does its work inside OnDrawGizmos, using its boolean fields
 * as one-shot switches set in the inspector. Translate rewrites the target PiecePack's name lists
 * from the two prefab arrays. The two remove switches drop the entry at mRemoveIndex from one
 * prefab array.
 */
using UnityEngine;

public class PiecePackTranslator : MonoBehaviour
{
    public PiecePack mTarget;

    public bool mTranslate = false;
    public bool mRemoveCausual = false;
    public bool mRemoveHardcore = false;

    public Piece[] mCausualPrefabs;
    public Piece[] mHardcorePrefabs;
    public int mRemoveIndex = -1;

    void OnDrawGizmos()
    {
        if (mTranslate){
            // Each switch is reset as soon as it is seen, so one toggle runs the action once.
            mTranslate = false;

            // Allocates a new array sized to the prefab list, replacing whatever names the target
            // held before.
            mTarget.mMediumPieceNames = new string[mCausualPrefabs.Length];
            for (int i = 0; i < mCausualPrefabs.Length; i++)
            {
                mTarget.mMediumPieceNames[i] = mCausualPrefabs[i].name;
            }

            mTarget.mHardPieceNames = new string[mHardcorePrefabs.Length];
            for (int i = 0; i < mHardcorePrefabs.Length; i++)
            {
                mTarget.mHardPieceNames[i] = mHardcorePrefabs[i].name;
            }

            Debug.Log("All prefabs added to the PiecePack.");
        }

        if (mRemoveCausual)
        {
            // An out-of-range index does nothing, but the switch and index are still reset below.
            if (mRemoveIndex >= 0 && mRemoveIndex < mCausualPrefabs.Length)
            {
                mCausualPrefabs = RemoveAt(mCausualPrefabs, mRemoveIndex);
            }
            mRemoveCausual = false;
            // Both remove switches share one index. If both are set at once, this reset leaves the
            // hardcore removal with -1, which it ignores.
            mRemoveIndex = -1;
        }

        if (mRemoveHardcore)
        {
            if (mRemoveIndex >= 0 && mRemoveIndex < mHardcorePrefabs.Length)
            {
                mHardcorePrefabs = RemoveAt(mHardcorePrefabs, mRemoveIndex);
            }
            mRemoveHardcore = false;
            mRemoveIndex = -1;
        }
    }

    /// <summary>
    /// Copies every element except the one at mRemoveIndex into an array one shorter. The callers
    /// pass that same field as index. For example, removing 1 from [A,B,C] gives [A,C].
    /// </summary>
    Piece[] RemoveAt(Piece[] pieces, int index)
    {
        Piece[] retunier;
        retunier = new Piece[pieces.Length - 1];

        int counter = 0;
        for (int i = 0; i < mRemoveIndex; i++)
        {
            retunier[counter++] = pieces[i];
        }

        for (int i = mRemoveIndex + 1; i < pieces.Length; i++)
        {
            retunier[counter++] = pieces[i];
        }
        
        return retunier;



    }
}
