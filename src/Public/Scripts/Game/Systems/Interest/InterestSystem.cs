/*
 * Switches level pieces on or off depending on whether they overlap a horizontal window around the
 * player's x position. During loading, pieces and dynamic objects register into lists. Build turns
 * those lists into the static arrays and clears them, and the repeating check does nothing until
 * then. The same arrays back lookup helpers that find which piece contains a given x, scanning
 * from the last piece backwards so the highest-indexed match wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class InterestSystem : MonoBehaviour
{
    private static InterestPiece[] mSPieces;
    public static bool mNotBuilt = true;
    private static List<Piece> mPieces = new List<Piece>();
    private static List<DynamicInterestObject> mDynamicList = new List<DynamicInterestObject>();

    /// <summary>
    /// Half-width of the window in world units: with the player at x=40 and a value of 15, pieces
    /// overlapping 25 to 55 are enabled.
    /// </summary>
    public int mAreaOfInterest = 15;
    /// <summary>
    /// Read only once in Awake, so changing it later does not change the repeat rate.
    /// </summary>
    public float mCheckSeconds = 1f;

    /// <summary>
    /// Instance that Force uses; Awake sets it, so the last instance to wake replaces any earlier
    /// one.
    /// </summary>
    private static InterestSystem Local;

    private static DynamicInterestObject[] mDynamics;

    void Awake()
    {
        Local = this;
        // Scheduled by method name, so it starts at once and repeats every mCheckSeconds.
        InvokeRepeating("CheckInterest", 0f, mCheckSeconds);
    }

    public static void PrepareForNew()
    {
        mPieces.Clear();
        mDynamicList.Clear();
        mNotBuilt = true;
    }

    public static void RegisterPiece(Piece piece)
    {
        mPieces.Add(piece);
    }

    /// <summary>
    /// Must run after every RegisterPiece and RegisterDynamic call for the level. Anything
    /// registered after it stays in the lists and is not checked until the next Build.
    /// </summary>
    public static void Build()
    {
        mSPieces = new InterestPiece[mPieces.Count];
        for (int i = 0; i < mSPieces.Length; i++)
        {
            mSPieces[i] = new InterestPiece(mPieces[i]);
        }
        mPieces.Clear();
        mDynamics = mDynamicList.ToArray();
        mDynamicList.Clear();

        mNotBuilt = false;
    }

    public static void Force()
    {
        if (Local != null)
        {
            Local.CheckInterest();
        }
        ZBitInterestSystem.Force();
    }

    private void CheckInterest()
    {
        // While the game is off or a boss is active, pieces keep whatever state they last had.
        if (!StateManager.GameOn || StateManager.IsBoss)
        {
            return;
        }
        if (mNotBuilt)
        {
            return;
        }
        float min = Player.Position.x - mAreaOfInterest;
        float max = Player.Position.x + mAreaOfInterest;

        for (int i = mSPieces.Length - 1; i >= 0; --i)
        {
            if (mSPieces[i].IsIn(min, max))
            {
                mSPieces[i].SetState(true);
            }
            else
            {
                mSPieces[i].SetState(false);
            }
        }
        // Dynamic objects update only on ticks where the piece check actually ran.
        UpdateDynamics();
    }

    public static string GetCurrentPiece()
    {
        if (mSPieces == null)
        {
            return "NotInitiated";
        }
        // A zero-width range turns the overlap test into a point test at the player's x.
        float min = Player.Position.x;
        float max = Player.Position.x;
        for (int i = mSPieces.Length - 1; i >= 0; --i)
        {
            if (mSPieces[i].IsIn(min, max))
            {
                return mSPieces[i].Name;
            }
        }
        // Fallback names when no piece contains x: a negative x is before the level, and x beyond
        // WinX is past its end.
        if (min < 0)
        {
            return "Start";
        }
        if (min > GlobalAccess.WinX)
        {
            return "End";
        }
        return "Unknown";
    }

    public static Vector2 GetLocalPosition()
    {
        if (mSPieces == null)
        {
            return new Vector2(-1, -1);
        }
        if (StateManager.IsBoss)
        {
            return new Vector2(Player.Position.x, Player.Position.y);
        }
        float min = Player.Position.x;
        float max = Player.Position.x;
        for (int i = mSPieces.Length - 1; i >= 0; --i)
        {
            if (mSPieces[i].IsIn(min, max))
            {
                // Player position relative to the transform of the piece that contains them.
                return new Vector2(Player.Position.x - mSPieces[i].Trans.position.x, Player.Position.y - mSPieces[i].Trans.position.y);
            }
        }
        return new Vector2(-1, -1);
    }

    public static float GetPieceEnd(float x)
    {
        float min = x;
        float max = x;
        for (int i = mSPieces.Length - 1; i >= 0; --i)
        {
            if (mSPieces[i].IsIn(min, max))
            {
                return mSPieces[i].End;
            }
        }
        // When no piece contains x, x itself comes back unchanged.
        return x;
    }

    public static void AddNewObject(GameObject newObject)
    {
        if (!StateManager.GameOn)
        {
            return;
        }

        float x = newObject.transform.position.x;
        if (mSPieces != null)
        {
            for (int i = mSPieces.Length - 1; i >= 0; --i)
            {
                // An object at an x outside every piece is not attached to any piece.
                if (mSPieces[i].IsIn(x, x))
                {
                    mSPieces[i].AddChild(newObject);
                    return;
                }
            }
        }
    }

    public static Transform GetPiece(float x)
    {
        if (mSPieces == null)
        {
            return null;
        }
        for (int i = mSPieces.Length - 1; i >= 0; --i)
        {
            if (mSPieces[i].IsIn(x, x))
            {
                return mSPieces[i].Trans;
            }
        }
        return null;
    }

    public static void RegisterDynamic(DynamicInterestObject dynamic)
    {
        mDynamicList.Add(dynamic);
    }

    private static void UpdateDynamics()
    {
        for (int i = 0; i < mDynamics.Length; i++)
        {
            mDynamics[i].InterestUpdate();
        }
    }
}
