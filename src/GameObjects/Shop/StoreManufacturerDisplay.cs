/*
 * Keeps the first instance as a static singleton, hidden on Awake. SetManufacturer picks a
 * renderer texture from a name. The first listed name fragment found, ignoring case, selects its
 * texture slot; otherwise slot 5 is used, and with no suitable slot the renderer is hidden.
 */
using System;
using UnityEngine;

public class StoreManufacturerDisplay : MonoBehaviour
{
    public Texture[] mManufacturers;

    public static StoreManufacturerDisplay Instance { get; private set; }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Later instances leave Instance unchanged and stay active.
            Instance.gameObject.active = false;
        }
    }

    public GameObject SetManufacturer(string iName)
    {
        // Order matters: a name holding two fragments uses the earlier one. A match whose slot is
        // missing falls through to later checks.
        if (iName.ToLower().Contains("drauger") && mManufacturers.Length > 0)
        {
            renderer.material.mainTexture = mManufacturers[0];
        }
        else if (iName.ToLower().Contains("rengric") && mManufacturers.Length > 1)
        {
            renderer.material.mainTexture = mManufacturers[1];
        }
        else if (iName.ToLower().Contains("maqwuian") && mManufacturers.Length > 2)
        {
            renderer.material.mainTexture = mManufacturers[2];
        }
        else if (iName.ToLower().Contains("orbus") && mManufacturers.Length > 3)
        {
            renderer.material.mainTexture = mManufacturers[3];
        }
        else if (iName.ToLower().Contains("galagic") && mManufacturers.Length > 4)
        {
            renderer.material.mainTexture = mManufacturers[4];
        }
        else if (mManufacturers.Length > 5)
        {
            // The sixth texture is the fallback when no fragment matched or its slot was missing.
            renderer.material.mainTexture = mManufacturers[5];
        }
        else
        {
            // This runs when too few textures exist, for example with an empty array. The renderer
            // is disabled rather than showing a stale texture.
            renderer.enabled = false;
        }

        return gameObject;
    }
}
