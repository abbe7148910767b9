using UnityEngine;

// This file is called BackgroundFlipper.cs but flips any material
public class BackgroundFlipper : MonoBehaviour {
	
	public bool canFlipHor = true;
	public bool canFlipVer = true;

	// Use this for initialization
	void Start () {
		Vector3 v3 = transform.localScale;
		
		if(canFlipHor)
			v3.x *= (GenerationTable.GetSeedInt()%2 == 0 ? 1 : -1);
		
		if(canFlipVer)
			v3.z *= (GenerationTable.GetSeedInt()%2 == 0 ? 1 : -1);

		transform.localScale = v3;
	}
}
