/*
 * Pushes the player with mForce on every physics step it stays inside the trigger.
 */
using UnityEngine;

public class BoosterConstant : MonoBehaviour {
	
	public Vector3 mForce = (Vector3.up*5);
	
	void OnTriggerStay(Collider other)
	{
		if(other.gameObject.layer == GlobalAccess.PlayerLayer)
		{
			other.gameObject.GetComponent<Rigidbody>().AddForce(mForce);
		}
	}
}
