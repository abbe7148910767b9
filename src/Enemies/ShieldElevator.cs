/*
 * An elevator that raises a shield while moving forward: it plays mSFX, enables mActiveOnTransit
 * and disables mInactiveOnTransit. Stopping reverses all three.
 */
using UnityEngine;

public class ShieldElevator : Elevator {
	
	public GameObject[] mActiveOnTransit;
	public GameObject[] mInactiveOnTransit;
	public AudioSource mSFX;
	
	void Deactivate()
	{
		SetShieldState(false);
	}
	
	void OnEnable()
	{
		// Invoke finds the method by name, so renaming Deactivate would silently stop this shield
		// reset after enabling.
		Invoke("Deactivate", 0.05f);
	}
	
	protected override void Move(bool forward)
	{
		base.Move(forward);
		// Moving backward leaves the shield state unchanged.
		if (forward)
			SetShieldState(true);
	}
	
	protected override void Stop()
	{
		base.Stop();
		SetShieldState(false);
	}
	
	void SetShieldState(bool state)
	{
		if (state && !mSFX.isPlaying)
		{	
			mSFX.Play();
		}	
		else if (!state && mSFX.isPlaying)
		{	
			mSFX.Stop();
		}
		
		for (int i = 0; i < mActiveOnTransit.Length; i++)
		{
			mActiveOnTransit[i].active = state;
		}
		for (int i = 0; i < mInactiveOnTransit.Length; i++)
		{
			mInactiveOnTransit[i].active = !state;
		}	
	}
}
