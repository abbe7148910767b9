/*
 * Hands its position, parent, rarity settings and enemy to LootList when loaded, then destroys its
 * own object.
 */
using UnityEngine;

public class LootMarker : MonoBehaviour
{

	public bool mIsEnemy = false;
	public Enemy mEnemy = null;
	public bool mFlatRarity = false;

	public int mPreDefinedRarity = -1;
	
	void Awake()
	{
		LootList.AddPosition(new LootMarkerData(base.transform.position, base.transform.parent, mPreDefinedRarity, mFlatRarity, mEnemy), mIsEnemy);
		Destroy(base.gameObject);
	}
}
