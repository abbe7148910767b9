/*
 * Swaps marker objects in a level for randomly chosen sub piece prefabs. Each SubMarker adds
 * itself to a static list on Awake, and LevelEnvironment adds the candidate pieces grouped by
 * type. Place then spawns one piece per marker and empties the marker list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubMarker : MonoBehaviour {
	public int Type 
    {
        get;
        private set;
    }
	
    void Awake()
    {
        // Size class comes from the x scale: up to 1 is 0, up to 3 is 1, above that 2; e.g. 2.5
        // gives 1.
        Type = transform.localScale.x <= 1.0f ? 0 : transform.localScale.x <= 3.0f ? 1 : 2;
        SubPieceHandler.RegisterSubMarker(this);
    }
}

public class SubPiece : MonoBehaviour {
	public int mType;
}

public class SubPieceHandler : MonoBehaviour {

    private static List<SubMarker> mSubMarkers = new List<SubMarker>();
    private static List<SubPiece>[] mSubPieces = new List<SubPiece>[3];


    void Awake() {
		for(int i = 0; i < mSubPieces.Length; i++)
			mSubPieces[i] = new List<SubPiece>();
	}

    public static void RegisterSubMarker(SubMarker sub)
    {
        mSubMarkers.Add(sub);
    }

	public static void AddSubPiece(SubPiece piece) {
		// mType must be 0, 1 or 2, and the handler's Awake must already have created the lists.
		mSubPieces[piece.mType].Add(piece);
	}
	
	public static void Place() {
        float yOffset = 0.5f;
		int[] counts = new int[3];
		for(int i = 0; i < mSubPieces.Length; i++)
			counts[i] = mSubPieces[i].Count;
		
		// Walks backward so RemoveAt does not shift markers still to visit. Markers whose type has
		// no pieces stay in the scene but are still dropped by the Clear below.
		for (int i = mSubMarkers.Count - 1; i >= 0; i--) {
			if(counts[mSubMarkers[i].Type] == 0)
				continue;
			int idx = GenerationTable.GetSeedInt() % counts[mSubMarkers[i].Type];
			
			Vector3 pos = mSubMarkers[i].transform.position;
			Quaternion rot = mSubMarkers[i].transform.rotation;
            pos.y += yOffset;

			((GameObject)Instantiate(mSubPieces[mSubMarkers[i].Type][idx].gameObject, pos, rot)).transform.parent = mSubMarkers[i].transform.parent;
            Destroy(mSubMarkers[i].gameObject);
            mSubMarkers.RemoveAt(i);
		}
        mSubMarkers.Clear();
		mSubMarkers = new List<SubMarker>();
    }

    public static void ClearSubPieces() {
        if (mSubPieces != null)
        {
            for (int i = 0; i < mSubPieces.Length; i++)
            {
                if (mSubPieces[i] != null)
                {
                    mSubPieces[i].Clear();
                }
            }
        }
    }
}
