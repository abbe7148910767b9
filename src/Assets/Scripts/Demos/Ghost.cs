/*
 * Replays a recorded run. Begin parses a '|'-separated record and sets the level name, difficulty
 * and length globally. It fills two curves with the path's x and y, sets clip speeds and queues a
 * list of timed animations. Update then moves the object along the curves and steps through that
 * list. After Begin, playback stays locked until the static FirstUnlock frees the ghost that most
 * recently ran Begin.
 */
using UnityEngine;

/* Format of ghost save
	level name,
	level difficulty
	level length
	recording time
	points list length
	point1,point2,...
	anim speed 1, anim speed 2, ...
	animations count
	animation1,1.71999|animation2,1.63
*/
public class Ghost : MonoBehaviour 
{
	private float mTimer;
	
	public string mGhostFile;
	
	public Animation mAnimation;
	private Transform mTrans;
	private Vector3 mPos;
	
	private bool mLocked = true; 
	
	public AnimationCurve mGhostCurveX;
	public AnimationCurve mGhostCurveY;
	
	private GhostAnimation[] mAnims;
	private int mCurrentAnim;
	private float mAnimTimer;
	
	private static Ghost Local;
	
	public void Begin(string ghostData)
	{
		//GhostManager auto play prevention
		Local = this;
		mLocked = true;
		
		mGhostFile = ghostData;			
		mTrans = transform;
		mPos = Vector3.zero;
		
		string[] args = mGhostFile.Split('|');
		
		string name = args[0];
		LevelDifficulties diff = (LevelDifficulties)int.Parse(args[1]);
		LevelLengths length = (LevelLengths)int.Parse(args[2]);
		
		float time = float.Parse(args[3]);
		
		GlobalAccess.SetLevelName(name);
		GlobalAccess.SetLevelDifficulty(diff);
		GlobalAccess.SetLevelLength(length);
		
		int timesLength = int.Parse(args[4]);
		// Points are spread evenly over the recording time: 2 seconds with 20 points gives keys at
		// 0, 0.1, ... 1.9.
		float segmentTime = time/timesLength;
		
		float at = 0;
		int i = 5;
		string[] points;
		for(;i<timesLength+5;i++)
		{
			points = args[i].Split(',');
			mGhostCurveX.AddKey(at,float.Parse(points[0]));
			mGhostCurveY.AddKey(at,float.Parse(points[1]));
			
			at += segmentTime;
		}
		
		int an = 0;
		// One speed is read per AnimationState in enumeration order, and the index advances even
		// for a null state so the later fields stay aligned.
		foreach(AnimationState state in mAnimation)
		{
			if(state!=null)
				state.speed = float.Parse(args[i]);
			i++;
			an++;
		}
		
		mAnims = new GhostAnimation[int.Parse(args[i++])];
		for(int k = 0; k < mAnims.Length; k++)
		{
			points = args[i].Split(',');
			mAnims[k] = new GhostAnimation(points[0],float.Parse(points[1]));
			i++;
		}
		if(mAnims.Length > 0)
			Animate(mAnims[0].mAnimation);
		
		mPos.x = mGhostCurveX.Evaluate(0);
		mPos.y = mGhostCurveY.Evaluate(0);
		// Starting below zero delays playback by a quarter second after the unlock.
		mTimer = -0.25f;
	}
	
	void Update()
	{
		if(mLocked)
			return;
		
		mTimer += Time.deltaTime;
		mPos.x = mGhostCurveX.Evaluate(mTimer);
		mPos.y = mGhostCurveY.Evaluate(mTimer);
		// The ghost faces yaw 0 when moving to a higher x and yaw 180 when moving to a lower x; no
		// change in x keeps the current facing.
		if(mPos.x > mTrans.position.x)
			mTrans.rotation = Quaternion.Euler(Vector3.up*0);
		else if(mPos.x < mTrans.position.x)
			mTrans.rotation = Quaternion.Euler(Vector3.up*180);
		
		mTrans.position = mPos;
		
		if(mCurrentAnim < mAnims.Length)
		{
			mAnimTimer += Time.deltaTime;
			if(mAnimTimer > mAnims[mCurrentAnim].mPlayTime)
			{
				// Subtracting rather than zeroing carries the overshoot into the next clip's time.
				mAnimTimer -= mAnims[mCurrentAnim].mPlayTime;
				mCurrentAnim++;
				if(mCurrentAnim < mAnims.Length)
				Animate(mAnims[mCurrentAnim].mAnimation);
			}
		}
	}
	
	void Animate(string anim)
	{
		mAnimation.CrossFade(anim,0.07f,PlayMode.StopAll);
	}
	
	public static void FirstUnlock()
	{
		if(Local != null)
			Local.mLocked = false;
	}
}
