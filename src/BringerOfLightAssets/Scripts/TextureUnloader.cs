/*
 * Loads a material's main texture, and an optional lightmap, by name through TextureManager when
 * enabled, and clears them when disabled or paused, then asks StateManager to unload and clean
 * after half a second.
 */
using UnityEngine;

public class TextureUnloader : MonoBehaviour
{
	#region Fields

	public Material mMaterial;
	public string mTextureName = string.Empty;
	public string mLightmapName = string.Empty;

	#endregion


	public void OnEnable()
	{
		if (mMaterial == null || mTextureName == string.Empty)
			return;

		// A material that already has a texture is left as it is.
		if (mMaterial.mainTexture != null)
			return;

		mMaterial.mainTexture = TextureManager.GetTexture(mTextureName);

		if (mLightmapName != string.Empty)
			mMaterial.SetTexture("_LightMap", TextureManager.GetTexture(mLightmapName));
	}

	void OnApplicationPause(bool pause)
	{
		// On resume, textures are reloaded only while the object is active.
		if (pause) OnDisable();
		else if (gameObject.active) OnEnable();
	}

	void OnDisable()
	{
		if (mMaterial == null || mTextureName == string.Empty)
			return;

		if (mMaterial.mainTexture == null)
			return;

		mMaterial.mainTexture = null;

		if (mLightmapName != string.Empty)
			mMaterial.SetTexture("_LightMap", null);

		StateManager.UnloadAndCleanSoon(0.5f);
	}
}
