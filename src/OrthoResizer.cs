/*
 * Stretches this object's x scale to the camera's aspect ratio once at Start, leaving y and z at
 * 1.
 */
using UnityEngine;

public class OrthoResizer : MonoBehaviour {
    public Camera VirtualScreenCamera;
	void Start () {
        Vector3 newOrthoGUIScale = new Vector3(1f,1f,1f);
        newOrthoGUIScale.x = VirtualScreenCamera.aspect;
        
        this.transform.localScale = newOrthoGUIScale;
	}
}
