using UnityEngine;

/*
Intended use: due to upgrades and such, the current damage is hard to tell;
so a non-static game object will be updated with a labal of amount of damage done
		then move up and dissapear
*/
public class FloatingText : MonoBehaviour { 
	
	public float mLifeTime =1.5f;
	public float mSpeed = 2.0f;
	
	public Vector3 mTargetOffset = Vector3.up*2;
	
	float mTimer;
	
	Vector3 mStartPos;
	
	Transform mTrans;
	
	GameObject mGO;
	
	void Awake(){
		mTrans = transform;
		mStartPos = mTrans.localPosition;
		mTimer = 1;
		mGO = gameObject;
		mGO.active = false;
	}
	
	void Update (){
		
		if(mTimer >= mLifeTime){
			mGO.active = false;
			return;
		}
		
		mTimer += Time.deltaTime*mSpeed;
		
		mTrans.position += mTargetOffset*Time.deltaTime*mSpeed*(mLifeTime - mTimer);
		
		if(mTimer >= mLifeTime){
			mGO.active = false;	
		}
	}
	public void Activate(){
		mGO.active = true;	
		mTrans.localPosition = mStartPos;
		mTimer = 0;
		mTrans.rotation = Quaternion.identity;
	}
}
