/*
 * Moves to the main camera, puts every Background under the camera, moves the remaining children
 * under GenerationTable.Root, then destroys itself.
 */
using UnityEngine;

public class BackgroundCollection : MonoBehaviour {
	
	void Awake() {
		Transform trans = transform;
		
		if (Camera.main) {
			trans.position = Camera.main.transform.position;
			
			Background[] bgs = trans.GetComponentsInChildren<Background>();
			for(int i = 0; i < bgs.Length; i++)
				bgs[i].transform.parent = Camera.main.transform;
		}
		
		// Each reparent removes child 0, so the loop drains all children.
		while(trans.GetChildCount() > 0)
			trans.GetChild(0).parent = GenerationTable.Root;
		Destroy(gameObject);
	}
}
