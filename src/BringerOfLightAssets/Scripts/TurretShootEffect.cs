/*
 * Base turret shoot effect whose Shoot does nothing until a subclass overrides it.
 */
using UnityEngine;

public class TurretShootEffect : MonoBehaviour
{
	public float mTiming;
	public bool EffectDone { get; set; }

	void Awake()
	{
		EffectDone = false;
	}

	public virtual void Shoot()
	{

	}
}
