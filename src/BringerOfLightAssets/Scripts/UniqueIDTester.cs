/*
 * Shows GlobalAccess.UniqueID on a button near the screen's top right; pressing it destroys this
 * object.
 */
using UnityEngine;

public class UniqueIDTester : MonoBehaviour
{

	private string mID;

	private void Awake()
	{
		mID = "Unique ID\n\n" + GlobalAccess.UniqueID;
	}

	private void OnGUI()
	{
		if (GUI.Button(new Rect(Screen.width - 400, 100, 400, 100), mID))
			Destroy(gameObject);
	}
}
