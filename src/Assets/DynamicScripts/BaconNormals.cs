/*
 * Scrolls the normal map (_BumpMap) offset by mOffsetDir per second, and removes itself when there
 * is no renderer or material.
 */
using UnityEngine;

public class BaconNormals : MonoBehaviour {
	
	Material mMat;
	
	public Vector2 mOffsetDir = Vector2.up;
	
	void Awake(){
		Initiate();
	}
	public void Initiate(){
		
		if(renderer == null){
			Destroy(this);
			return;
		}
		
		mMat = renderer.material;
		if(mMat == null){
			Destroy(this);
			return;
		}
	}
	void Update () {
		
		Vector2 offset = Time.time*mOffsetDir;
		// The offset comes from total time, so each axis is wrapped into [0,1); for example, 2.3
		// becomes 0.3.
		offset.x = Mathf.Repeat(offset.x,1);
		offset.y = Mathf.Repeat(offset.y,1);
		
		mMat.SetTextureOffset("_BumpMap",offset);
	}
}
