/*
 * Scrolls the material's texture offset against the object's movement since the last frame, scaled
 * per axis by mScrollDirection and by mSpeedScale.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	public float mSpeedScale = 0.01f;
	public Vector2 mScrollDirection = Vector2.one;
	
	Vector3 mPrevPos;
	Transform mTransform;
	Material mMaterial;

	void Start() {
		mTransform = transform;
		mPrevPos = mTransform.position;
		mMaterial = renderer.material;
	}
	
	void Update () {
		if (Mathf.Approximately(mSpeedScale, 0)) {
			return;
		}

		Vector3 speed = mPrevPos - mTransform.position;
		mPrevPos = mTransform.position;
		
		// Example: moving +2 on x with direction 1 and scale 0.01 gives speed -2, so the offset
		// grows by 0.02.
		mMaterial.mainTextureOffset += new Vector2(speed.x * mScrollDirection.x, speed.y * mScrollDirection.y) * -mSpeedScale;
	}
}
