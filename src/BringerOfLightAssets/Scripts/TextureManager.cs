/*
 * Loads textures from Resources by name, first swapping the name for a registered replacement path
 * when one exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureManager
{
	#region Fields

	private static Dictionary<string, string> mReplacements = new Dictionary<string, string>();

	#endregion


	public static void ClearReplacements()
	{
		mReplacements.Clear();
	}

	/// <summary>
	/// Registering the same original name again keeps only the latest replacement.
	/// </summary>
	public static void AddReplacement(string original, string replacement)
	{
		if (mReplacements.ContainsKey(original))
			mReplacements[original] = replacement;
		else
			mReplacements.Add(original, replacement);
	}

	public static Texture GetTexture(string textureName)
	{
		if (mReplacements.ContainsKey(textureName))
			return Resources.Load(mReplacements[textureName]) as Texture;
		else
			return Resources.Load(textureName) as Texture;
	}
}
