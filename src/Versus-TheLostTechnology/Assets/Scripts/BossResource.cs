/*
 * Base class for the parts held in a boss's resource list. Each of the four virtual hooks that a
 * subclass does not override only logs that it does nothing, tagged with the frame number and the
 * object name.
 */
using UnityEngine;

public class BossResource : MonoBehaviour
{
	public virtual void Activate()
	{
		UnityEngine.Debug.Log(Time.frameCount + " " + base.name + " --> Activate(): This function does nothing.");
	}

	public virtual void Deactivate()
	{
		UnityEngine.Debug.Log(Time.frameCount + " " + base.name + " --> Deactivate(): This function does nothing.");
	}

	public virtual void ActivateI(int number)
	{
		UnityEngine.Debug.Log(Time.frameCount + " " + base.name + " --> ActivateI(int): This function does nothing.");
	}

	public virtual void ActivateF(float number)
	{
		UnityEngine.Debug.Log(Time.frameCount + " " + base.name + " --> ActivateF(float): This function does nothing.");
	}
}
