/*
 * Each Activate adds mRotation as a further Euler rotation, so repeated calls accumulate.
 * Deactivate restores the world rotation captured in Awake.
 */
using UnityEngine;

public class BossRotate : BossResource
{
	public Vector3 mRotation;

	private Transform mTransform;

	private Quaternion mStartRot;

	private void Awake()
	{
		this.mTransform = base.transform;
		this.mStartRot = this.mTransform.rotation;
	}

	public override void Activate()
	{
		this.mTransform.Rotate(this.mRotation);
	}

	public override void Deactivate()
	{
		this.mTransform.rotation = this.mStartRot;
	}
}
