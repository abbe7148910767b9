/*
 * Caches its own transform and holds a look-at target for other code to read.
 */
using UnityEngine;

public class SpakkInterest : MonoBehaviour
{
    public Transform mTrans { get; private set; }
    public Transform mLookAt;

	void Awake ()
	{
		mTrans = transform;
	}
}
