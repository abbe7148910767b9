using UnityEngine;
using System.Collections.Generic;

public class BoesManager : MonoBehaviour 
{
	public static BoesManager Local	{ get; set; }														// Fast Getter
	public static float TouchForce { get { return Local.mTouchForce; } }
	
	static List<BoesMarker> mMarkers = new List<BoesMarker>();											// List of markers in current level
	
	static PhysicBoes[] mCollection;											// Physic element collection
	
	static int[][] mFindIndices;												// Collection of collections
	
	public float mFillRate = 0.65f;												// Rate of bloom
	public float mTouchForce = 30f;												// How strong touch is

	void Awake () 
	{
		Local = this;
	}
	
	public static void RegisterMarker(BoesMarker marker)
	{
		mMarkers.Add(marker);													// Register Object Marker
	}
	
	public static void AddBoesToCollection(PhysicBoes[] boes)					// Create variable collection based on collection
	{
		mCollection = boes;
		
		int highestType = -1;													// Find highest type
		for(int i = 0; i < mCollection.Length; i++)
		{
			if(mCollection[i].mType > highestType)
			{
				highestType = mCollection[i].mType;
			}
		}
		highestType++;
		
		int[] findLengths = new int[highestType];								// Attempt to create new collection of collections
		for(int i = 0; i < findLengths.Length; i++)
		{
			findLengths[i] = 0;
		}
		
		mFindIndices = new int[highestType][];
		
		for(int i = 0; i < mCollection.Length; i++)
		{
			findLengths[ mCollection[ i ].mType ]++;
		}
		
		for(int i = 0; i < mFindIndices.Length; i++)
		{
			mFindIndices[ i ] = new int[findLengths[ i ]];
		}
		
		for(int i = 0; i < findLengths.Length; i++)
		{
			findLengths[ i ] = 0;
		}
		
		for(int i = 0; i < mCollection.Length; i++)
		{
			mFindIndices[ mCollection[ i ].mType ][ findLengths[ mCollection[ i ].mType ]++ ] = i;
		}
	}
	
	public static void PlaceBoes()
	{
		if(GlobalAccess.LowQuality)															// Low Quality = no boes
		{
			for(int i = mMarkers.Count - 1; i >= 0; i--)
			{
				Object.Destroy( mMarkers[ i ].gameObject );
			}
			mMarkers.Clear();
			return;
		}
		
		int times = 0;
		int endLength = Mathf.CeilToInt( mMarkers.Count * Local.mFillRate );	// Places nessesary boes based on bloom rate
		int seekPos = 0;
		
		while(times < endLength && mMarkers.Count > 0)
		{		
			AddBoes( mMarkers[ seekPos ].mType, mMarkers[ seekPos ].transform.position, mMarkers[ seekPos ].transform.parent );
			Object.Destroy( mMarkers[ seekPos ].gameObject );
			mMarkers.RemoveAt(seekPos);
			times++;
		}
		
		for(int i = mMarkers.Count - 1; i >= 0; i--)
		{
			Object.Destroy( mMarkers[ i ].gameObject );
		}
		
		mMarkers.Clear();
	}
	
	static void AddBoes(int type, Vector3 pos, Transform parent)
	{
		if(type >= mFindIndices.Length)																// Make sure type is registered
		{
			return;
		}
		
		if(mFindIndices[ type ].Length == 0)														// Make sure there is at least one boes of given type
		{
			return;
		}
		
		int index = mFindIndices[ type ][ GenerationTable.GetSeedInt() % mFindIndices[ type ].Length ];			// Get Boes Index
		
		( Object.Instantiate( mCollection[ index ].gameObject, pos, Quaternion.identity ) as GameObject ).transform.parent = parent;		// Instantiate new Boes
	}
}
