using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helper scripts for marking a location for the system to instantiate.
/// </summary>
public class GenericMarker : MonoBehaviour {
	public Piece mPiece;
	public int mIndex = -1;
	
	void Awake() {
		GenericMarkerSystem.RegisterMarker(this);
	}
	
	/// <summary>
	/// In the editor, fills mPiece from the first Piece under the topmost ancestor. Unparented
	/// markers are left alone.
	/// </summary>
	void OnDrawGizmos() {
		if (mPiece == null) {
			if (transform.parent == null) {
				return;
			}
			else {
				Transform root = transform.parent;
				while(root.parent != null) {
					root = root.parent;
				}
				mPiece = root.GetComponentInChildren<Piece>();
			}
		}
	}
}

/// <summary>
/// Handles instantiation of a given list of prefabs to GenericMarkers positions.
/// Mostly made for Ladders. But hey, use it as you want!
/// </summary>
public class GenericMarkerSystem : MonoBehaviour {
	public GameObject[] mPrefabs;
	static List<GenericMarker> mMarkers = new List<GenericMarker>();
	static GenericMarkerSystem Local;
	
	void Awake() {
		Local = this;
	}
	
	public static void RegisterMarker(GenericMarker marker) {
		mMarkers.Add(marker);
	}
	
	/// <summary>
	/// Markers with an out-of-range index are destroyed without spawning anything. Spawned prefabs
	/// go under the marker's Piece, or under GenerationTable.Root if there is none. Local must
	/// already be set.
	/// </summary>
	public static void Create() {
		for(int i = mMarkers.Count - 1; i >= 0; --i) {
			// Found a marker	
			if (mMarkers[i].mIndex >= 0 && mMarkers[i].mIndex < Local.mPrefabs.Length) {
				Transform stored = (Instantiate(	Local.mPrefabs[mMarkers[i].mIndex],
													mMarkers[i].transform.position,
													mMarkers[i].transform.rotation) as GameObject).transform;
				
				stored.parent = (mMarkers[i].mPiece != null ? mMarkers[i].mPiece.transform : GenerationTable.Root);
			}
			
			// Kill marker
			Destroy(mMarkers[i].gameObject);
		}
		mMarkers.Clear();
	}
}
