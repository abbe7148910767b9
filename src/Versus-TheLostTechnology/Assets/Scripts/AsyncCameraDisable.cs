/*
 * Keeps this object's camera and audio listener off until StateManager reports the game as loaded.
 * The check runs again each time the component is enabled.
 */
using UnityEngine;

public class AsyncCameraDisable : MonoBehaviour
{
	private Camera mCam;

	private AudioListener mListener;

	private void OnEnable()
	{
		if (this.mCam == null)
		{
			this.mCam = base.camera;
		}
		if (this.mListener == null)
		{
			this.mListener = base.GetComponent<AudioListener>();
		}
		if (!StateManager.GameLoaded)
		{
			this.SetState(false);
		}
		else
		{
			this.SetState(true);
		}
	}

	private void SetState(bool state)
	{
		if (this.mCam != null)
		{
			this.mCam.enabled = state;
		}
		if (this.mListener != null)
		{
			this.mListener.enabled = state;
		}
	}
}
