/*
 * Records a run for later replay by Ghost: while active, it samples the player's position every
 * 0.1 seconds and logs each change of animation with how long it played. Begin, End and Save act
 * through the static instance set in Awake, and Save only runs after End. It writes a
 * '|'-separated record in the field order Ghost.Begin reads and hands it to GhostManager.
 */
using UnityEngine;
using System.Collections.Generic;
/*
 * A manager class that logs the user's last ghost so that it can be replayed later.
 * The data is saved as PlayerPrefs for a simple, two-dimensional vector array.
 */
public class GhostRecorder : MonoBehaviour 
{
	private List<Vector3> mPoints = new List<Vector3>();
	
	private List<GhostAnimation> mAnims = new List<GhostAnimation>();
	private float mUpdateTime = 0.1f;
	private float mTimer;
	
	private float mFullTime;
	private float mAnimTimer;
	
	private static GhostRecorder Local;
	
	void Awake()
	{
		Local = this;
		// The object stays inactive until LBegin, so Update takes no samples before recording
		// starts.
		gameObject.active = false;
	}
	void Update()
	{
		if(mStop)
			return;
		mTimer -= Time.deltaTime;
		mFullTime += Time.deltaTime;
		mAnimTimer += Time.deltaTime;
		if(mTimer <= 0)
		{
			Debug.Log("Saved ghost point");
			mPoints.Add(Player.Position);
			// Adding the interval instead of resetting keeps samples on a steady 0.1 s grid
			// despite frame jitter; mTimer starts at 0, so the first sample is taken on the first
			// frame.
			mTimer += mUpdateTime;
		}
	}
	
	private void LBegin()
	{
		mPoints.Clear();
		mAnims.Clear();
		mFullTime = 0;
		mTimer = 0;
		gameObject.active = true;
		Debug.Log(Time.frameCount+": GhostRecording began.");
		mStop = false;
	}
	private static bool mStop = true;
	private void LEnd()
	{
		mStop = true;
		// Closes the last animation's play time, which expects at least one AddAnim call since
		// LBegin.
		Local.mAnims[Local.mAnims.Count-1].mPlayTime = Local.mAnimTimer;
		gameObject.active = false;
	}
	private void LSave()
	{
		if(!mStop)
		{
			Debug.Log(Time.frameCount+": Ghost can't be saved before recording is over.");
			return;
		}
		int count = mPoints.Count;
		string data = GlobalAccess.LevelName+"|"+(int)GlobalAccess.LevelDifficulty+"|"+(int)GlobalAccess.LevelLength+"|";
		data += mFullTime+"|"+count+"|";
		string points = string.Empty;
		for(int i = 0; i < mPoints.Count; i++)
		{
			// Only x and y are written; z is dropped.
			points += mPoints[i].x + ","+mPoints[i].y +"|";
		}
		data += points;
		
		count = AnimationHandler.Local.mAnimSpeeds.Length;
		for(int i = 0; i < count; i++)
			data += AnimationHandler.Local.mAnimSpeeds[i] + "|";
		
		count = mAnims.Count;
		data += count + "|";
		for(int i = 0; i < count; i++)
		{
			data += mAnims[i].mAnimation+",";
			data += mAnims[i].mPlayTime + "|";
		}
		
		GhostManager.AddGhost(data);		
		
		mPoints.Clear();
		mAnims.Clear();
	}
	
	
	public static void Begin()
	{
		if(Local != null)
			Local.LBegin();
	}
	
	public static void End()
	{
		if(Local != null)
			Local.LEnd();
	}
	
	public static void Save()
	{
		if(Local != null)
			Local.LSave();
	}
	
	public static void AddAnim(string anim)
	{
		if(Local == null)
			return;
		
		if(Local.mAnims.Count > 0)
		{
			// A repeat of the current animation is ignored, so one entry spans the whole run of
			// that clip.
			if(anim == Local.mAnims[Local.mAnims.Count-1].mAnimation)
				return;
			Local.mAnims[Local.mAnims.Count-1].mPlayTime = Local.mAnimTimer;
		}
		
		Local.mAnimTimer = 0;
		Local.mAnims.Add(new GhostAnimation(anim));
	}
}
