/*
 * Component whose Awake is empty; it holds no state or behaviour of its own.
 */
using UnityEngine;

public class MainBackground : MonoBehaviour {

	void Awake()
	{
		
	}

}
