using UnityEngine;

// This file is called BackgroundFlipper.cs but flips any material
public class BackgroundFlipper : MonoBehaviour {
	
	public bool canFlipHor = true;
	public bool canFlipVer = true;

	// Use this for initialization
	void Start () {
		Vector3 scale = transform.localScale;
		
		// Each enabled axis draws one seed value, so the flips repeat for the same seed.
		if(canFlipHor)
			scale.x *= (GenerationTable.GetSeedInt()%2 == 0 ? 1 : -1);
		
		if(canFlipVer)
			scale.z *= (GenerationTable.GetSeedInt()%2 == 0 ? 1 : -1);

		transform.localScale = scale;
	}
}
