/*
 * In the editor, ticking mLoadAllTextures makes the next gizmo draw untick it and call OnEnable on
 * every TextureUnloader beneath this transform.
 */
using UnityEngine;

public class TextureEditorLoader : MonoBehaviour
{
	#region Fields

	public bool mLoadAllTextures = false;

	#endregion

	void OnDrawGizmos()
	{
		if (!mLoadAllTextures)
		{
			return;
		}
		
		mLoadAllTextures = false;
		
		TextureUnloader[] unloaders = transform.GetComponentsInChildren<TextureUnloader>();
		foreach (TextureUnloader t in unloaders)
		{
			t.OnEnable();
		}
	}
}
