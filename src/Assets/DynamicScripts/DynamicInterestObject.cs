/*
 * Keeps an object and its child GameObjects active only while the level piece under it is active.
 * Each frame it asks InterestSystem for the piece at its x position, reparents to it, and copies
 * that piece's active state onto every child, falling back to GenerationTable.Root when there is
 * no usable piece. Children of a dead enemy are switched off instead, except a ragdoll that has
 * just died, which stays on until it falls below y -400.
 */
using UnityEngine;

public class DynamicInterestObject : MonoBehaviour {
	
	Transform mTrans;
	public GameObject mParent;
	Transform mPiece;
	private GameObject[] mKids;
    private Enemy mEnemy;
	
	void Awake () {
		mTrans = transform;
		InterestSystem.RegisterDynamic(this);
		// The result includes this object's own Transform, so mKids holds this object too and it
		// gets the tag as well.
		Transform[] temp = mTrans.GetComponentsInChildren<Transform>();
		mKids = new GameObject[temp.Length];
		for(int i = 0; i < temp.Length; i++){
			mKids[i] = temp[i].gameObject;
			mKids[i].tag = "DynamicInterest";
		}
        mEnemy = GetComponent<Enemy>();
	}
	
	void Start(){
		if(mTrans.parent != null)
		mParent = mTrans.parent.gameObject;
	}
	
	
	void Update () {
		InterestUpdate();
	}
	
	
	public void InterestUpdate(){
        //Don't count dead enemies!
        if (mEnemy != null && mEnemy.mCurHP <= 0.0f)
        {
            for (int i = 0; i < mKids.Length; i++)
            {
                if (mKids[i] == null)
                    continue;
                if (mKids[i].active)
                {
                    if (mEnemy.mJustDied)
                    {
                        if (mKids[i].transform.position.y <= -400.0F)//OOB: Ragdoll fell OOB, deactivate entirely
                            mKids[i].active = false;
                    }
                    else
                    {
                        mKids[i].active = false;
                    }
                }
            }
            return;
        }
		mPiece = InterestSystem.GetPiece(mTrans.position.x);
		
		// Reparent only when the piece changed; a null piece leaves the current parent in place.
		if(mPiece != mTrans.parent && mPiece != null){
			mTrans.parent = mPiece;
			mParent = mTrans.parent.gameObject;
		}
		
		// With no parent, or when parented to the root, nothing is synced and the object is placed
		// under the root.
		if(mParent != null && mParent.transform != GenerationTable.Root){
			
			bool parentState = mParent.active;
			for(int i = 0; i < mKids.Length; i++){
				if(mKids[i] == null) continue;
				if(mKids[i].active != parentState){
					mKids[i].active = parentState;
				}
			}
		}else{
			mTrans.parent = GenerationTable.Root;
			mParent = mTrans.parent.gameObject;
		}
			
	}
}
