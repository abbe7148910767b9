using UnityEngine;

/// <summary>
/// Makes the sub camera render right after this camera has rendered.
/// </summary>
public class CameraSubCall : MonoBehaviour
{
    #region Fields

    public Camera mSubCamera;

    #endregion

    #region Functions

    void OnPostRender()
    {
        if (mSubCamera != null)
            mSubCamera.Render();
    }

    #endregion
}
