/*
 * Once Activate is called, slides mDoor toward a target set at start to its position plus
 * mMaxMove. It moves 5 units per second until within 1 unit.
 */
using UnityEngine;

public class ExitPiece : MonoBehaviour {
	
	public GameObject mDoor;
	private bool mActivated = false;
	public Vector3 mMaxMove = (Vector3.up*5);
	
	void Start()
	{
		// From here on mMaxMove holds a world position rather than an offset.
		mMaxMove += mDoor.transform.position;
	}
	
	void FixedUpdate()
	{
		if(mActivated)
		if(Vector3.Distance(mDoor.transform.position,mMaxMove) > 1f)
		{
			mDoor.transform.position += (mMaxMove-mDoor.transform.position).normalized*5*Time.deltaTime;
		}
	}
	
	public void Activate()
	{
		Debug.Log(Time.frameCount+": Exit activated");
		mActivated = true;
	}
}
