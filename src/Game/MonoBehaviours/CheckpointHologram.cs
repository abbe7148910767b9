/*
 * Shows a spinning hologram at the checkpoint that was last activated. Activate turns its
 * renderers on and records it in the shared static mLatest. When a hologram is re-enabled, only
 * the one recorded there turns visible again. Update spins the model only while the hologram is
 * active.
 */
using UnityEngine;

public class CheckpointHologram : MonoBehaviour {
	
	bool mActive;
	
	public float mRotationSpeed = 720f;
	
	public Renderer[] mRenderers;
	public Transform mModel;
	
	/// <summary>
	/// Shared by every hologram, so activating one makes it the only one OnEnable brings back.
	/// </summary>
	private static CheckpointHologram mLatest = null;
	
	public void Activate()
	{
		for(int i = 0; i < mRenderers.Length; ++i)
		{
			mRenderers[i].enabled = true;
		}
		mActive = true;
		mLatest = this;
	}
	
	void OnDisable()
	{
		for(int i = 0; i < mRenderers.Length; ++i)
		{
			if(mRenderers[i] != null)
			{
				mRenderers[i].enabled = false;
			}
		}
		mActive = false;
	}
	
	void OnEnable()
	{
		if(this == mLatest)
		{
			mActive = true;
			for(int i = 0; i < mRenderers.Length; ++i)
			{
				mRenderers[i].enabled = true;
			}
		} else {
			for(int i = 0; i < mRenderers.Length; ++i)
			{
				mRenderers[i].enabled = false;
			}
		}
	}
	
	void Update()
	{
		if(!mActive)
			return;
		// The speed is in degrees per second around world up: 720 gives two full turns each
		// second.
		mModel.Rotate(Vector3.up, mRotationSpeed * Time.deltaTime);
	}
}
