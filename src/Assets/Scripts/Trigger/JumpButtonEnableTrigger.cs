/*
 * Enables the jump button the first time any collider enters this trigger.
 */
using UnityEngine;

public class JumpButtonEnableTrigger : MonoBehaviour
{

	private bool Triggered = false;
	
	void OnTriggerEnter(Collider collider)
	{
		if(Triggered){return;}
		
		JumpShootSuppressor.EnableJumpButton();
		
		Triggered = true;
	}
	
}
