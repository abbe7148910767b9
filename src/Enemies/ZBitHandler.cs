/*
 * Builds rows of background towers at up to three depths. After PrepareForNew, level code
 * registers points through RegisterPosition. Create then turns those points into a height curve,
 * finds the rightmost x and calls CreateLayer for each enabled layer. CreateLayer places towers
 * from mLeftOffset up to that x plus mRightOffset. Create only builds the curve unless Initiate
 * has set Local first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZBitHandler : MonoBehaviour 
{
	public GameObject[] mLayer1Towers;
	public GameObject[] mLayer2Towers;
	public GameObject[] mLayer3Towers;
	
	public bool mUseLayer1 = true;
	public bool mUseLayer2 = true;
	public bool mUseLayer3 = true;
	
	public float mLayer1Scale = 1;
	public float mLayer2Scale = 0.5f;
	public float mLayer3Scale = 0.25f;
	
	public float mTowerSpace1 = 15;
	public float mTowerSpace2 = 11;
	public float mTowerSpace3 = 7;
	public float mSpaceVariation = 0.2f;
	
	public float mLayer1 = 20;
	public float mLayer2 = 30;
	public float mLayer3 = 40;
	
	public float mLeftOffset = 10f;
	public float mRightOffset = 10f;
	
	public float mLayer1RandomY = 7;
	public float mLayer2RandomY = 5.8f;
	public float mLayer3RandomY = 4.2f;
	
	public float mMinRotation = -10;
	public float mMaxRotation = 10;
	
	static ZBitHandler Local;
	static List<Transform> mPositions = new List<Transform>();
	public static AnimationCurve mHCurve;
	
	public Transform Initiate()
	{
		Local = this;
		return transform;
	}
	
	public static void PrepareForNew ()
	{
		mPositions.Clear();
	}
	
	public static void RegisterPosition ( Transform pos ) 
	{
		mPositions.Add(pos);
	}
	
	static void CreateLayer (AnimationCurve curve, float right, float z, int layer, int objectLayer, float room, float variation, float scale)
	{
		// The first tower of each layer sits at y 0; later towers follow the curve.
		Vector3 posi = new Vector3(Local.mLeftOffset, 0, z);
			
		while (posi.x < right)
		{
			// The prefab is picked by a seeded int modulo the layer's array length, and x is
			// pushed right by up to 0.99 times the variation. Layers 1 and 3 get a yaw from
			// unseeded Random.Range, while layer 2 stays unrotated.
			var tower = (Instantiate((layer == 1 ? Local.mLayer1Towers[GenerationTable.GetSeedInt() % Local.mLayer1Towers.Length] : 
				layer == 2 ? Local.mLayer2Towers[GenerationTable.GetSeedInt() % Local.mLayer2Towers.Length] : Local.mLayer3Towers[GenerationTable.GetSeedInt() % Local.mLayer3Towers.Length]), 
				posi + Vector3.right * ((GenerationTable.GetSeedInt() % 100) / 100f) * variation, 
				layer != 2 ? 
				Quaternion.Euler(Vector3.up * Random.Range(Local.mMinRotation, Local.mMaxRotation))
				: Quaternion.identity) as GameObject).transform;
				
				
			// Multiplies the prefab's own scale, so the 0.5 used for layer 2 halves it.
			tower.localScale *= scale;
			tower.parent = GenerationTable.Root;
			tower.gameObject.layer = objectLayer;
			
			posi.x += room;
			
			// Maps seed % 100 onto -1 to 0.98; for example, 75 gives 0.5, which adds 3.5 to the
			// height on layer 1.
			float rand = ((GenerationTable.GetSeedInt() % 100) / 100f - 0.5f) * 2;
			posi.y = curve.Evaluate(posi.x) + 
				(layer == 1 ? Local.mLayer1RandomY * rand :
				layer == 2 ? Local.mLayer2RandomY * rand : Local.mLayer3RandomY * rand);
			
			
			ZBitInterestSystem.Register(tower);
		}
	}
	
	public static void Create()
	{
		mHCurve = new AnimationCurve();
		
		float right = 0;
		
		for (int i = 0; i < mPositions.Count; i++)
		{
			// Each registered point becomes a curve key at its x and y.
			mHCurve.AddKey(mPositions[i].position.x, mPositions[i].position.y);
			
			if (mPositions[i].position.x > right)
				right = mPositions[i].position.x;
		}
		
		ZBitInterestSystem.PrepareForNew();
		
		// The curve and the interest-system reset happen before this check, so they still run when
		// Local is null.
		if (Local == null) return;
		
		right += Local.mRightOffset;
		if (Local.mUseLayer1)
		{
			// The jitter range is the spacing times mSpaceVariation; for example, 15 × 0.2 gives 3
			// units.
			CreateLayer (mHCurve, right, Local.mLayer1, 1, LayerMask.NameToLayer("Z-Tower 1"), Local.mTowerSpace1, Local.mTowerSpace1 * Local.mSpaceVariation, Local.mLayer1Scale);
		}
		if (Local.mUseLayer2)
		{
			CreateLayer (mHCurve, right, Local.mLayer2, 2, LayerMask.NameToLayer("Z-Tower 1"), Local.mTowerSpace2, Local.mTowerSpace2 * Local.mSpaceVariation, Local.mLayer2Scale);
		}
		if (Local.mUseLayer3)
		{
			CreateLayer (mHCurve, right, Local.mLayer3, 3, LayerMask.NameToLayer("Z-Tower 1"), Local.mTowerSpace3, Local.mTowerSpace3 * Local.mSpaceVariation, Local.mLayer3Scale);
		}
	}
}
