/*
 * Relocates mObject to a random point inside one of several target volumes, either instantly or by
 * a linear slide. Optional emitters fire at the start position and when the slide ends. With
 * mCheckCollision set, candidates that overlap colliders in the masked layer are rerolled. Update
 * advances the slide.
 */
using System;
using UnityEngine;

public class BossRandomAreaMove : BossResource
{
	public Transform mObject;

	public Transform[] mTargets;

	public bool mCheckCollision;

	public float mCollisionCheckSize = 1f;

	private Vector3 mStartPos;

	private Vector3 mTarget;

	public ParticleEmitter mStartMoveEmitter;

	public float mTransitionTime = 1f;

	public ParticleEmitter mEndMoveEmitter;

	private Transform mSMETrans;

	private Transform mEMETrans;

	private float mTimer;

	private bool mActive;

	private void Awake()
	{
		if (this.mTransitionTime > 0f)
		{
			// From here on the field holds a rate: 2 seconds becomes 0.5, so the timer reaches 1
			// after 2 seconds. A zero or negative value is left as it is and makes moves instant.
			this.mTransitionTime = 1f / this.mTransitionTime;
		}
		if (this.mStartMoveEmitter != null)
		{
			this.mSMETrans = this.mStartMoveEmitter.transform;
		}
		if (this.mEndMoveEmitter != null)
		{
			this.mEMETrans = this.mEndMoveEmitter.transform;
		}
	}

	public override void Activate()
	{
		this.mTarget = this.GetRandomPosition();
		if (this.mStartMoveEmitter != null)
		{
			this.mSMETrans.position = this.mObject.position;
			this.mStartMoveEmitter.Emit();
		}
		if (this.mTransitionTime > 0f)
		{
			this.mTimer = 0f;
			this.mStartPos = this.mObject.position;
			this.mActive = true;
		}
		else
		{
			this.mObject.position = this.mTarget;
			if (this.mEndMoveEmitter != null)
			{
				this.mEMETrans.position = this.mObject.position;
				this.mEndMoveEmitter.Emit();
			}
		}
	}

	private Vector3 GetRandomPosition()
	{
		// With no targets the object stays where it is.
		if (this.mTargets.Length <= 0)
		{
			UnityEngine.Debug.Log(Time.frameCount + ": No targets.");
			return this.mObject.position;
		}
		int index = UnityEngine.Random.Range(0, this.mTargets.Length);
		// Each axis offset is a random fraction between -1 and 1 of the target's world scale. A
		// target scaled (4,1,2) yields points up to 4 units away on x, 1 on y and 2 on z.
		Vector3 position = this.mTargets[index].position + Vector3.Scale(this.mTargets[index].lossyScale, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)));
		if (this.mCheckCollision)
		{
			int layerMask = 2048;
			int tries = 0;
			// After 20 rerolls the search stops and the current position is returned, so the
			// object does not move.
			while (Physics.CheckSphere(position, this.mCollisionCheckSize, layerMask) && tries < 20)
			{
				index = UnityEngine.Random.Range(0, this.mTargets.Length);
				position = this.mTargets[index].position + Vector3.Scale(this.mTargets[index].lossyScale, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)));
				tries++;
			}
			if (tries >= 20)
			{
				UnityEngine.Debug.Log(Time.frameCount + ": Could not find a free target.");
				return this.mObject.position;
			}
		}
		return position;
	}

	public override void ActivateF(float number)
	{
		// The argument is a duration in seconds and is turned into a rate as in Awake. Zero gives
		// an instant move.
		if (number != 0f)
		{
			this.mTransitionTime = 1f / number;
		}
		else
		{
			this.mTransitionTime = 0f;
		}
		this.Activate();
	}

	public override void Deactivate()
	{
		this.mActive = false;
	}

	private void Update()
	{
		if (!this.mActive)
		{
			return;
		}
		this.mTimer += Time.deltaTime * this.mTransitionTime;
		// The last frame is clamped to 1 so the object lands exactly on the target, and Update
		// stops moving it.
		if (this.mTimer >= 1f)
		{
			this.mTimer = 1f;
			this.mActive = false;
			if (this.mEndMoveEmitter != null)
			{
				this.mEMETrans.position = this.mObject.position;
				this.mEndMoveEmitter.Emit();
			}
		}
		this.mObject.position = Vector3.Lerp(this.mStartPos, this.mTarget, this.mTimer);
	}

	private void OnDrawGizmos()
	{
		if (this.mTargets == null)
		{
			return;
		}
		for (int i = 0; i < this.mTargets.Length; i++)
		{
			// An editor guide only, drawing a sphere sized by the target's largest scale
			// component.
			Gizmos.DrawWireSphere(this.mTargets[i].position, Mathf.Max(new float[]
			{
				this.mTargets[i].lossyScale.x,
				this.mTargets[i].lossyScale.y,
				this.mTargets[i].lossyScale.z
			}));
		}
	}
}
