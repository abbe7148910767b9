using UnityEngine;

/// <summary>
/// Its sole purpose is to set all objects
/// tagged "Lethal" to the "Lethal Bits" layer.
/// </summary>
public class LethalFixer : MonoBehaviour
{
	public bool mDoIt = false;

	// Array for the sake of keeping the inspector open.
	public GameObject[] mGobs = null;

	void OnDrawGizmos()
	{
		if(!mDoIt)
			return;
		// Clearing the flag first makes each tick in the inspector apply once on the next gizmo
		// draw.
		mDoIt = false;

		GameObject[] lethals = GameObject.FindGameObjectsWithTag("Lethal");
		int lethalLayer = LayerMask.NameToLayer("Lethal Bits");
		for(int i = 0; i < lethals.Length; i++)
			lethals[i].layer = lethalLayer;
	}
}
