/*
 * Lets any code swap the material of the most recently awakened menu background through a static
 * reference cached in Awake.
 */
using UnityEngine;

public class MainMenuBackground : MonoBehaviour {

	private static MainMenuBackground Local = null;

	private Renderer mRenderer = null;

	void Awake()
	{
		Local = this;
		mRenderer = renderer;		// Optimization
	}

	public static void ChangeMaterial(Material material)
	{
		Local.mRenderer.material = material;
	}
}
