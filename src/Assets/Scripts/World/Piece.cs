/*
 * Each Piece adds itself to a static list on Awake and registers with other systems once. Batch
 * statically combines the static children of each listed piece under its own root and then empties
 * the list. In the editor, ticking mLoadHeatmap requests a heat map fill once for the object.
 */
using UnityEngine;
using System.Collections.Generic;
public class Piece : MonoBehaviour
{
	private static List<Piece> mAllPieces = new List<Piece>();
	
	public Vector3 PositionChange{get{return mPositionChange;}}
	public Vector3 mPositionChange;
	private bool mRegged = false;
	
	public bool mLoadHeatmap = false;
	private bool mLoading = false;
	void Awake()
	{
		mAllPieces.Add(this);
		ZBitHandler.RegisterPosition(transform);
		if(mRegged)
			return;
		mRegged = true;
		InterestSystem.RegisterPiece(this);
	}
	
	public static void Batch()
	{
		for(int i = 0; i < mAllPieces.Count; i++)
			mAllPieces[i].LocalBatch();
		// Pieces that wake after this call are batched only by a later Batch call.
		mAllPieces.Clear();
	}
	
	public void LocalBatch()
	{
		Transform root = transform;
		Transform[] allRoot = root.GetComponentsInChildren<Transform>();
		List<GameObject> staticList = new List<GameObject>();
		
		foreach(Transform t in allRoot)
		{
			GameObject go = t.gameObject;
			if(go.isStatic)
				staticList.Add(go);
		}
		StaticBatchingUtility.Combine(staticList.ToArray(), gameObject);
	}
	
	void OnDrawGizmos()
	{
		if(!mLoadHeatmap)
			return;
		// The flag works as a one-shot button; mLoading is never cleared here, so only the first
		// request is sent.
		mLoadHeatmap = false;
		if(mLoading)
			return;
		mLoading = true;
		HeatMapSettings.RequestFill(name, gameObject);
	}
}
