using System;
using UnityEngine;

/// <summary>
/// Moves a transform in a straight line to one of mDestinations, using its own transform if none is
/// assigned. Progress grows by mMoveSpeed per second, so a move lasts 1/mMoveSpeed seconds: speed 2
/// takes half a second. Activate picks a random destination and ActivateI a given one. ActivateF
/// only changes the speed for later frames.
/// </summary>
public class BossMover : BossResource
{
	public Transform[] mDestinations;

	public Transform mTransform;

	public float mMoveSpeed = 5f;

	private Vector3 mStart;

	private Vector3 mTarget;

	private float mMoveTimer;

	private bool mDone = true;

	private void Awake()
	{
		if (this.mTransform == null)
		{
			this.mTransform = base.transform;
		}
		this.mStart = this.mTransform.position;
		this.mDone = true;
	}

	private void Update()
	{
		if (this.mDone)
		{
			return;
		}
		if (this.mMoveSpeed == 0f)
		{
			// Speed zero jumps to the target in one frame instead of never finishing.
			this.mMoveTimer = 1f;
		}
		else
		{
			this.mMoveTimer += Time.deltaTime * this.mMoveSpeed;
		}
		this.mTransform.position = Vector3.Lerp(this.mStart, this.mTarget, this.mMoveTimer);
		if (this.mMoveTimer >= 1f)
		{
			this.mDone = true;
		}
	}

	public override void ActivateI(int number)
	{
		if (number < 0 || number >= this.mDestinations.Length)
		{
			UnityEngine.Debug.LogError(Time.frameCount + ": Destination-index out of range.");
		}
		else
		{
			this.mDone = false;
			this.mStart = this.mTransform.position;
			this.mTarget = this.mDestinations[number].position;
			this.mMoveTimer = 0f;
		}
	}

	public override void ActivateF(float speed)
	{
		this.mMoveSpeed = speed;
	}

	public override void Activate()
	{
		this.mDone = false;
		this.mStart = this.mTransform.position;
		this.mTarget = this.mDestinations[UnityEngine.Random.Range(0, this.mDestinations.Length)].position;
		this.mMoveTimer = 0f;
	}
}
