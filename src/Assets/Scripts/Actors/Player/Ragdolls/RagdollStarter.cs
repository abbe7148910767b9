using UnityEngine;

public class RagdollStarter : MonoBehaviour 
{
	public RagdollStateHandler mRSH;
	public AnimationHandler mAnim;
	public Transform mRoot;
	
	public float mMoveDirectionForce = 750f; 
	public float mDeathContactForce = 750f;
	public Vector3 mConstantForce = Vector3.up * 250f;
	
	Rigidbody[] mBodies;
	Transform[] mTransforms;
	
	Transform[] mTargetTransforms;
	
	bool mActive = false;
	
	float mMinWaitTime = 1f;			// Waits for jump on until death animation is done
	
	public void Initiate()
	{
		mRSH.SetState(false);
	}

	public void StartWith(Vector3 moveDir, Vector3 deathContact)	// Start Ragdolls with death direction
	{
		mAnim.enabled = false;
		mAnim.mAnim.enabled = false;										// Disable animations
		mMinWaitTime = 0.25f;
				
		mRSH.SetState(true);												// Ready ragdolls for action
		mActive = true;
		
		Vector3 force = moveDir * mMoveDirectionForce;

		for(int i = 0; i < mRSH.mBodies.Length; i++)		// Add Move ditection, impact and gravity
		{
			mRSH.mBodies[ i ].WakeUp();
			mRSH.mBodies[ i ].velocity = Vector3.zero;
			mRSH.mBodies[ i ].angularVelocity = Vector3.zero;
			
			mRSH.mBodies[ i ].AddForce( force );
			mRSH.mBodies[ i ].AddExplosionForce( mDeathContactForce, deathContact , 1.5f);
			mRSH.mBodies[ i ].AddForce( mConstantForce );
		}
		
		for(int i = 0; i < mRSH.mHair.Length; i++)			// Reset hair velocity
		{
			mRSH.mHair[ i ].WakeUp();
			mRSH.mHair[ i ].velocity = Vector3.zero;
			mRSH.mHair[ i ].angularVelocity = Vector3.zero;
		}
		
		if(LivesController.GameOver())
		{
			FunnelFlagAnalytics.GameOver();
			EZGUIPopups.DisplayGOPopupST();
		}
	}
	
	void Update()
	{
		if(!mActive)
		{
			return;
		}
		
		if(mMinWaitTime > 0f)
		{
			mMinWaitTime -= Time.deltaTime;
			return;
		}
		
		if(Input.GetMouseButtonDown(0) || Input.anyKeyDown)		// Jump Onboard
		{
			if(LivesController.LivesLeft() >= 0)					// Check Lives Left
			{
				if(StateManager.IsBoss)								// Get boss level
				{
					GUIAccess.CreateBossLevel(GlobalAccess.BossName);
				}
				else
				{
					GlobalAccess.Restore();							// Otherwise its just restore (death animation becomes alive)
					Deactivate();									// Make death ragdolls non-existant once jumping back on board
				}
			
				SlowMoController.StopSlowMo();
			}
		}
	}
	
	public void Deactivate()
	{
		mRSH.SetState(false);
		
		mActive = false;
		
		mAnim.enabled = true;
		if(mAnim.mAnim != null)
		{
			mAnim.mAnim.enabled = true;
		}
		mRoot.localPosition = Vector3.zero;
	}
}
