/*
 * Adds itself to BoesManager's marker list on Awake, tagging a spot by mType.
 */
using UnityEngine;

public class BoesMarker : MonoBehaviour 
{
	public int mType;
	
	void Awake()
	{
		BoesManager.RegisterMarker(this);
	}
}
