/*
 * Serializable settings for one level's enemy group: prefab indexes with ratios, plus fly and
 * ground splits hidden from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class EnemyManagementGroup {
	
	public int mLevel;
	public int[] mPrefabIndexes;
	[HideInInspector]
	public int[] mFlyIndexes;
	[HideInInspector]
	public int[] mGroundIndexes;
	
	public float[] mEnemyRatios;
	[HideInInspector]
	public float[] mFlyRatios, mGroundRatios;
	
	public float TotalFlyRatio
		{get;set;}
	public float TotalGroundRatio
		{get;set;}
	
	public bool HasGround
		{get;set;}
}
