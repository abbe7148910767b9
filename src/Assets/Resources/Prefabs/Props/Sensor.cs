/*
 * Base sensor whose Check always returns false; subclasses override Check, and NeoState combines
 * the results.
 */
using UnityEngine;

public class Sensor : MonoBehaviour 
{
	public virtual bool Check ()
	{
		return false;
	}
}
