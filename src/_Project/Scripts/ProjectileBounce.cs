/*
 * Bouncing projectile type that declares a speed, a bounce count and a target.
 */
using UnityEngine;

public class ProjectileBounce : BProjectile {

	public float mSpeed = 15f;
	public int mBounces = 3;
	
	private Transform mTarget;
}
