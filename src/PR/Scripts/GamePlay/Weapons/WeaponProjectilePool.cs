/*
 * Recycles projectile clones of one prefab. Create makes at least one clone, and each is switched
 * off at once. Fire takes the next inactive clone round-robin from mNext, adds a clone when all
 * are busy, and activates it. Clear destroys every clone and the prefab object, so Create must run
 * again before any later Fire.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponProjectilePool : MonoBehaviour
{
	BProjectile mPrefab;
	bool mAtEnd;
	List<BProjectile> mPool = new List<BProjectile>();
	int mNext;

	// atEnd: the projectiles leave from the muzzle's end; otherwise they stay where they place themselves (a field held by the muzzle)
	public void Create( BProjectile proj, int count, bool atEnd )
	{
		mPrefab = proj;
		mAtEnd = atEnd;

		for( int i = Mathf.Max( count, 1 ); i > 0; --i )
		{
			Add();
		}
	}

	BProjectile Add()
	{
		BProjectile bp = Instantiate( mPrefab ) as BProjectile;
		bp.name = mPrefab.name;
		bp.gameObject.active = true;	// wakes it up; it hides itself
		bp.Deactivate();
		mPool.Add( bp );
		return bp;
	}

	public BProjectile Fire( Vector3 position, Quaternion rotation, Collider[] ignores )
	{
		BProjectile bp = null;

		for( int i = 0; i < mPool.Count && bp == null; ++i )
		{
			BProjectile next = mPool[ ( mNext + i ) % mPool.Count ];

			if( next != null && !next.mGO.active )
			{
				bp = next;
			}
		}

		if( bp == null )
		{
			bp = Add();
		}

		// Points just past the clone used. A newly added clone sits at the end, so mNext wraps to
		// 0.
		mNext = ( mPool.IndexOf( bp ) + 1 ) % mPool.Count;

		if( mAtEnd )
		{
			bp.Activate( position, rotation, ignores );
		}
		else
		{
			bp.Activate( bp.mTransform.position, bp.mTransform.rotation, ignores );
		}

		return bp;
	}

	public void Clear()
	{
		for( int i = 0; i < mPool.Count; ++i )
		{
			if( mPool[i] != null )
			{
				Destroy( mPool[i].gameObject );
			}
		}

		mPool.Clear();

		if( mPrefab != null )
		{
			Destroy( mPrefab.gameObject );
		}
	}
}
