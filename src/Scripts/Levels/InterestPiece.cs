/*
 * Tracks the horizontal span of a level piece and the game objects under it, so that they can be
 * switched on or off together. The constructor takes the span from the piece's x position plus its
 * position change. It collects the whole transform hierarchy, leaving out objects tagged
 * DynamicTag. IsIn tests overlap with an x range, SetState toggles the collected objects, and
 * AddChild adds more objects to the set.
 */
using UnityEngine;
using System.Collections.Generic;

public struct InterestPiece
{
    const string DynamicTag = "DynamicInterest";
    
    #region Fields
    public float Start;
    public float End;
    public Transform Trans;
    public string Name;
    GameObject[] mObjs;

    public bool IsActive;
    #endregion
    #region Functions

    public InterestPiece(Piece piece)
    {
        Trans = piece.transform;
        Start = Trans.position.x;
        End = Trans.position.x + piece.mPositionChange.x;
        Name = piece.name;
        var list = new List<GameObject>();
        Gather(Trans, list);
        mObjs = list.ToArray();
        IsActive = true;
    }

    static void Gather(Transform trans, List<GameObject> list)
    {
        // A tagged object is left out, but the recursion below still visits its children.
        if (!trans.gameObject.CompareTag(DynamicTag))
            list.Add(trans.gameObject);
        for (int i = 0; i < trans.GetChildCount(); ++i)
            Gather(trans.GetChild(i), list);
    }

    /// <summary>
    /// For example, with Start 0 and End 10: (5,20) matches the first test, (-5,15) matches the
    /// third, and (12,20) returns false.
    /// </summary>
    public bool IsIn(float xS, float xE)
    {
        if (Start <= xS && xS <= End)
        {
            return true;
        }

        if (Start <= xE && xE <= End)
        {
            return true;
        }

        if (xS <= Start && End <= xE)
        {
            return true;
        }

        return false;
    }

    public void SetState(bool state)
    {
        IsActive = state;

        // The first collected object stands in for the whole set, so when it already matches the
        // state the loop is skipped.
        if (mObjs[0].active == state)
            return; // already as it should...

        for (int i = 0; i < mObjs.Length; ++i)
            if (mObjs[i] != null)
                mObjs[i].active = state;
    }

    public void AddChild(GameObject newChild)
    {
        var newArr = new GameObject[mObjs.Length + 1];
        for (int i = 0; i < mObjs.Length; ++i)
            newArr[i] = mObjs[i];

        newArr[mObjs.Length] = newChild;
        mObjs = newArr;
    }
    #endregion
}
