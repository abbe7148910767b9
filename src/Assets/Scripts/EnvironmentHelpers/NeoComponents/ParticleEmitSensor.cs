/*
 * Every frame, turns particle emission on only while a collider on mLayerMask overlaps a sphere of
 * mRadius at this object.
 */
using UnityEngine;

public class ParticleEmitSensor : MonoBehaviour
{
	ParticleSystem mParticleSystem = null;
	Transform mTrans = null;
	public float mRadius = 0.0f;
	public LayerMask mLayerMask = 0;
	
	void Start ()
	{
		mTrans = transform;
		mParticleSystem = GetComponent<ParticleSystem>();
	}
	
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position, mRadius);
	}
	
	void Update ()
	{
		mParticleSystem.enableEmission = Physics.CheckSphere(mTrans.position, mRadius, mLayerMask);
	}
}
