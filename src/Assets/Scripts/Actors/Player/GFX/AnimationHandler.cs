/*
 * Each frame, the local player's legacy Animation is driven from Player's static flags and from
 * its vertical movement, crossfading to the matching clip and recording each choice with
 * GhostRecorder. Awake publishes Trans, Renderer and Local for other code and registers the
 * renderer with PlayerGFX. Initiate scales the run clip by player speed, and Reset puts back the
 * first two materials. A still timer counts grounded, non-shooting time and plays a random idle
 * after a randomly drawn wait.
 */
using UnityEngine;

public class AnimationHandler : MonoBehaviour 
{
	public float mRunCrossFade = 0.07f;
	public float mJumpCrossFade = 0.1f;
	public float mAirJumpCrossFade = 0.1f;
	public float mFallCrossFade = 1f;
	public float mUpCrossFade = 0.2f;
	public float mIdleCrossFade = 0.1f;
	public float mHangCrossFade = 0.1f;
	public float mRunShootCrossFade = 0.1f;
	public float mStandShootCrossFade = 0.035f;
	public float mShootFallCrossFade = 0.1f;
	public float mShootUpCrossFade = 0.1f;
	public float mShootHangCrossFade = 0.1f;
	
	public SkinnedMeshRenderer mRenderer;
	public Material mBasicBodySuit;
	public Material mBasicArmor;
	
	/// <summary>
	/// Start applies these speeds to the clips in enumeration order. Index 5 also multiplies the
	/// run speed in Initiate, so the array needs at least six entries whenever Local exists.
	/// </summary>
	public float[] mAnimSpeeds;
	public string[] mRandomIdleAnims;
	
	public Animation mAnim
	{get; set;}
	
	private Vector3 mPrevPos;
	private Vector3 mPos;

	public static Transform Trans { get; private set; }
	public static SkinnedMeshRenderer Renderer{ get; private set; }
	
	public static AnimationHandler Local;
	
	void Awake()
	{
		Trans = transform;
		Renderer = mRenderer;
		Local = this;
		PlayerGFX.AddGFX(Renderer);
	}
	
	void Start()
	{
		// Speeds are applied per enumerated state until the array runs out. Run is then
		// overwritten with mRunSpeed, which Initiate may have set before Start ran.
		mAnim = animation;
		mPos = Player.mLocalTransform.position;
		mPrevPos = mPos;
	
		int indexN = 0;
		foreach(AnimationState state in mAnim)
		{
			if(indexN >= mAnimSpeeds.Length)
			{
				break;
			}
			
			if(state != null)
			{
				state.speed = mAnimSpeeds[indexN];
			}
			
			indexN++;
		}
		
		Local.mAnim["Run"].speed = mRunSpeed;
	}
	
	/// <summary>
	/// Kept static so Initiate can compute it before the component has an Animation, and Start
	/// applies it later. For example, a player speed of 10.4 with mAnimSpeeds[5] = 1 gives 2.
	/// </summary>
	private static float mRunSpeed = 1f;
	public static void Initiate()
	{
		// Before Start assigns mAnim, the speed is only stored. With no Local at all, the
		// multiplier is 1.
		if(Local == null || Local.mAnim == null)
		{
			mRunSpeed = (Player.Local.mSpeed / 5.2f) * (Local == null ? 1f : Local.mAnimSpeeds[5]);
		}
		else
		{
			mRunSpeed = (Player.Local.mSpeed / 5.2f) * Local.mAnimSpeeds[5];
			Local.mAnim["Run"].speed = mRunSpeed;
		}
	}
	
	public static void Reset()
	{
		// materials returns a copy of the array, so the edited array must be assigned back. The
		// renderer needs at least two slots.
		Material[] mats = Renderer.materials;
		mats[0] = Local.mBasicBodySuit;
		mats[1] = Local.mBasicArmor;
		Renderer.materials = mats;
	}
	
	private float mStillTimer = 0f;
	private float mIdleWait = 7f;	// the still spell's wait before a random idle, drawn as the spell begins
	
