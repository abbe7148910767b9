/*
 * Keeps static lists of renderers and objects that make up the player visuals, so any code can
 * hide or show them together. AddGFX and AddGO append entries. Hide and Show toggle renderer flags
 * and recursive activation. Clear destroys only the registered objects and empties that list,
 * leaving renderers registered.
 */
using UnityEngine;

public class PlayerGFX : MonoBehaviour {

    /// <summary>
    /// Both lists start empty, so Hide or Show before any registration simply loops zero times.
    /// </summary>
    private static Renderer[] mRenderers = new Renderer[0];
    private static GameObject[] mGOs = new GameObject[0];

    public static void Hide()
    {
        for (int i = 0; i < mRenderers.Length; i++)
        {
            if (mRenderers[i] != null)
            {
                mRenderers[i].enabled = false;
            }
        }

        for (int i = 0; i < mGOs.Length; i++)
        {
            // Unlike the renderer loop, this loop does not skip null entries.
            mGOs[i].SetActiveRecursively(false);
        }
    }

    public static void Show()
    {
        for (int i = 0; i < mRenderers.Length; i++)
        {
            if (mRenderers[i] != null)
            {
                mRenderers[i].enabled = true;
            }
        }

        for (int i = 0; i < mGOs.Length; i++)
        {
            mGOs[i].SetActiveRecursively(true);
        }
    }

    public static void AddGFX(Renderer rend)
    {
        // Each add copies into a new array one longer; for example, 3 entries become a 4-slot
        // array with the new one last.
        Renderer[] retunier = new Renderer[mRenderers.Length + 1];
        for (int i = 0; i < mRenderers.Length; i++)
        {
            retunier[i] = mRenderers[i];
        }
        retunier[mRenderers.Length] = rend;
        mRenderers = retunier;
    }

    public static void AddGO(GameObject go)
    {
        GameObject[] retunier = new GameObject[mGOs.Length + 1];
        for (int i = 0; i < mGOs.Length; i++)
        {
            retunier[i] = mGOs[i];
        }
        retunier[mGOs.Length] = go;
        mGOs = retunier;
    }

    public static void Clear()
    {
        for (int i = 0; i < mGOs.Length; i++)
        {
            if (mGOs[i] != null)
            {
                // Destroy takes effect at the end of the frame, so until then the object remains
                // under the name "deleted".
                mGOs[i].name = "deleted";
                Destroy(mGOs[i]);
            }
        }
        mGOs = new GameObject[0];
    }
}
