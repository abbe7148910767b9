// Stand-in for EZGUI's EZScreenPlacement (EZGUI is not rebuilt here).
using UnityEngine;

public class EZScreenPlacement : MonoBehaviour
{
	public Camera renderCamera;
	public Vector3 screenPos;

	// screenPos: pixels from the screen's bottom-left corner, z the distance from the camera.
	public void PositionOnScreen()
	{
		Camera cam = renderCamera != null ? renderCamera : Camera.main;
		if (cam != null) transform.position = cam.ScreenToWorldPoint(screenPos);
	}
}