	void Update()
	{
		if(!mAnim.isPlaying)
		{
			mAnim.Play("Run",PlayMode.StopAll);
		}
		
		mPos = Player.mLocalTransform.position;
		
		// This snapshot, taken before the state branches, lets the timer logic below tell whether
		// this frame added still time.
		float pStillTimer = mStillTimer;
		
	    // While airborne, shooting takes precedence. Jumped and AirJumped are cleared only when
	    // their clip is played, so a flag raised while shooting waits for a non-shooting airborne
	    // frame.
	    if(!Player.OnWall && !Player.OnGround)
		{
			float yDelta = mPos.y - mPrevPos.y;
			
			if(yDelta > 0 && Player.Shooting)
			{
				UpShoot();
			}
			else if(yDelta < 0 && Player.Shooting)
			{
				FallShoot();
			}
			else if(Player.Jumped)
			{
				Jump();
				Player.Jumped = false;
			}
			else if(Player.AirJumped)
			{
				AirJump();
				Player.AirJumped = false;
			}
			else if(yDelta > 0 && !mAnim.IsPlaying("Up"))
			{
				Up();
			}
			else if(yDelta < 0 && !mAnim.IsPlaying("Fall"))
			{
				Fall();
			}
		}
		else if(Player.OnWall)
		{
			if(Player.Shooting)
			{
				if(!mAnim.IsPlaying("ShootHang"))
				{
					HangShoot();
				}
			}
			else if(!mAnim.IsPlaying("Hang"))
			{
				Hang();
			}
		}
		else if(Player.OnGround)
		{
			if(Player.Moving)
			{
				if(Player.Shooting)
				{
					RunShoot();
				}
				else if(!mAnim.IsPlaying("Run"))
				{
					Run();
				}
			}
			else
			{
				if(Player.Shooting)
				{
					StandShoot();
				}
				else
				{
					bool isPlayingRandom = false;
					for(int i = 0; i < mRandomIdleAnims.Length; i++)
					{
						if(mAnim.IsPlaying(mRandomIdleAnims[i]))
						{
							isPlayingRandom = true;
							break;
						}
					}
					
					// Idle starts only when no random idle is playing, so a random idle is not cut
					// off by the Idle crossfade.
					if(!isPlayingRandom)
					{
						Stand1();
					}
				
					mStillTimer += Time.deltaTime;
				}
			}
		}
		
		
		// If the timer did not change, the player was not standing still, so it resets. On the
		// first still frame, a new wait between 7 and 30 s is drawn. Once that wait is reached
		// (for example, 12 s of standing), the timer resets and a random idle plays.
		if(mStillTimer == pStillTimer)
		{
			mStillTimer = 0f;
		}
		else if(pStillTimer == 0f)
		{
			mIdleWait = Random.Range(7f,30f);
		}
		else if(mStillTimer >= mIdleWait)
		{
			mStillTimer = 0f;
			DoRandomIdle();
		}
		
		mPrevPos = mPos;
	}
	
	void DoRandomIdle()
	{
		if(mRandomIdleAnims.Length > 0)
		{
			// An idle is picked uniformly from the list, and Idle is queued to follow it.
			mAnim.CrossFade(mRandomIdleAnims[Random.Range(0,mRandomIdleAnims.Length)],0.2f,PlayMode.StopAll);
			mAnim.PlayQueued("Idle");
		}
	}
	
	/// <summary>
	/// Records whether the last clip chosen was a shooting clip. Each shoot method cuts in
	/// instantly (fade 0) when coming from a non-shooting clip, and uses its own fade only between
	/// shooting clips.
	/// </summary>
	bool mShooting = false;
	void Run()
	{
		GhostRecorder.AddAnim("Run");
		mAnim.CrossFade("Run",mRunCrossFade);
		mShooting = false;
	}
	
	void Jump()
	{
		GhostRecorder.AddAnim("Jump");
		mAnim.CrossFade("Jump",mJumpCrossFade);
		mShooting = false;
	}
	
	void AirJump()
	{
		GhostRecorder.AddAnim("AirJump");
		mAnim.CrossFade("AirJump",mAirJumpCrossFade);
		mShooting = false;
	}
	
	void Fall()
	{
		GhostRecorder.AddAnim("Fall");
		mAnim["Fall"].time = 0;
		mAnim.CrossFade("Fall",mFallCrossFade,PlayMode.StopAll);
		mShooting = false;
	}
	
	void Up()
	{
		GhostRecorder.AddAnim("Up");
		mAnim["Up"].time = 0;
		mAnim.CrossFade("Up",mUpCrossFade,PlayMode.StopAll);
		mShooting = false;
	}
	
	void Stand1()
	{
		GhostRecorder.AddAnim("Idle");
		mAnim.CrossFade("Idle",mIdleCrossFade);
		mShooting = false;
	}
	
	void Hang()
	{
		GhostRecorder.AddAnim("Hang");
		mAnim.CrossFade("Hang",mHangCrossFade);
		mShooting = false;
	}
	
	void RunShoot()
	{
		GhostRecorder.AddAnim("ShootRun");
		if(mAnim.IsPlaying("Run"))
		{
			// ShootRun copies Run's time and speed so the stride continues without a jump.
			mAnim["ShootRun"].time = mAnim["Run"].time;
		}
		mAnim["ShootRun"].speed = mAnim["Run"].speed;
		mAnim.CrossFade("ShootRun",(mShooting ? mRunShootCrossFade : 0f),PlayMode.StopAll);
		mShooting = true;
	}
	
	void StandShoot()
	{
		GhostRecorder.AddAnim("ShootStand");
		mAnim.CrossFade("ShootStand",(mShooting ? mStandShootCrossFade : 0f));
		mShooting = true;
	}
	
	void FallShoot()
	{
		GhostRecorder.AddAnim("ShootFall");
		mAnim.CrossFade("ShootFall",(mShooting ? mShootFallCrossFade : 0f));
		mShooting = true;
	}
	
	void UpShoot()
	{
		GhostRecorder.AddAnim("ShootUp");
		mAnim.CrossFade("ShootUp",(mShooting ? mShootUpCrossFade : 0f));
		mShooting = true;
	}
	
	void HangShoot()
	{
		GhostRecorder.AddAnim("ShootHang");
		mAnim.CrossFade("ShootHang",(mShooting ? mShootHangCrossFade : 0f));
		mShooting = true;
	}
}
