/*
 * Enables the shoot button on the first trigger entry only; later entries do nothing.
 */
using UnityEngine;

public class ShootButtonEnableTrigger : MonoBehaviour
{

	private bool Triggered = false;
	
	void OnTriggerEnter(Collider collider)
	{
		if(Triggered){return;}
		
		JumpShootSuppressor.EnableShootButton();
		
		Triggered = true;
	}
	
}
