/*
 * Moves the last joint of a chain toward the player's position over and over, and fits bone
 * objects between the joints. Update advances a shared timer. When the timer reaches 1, Create
 * picks a new clamped target and a speed. HandleJoints then lerps the end joint and spreads the
 * inner joints in a zigzag, and HandleBones places each bone from the joints' new positions. Start
 * must run before Create, because it sets the clamping range.
 */
using System;
using UnityEngine;

public class AGSystem : MonoBehaviour
{
	public Transform[]	mJoints;
	public Transform[]	mBones;
	/// <summary>
	/// Each entry links a bone to two joints: x is the index into mBones, y is the joint the bone
	/// starts at and z is the joint it ends at. The floats are cast to int, so they must hold whole
	/// numbers within the array bounds.
	/// </summary>
	public Vector3[] mBoneJointConnection;
	
	protected Vector3[] BJC
	{
		get{return mBoneJointConnection;}
	}
	
	public float	mBoneLength			= 2.0f;
	public float	mSpeed				= 2.0f;
	
	protected float	mMinLength;
	protected float	mMaxLength;
	
	protected Vector3 mStart;
	protected Vector3 mTarget;
	/// <summary>
	/// Starting at 1 makes the first Update call Create at once, rather than lerping between two
	/// unset vectors.
	/// </summary>
	protected float	mTimer				= 1.0f;
	/// <summary>
	/// Create sets this to mSpeed divided by the length of the move.
	/// </summary>
	protected float	mCurrentSpeed		= 2.0f;
	
	void Start()
	{
		// Example: mBoneLength 2 with 4 bones gives a reach of 8 and a minimum of 2.
		mMaxLength = mBoneLength * (float)mBones.Length;
		mMinLength = mMaxLength / 4.0f;
	}
	
	void Update()
	{
		if (Player.Dead)
			return;
		if(mJoints.Length < 2)
			return;
		
		// Because mCurrentSpeed is mSpeed divided by the distance, the end joint moves at about
		// mSpeed units per second. A distance of 4 at speed 2 adds 0.5 per second, so the move
		// takes 2 seconds.
		mTimer += Time.deltaTime * mCurrentSpeed;
		if( mTimer >= 1.0f	)
		{
			Create( Player.Position );
			// The timer is reset before HandleJoints runs, so the lerp factor starts again from
			// the new mStart.
			mTimer = 0;
		}
		
		HandleJoints();
		HandleBones();
	}
	
	protected void HandleJoints()
	{
		// Joint 0 never moves here. Only the last joint is driven, and the inner joints are worked
		// out from it below.
		mJoints[mJoints.Length-1].position = Vector3.Lerp(mStart,mTarget,mTimer);
		
		// With only two joints there are no inner joints to place.
		if (mJoints.Length <= 2)
			return;
		
		Vector3 delta = mJoints[mJoints.Length-1].position - mJoints[0].position;
		float magnitude = delta.magnitude;
		float spacing = magnitude / (mJoints.Length - 1);
		// The zigzag shrinks as the chain stretches. With mBoneLength 2, a reach of 8 and a span
		// of 4, the offset is 2 × (1 − 0.5) = 1. At full reach it is 0.
		float offset = mBoneLength * (1.0f - (magnitude / mMaxLength));
		
		
		delta.Normalize();
		
		// Crossing with Vector3.back gives a direction at right angles to the chain in the XY
		// plane, which is used as the sideways push.
		Vector3 up = Vector3.Cross(delta, Vector3.back);
		for( int i = 1; i< mJoints.Length - 1; i++)
		{
			// Inner joints are spaced evenly along the straight line from joint 0 to the end
			// joint. Odd indices are then pushed along up and even indices against it.
			mJoints[i].position = mJoints[0].position + spacing * i * delta;
			mJoints[i].position += up * offset * ((i % 2)==1 ? 1 : -1);
		}
	}
	
	protected void HandleBones()
	{
		if(mJoints.Length < 2)
			return;
		
		for( int i = 0; i < mBoneJointConnection.Length; i++)
		{
			Vector3 delta = mJoints[(int)BJC[i].z].position - mJoints[(int)BJC[i].y].position;
			float magnitude = delta.magnitude;
			// Halving gives the vector from the start joint to the midpoint, so each bone is
			// centred between its two joints and faces along them.
			delta /= 2.0f;
			mBones[(int)BJC[i].x].position = mJoints[(int)BJC[i].y].position + delta;
			mBones[(int)BJC[i].x].rotation = Quaternion.LookRotation( delta );

			
			Vector3 scale = mBones[(int)BJC[i].x].localScale;
			// Only the local z axis is stretched, to the joint distance minus 0.5. The x and y
			// scale stay as they were.
			scale.z = magnitude - 0.5f;
			mBones[(int)BJC[i].x].localScale = scale;
			
			
		}
	}
	
	protected void Create ( Vector3 target )
	{
		// Both checks use the distance before clamping. A target farther than mMaxLength is pulled
		// in along the same direction. With a reach of 8, a target 10 away ends up 8 from joint 0.
		// A target nearer than mMinLength is pushed out to mMinLength.
		float dist = Vector3.Distance(target, mJoints[0].position);
		if(dist > mMaxLength)
		{
			target -= mJoints[0].position;
			target = mJoints[0].position + target.normalized * mMaxLength;
		}
		
		if ( dist < mMinLength )
		{
			target -= mJoints[0].position;
			target = mJoints[0].position + target.normalized * mMinLength;
		}
			
		// The new move starts from wherever the end joint is now, so retargeting does not make it
		// jump.
		mStart = mJoints[mJoints.Length-1].position;
		mTarget = target;
		
		mCurrentSpeed = mSpeed / (mStart - mTarget).magnitude;
		
	}
}
