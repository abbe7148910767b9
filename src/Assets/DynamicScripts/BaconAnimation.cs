/*
 * Scrolls the renderer's main texture offset by mOffsetDir per second, and removes itself when
 * there is no renderer or material.
 */
using UnityEngine;

public class BaconAnimation : MonoBehaviour {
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
		mMat.mainTextureOffset += mOffsetDir*Time.deltaTime;
	}
}
