/*
 * Moves and rotates each object in mObjects to the pose of the matching entry in mTargets, either
 * instantly or over mTransitionTime seconds shaped by mTransitionCurve. For each object, mIsLocal
 * chooses local or world space, and objects beyond the end of mIsLocal use world space. Activate
 * records the start poses, and Update blends them toward the targets' current poses.
 */
using UnityEngine;

public class BossTransformGroup : BossResource
{
	public Transform[] mObjects;

	public Transform[] mTargets;

	public bool[] mIsLocal;

	public AnimationCurve mTransitionCurve = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f),
		new Keyframe(1f, 1f)
	});

	public float mTransitionTime = 1f;

	private Vector3[] mStartPos;

	private Quaternion[] mStartRot;

	private float mTimer;

	private bool mActive;

	private float mResult;

	private void Awake()
	{
		if (this.mTransitionTime != 0f)
		{
			// Converted to a rate: a 0.5 second transition becomes 2, so the timer reaches 1 after
			// half a second. Zero means instant.
			this.mTransitionTime = 1f / this.mTransitionTime;
		}
	}

	public override void Activate()
	{
		if (this.mTransitionTime != 0f)
		{
			this.mTimer = 0f;
			// The start arrays are reallocated on each activation to follow the length of
			// mObjects, and mTargets must be at least as long.
			this.mStartPos = new Vector3[this.mObjects.Length];
			this.mStartRot = new Quaternion[this.mObjects.Length];
			for (int i = 0; i < this.mObjects.Length; i++)
			{
				if (i < this.mIsLocal.Length && this.mIsLocal[i])
				{
					this.mStartPos[i] = this.mObjects[i].localPosition;
					this.mStartRot[i] = this.mObjects[i].localRotation;
				}
				else
				{
					this.mStartPos[i] = this.mObjects[i].position;
					this.mStartRot[i] = this.mObjects[i].rotation;
				}
			}
			this.mActive = true;
		}
		else
		{
			for (int j = 0; j < this.mObjects.Length; j++)
			{
				if (j < this.mIsLocal.Length && this.mIsLocal[j])
				{
					this.mObjects[j].localPosition = this.mTargets[j].localPosition;
					this.mObjects[j].localRotation = this.mTargets[j].localRotation;
				}
				else
				{
					this.mObjects[j].position = this.mTargets[j].position;
					this.mObjects[j].rotation = this.mTargets[j].rotation;
				}
			}
		}
	}

	public override void ActivateF(float number)
	{
		// The argument is a duration in seconds, converted as in Awake; zero snaps the objects at
		// once.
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
		if (this.mTimer >= 1f)
		{
			// The last frame is clamped to 1 so the objects end on the curve's final value, and
			// Update then stops.
			this.mTimer = 1f;
			this.mActive = false;
		}
		// The curve maps the 0-to-1 progress to the blend factor, and Vector3.Lerp and
		// Quaternion.Lerp clamp that factor to 0..1.
		this.mResult = this.mTransitionCurve.Evaluate(this.mTimer);
		for (int i = 0; i < this.mObjects.Length; i++)
		{
			if (i < this.mIsLocal.Length && this.mIsLocal[i])
			{
				this.mObjects[i].localPosition = Vector3.Lerp(this.mStartPos[i], this.mTargets[i].localPosition, this.mResult);
				this.mObjects[i].localRotation = Quaternion.Lerp(this.mStartRot[i], this.mTargets[i].localRotation, this.mResult);
			}
			else
			{
				this.mObjects[i].position = Vector3.Lerp(this.mStartPos[i], this.mTargets[i].position, this.mResult);
				this.mObjects[i].rotation = Quaternion.Lerp(this.mStartRot[i], this.mTargets[i].rotation, this.mResult);
			}
		}
	}
}
