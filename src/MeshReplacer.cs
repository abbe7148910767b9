/*
 * Editor tool that, when mReplace is ticked, swaps the shared mesh of each scene MeshFilter whose
 * mesh name matches a setting, optionally also requiring a matching vertex count. Names are
 * compared after removing " Instance". Settings without an override name take their original name
 * from the replacement itself, so they only match meshes with that same name.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

[Serializable]
public class MeshReplaceSetting
{
    public Mesh mReplacement = null;
    public bool mOverrideName = false;
    public string mOriginalName = null;
    public int mOriginalVertCount = -1;
}

/// <summary>
/// Replaces meshes with the specified settings.
/// </summary>
public class MeshReplacer : MonoBehaviour
{
    public MeshReplaceSetting[] mSettings = null;
    public bool mReplace = false;

      /// <summary>
      /// Runs on gizmo drawing; clearing mReplace first makes each replacement pass one-shot.
      /// </summary>
      void OnDrawGizmos()
    {
        if (!mReplace)
            return;
        mReplace = false;

        // If the ovveride name isn't set, just assume the original name is the mesh.
        for (int i = 0; i < mSettings.Length; i++)
            if (!mSettings[i].mOverrideName)
                mSettings[i].mOriginalName = mSettings[i].mReplacement.name;

        MeshFilter[] meshFilters = FindObjectsOfType(typeof(MeshFilter)) as MeshFilter[];
        for (int i = 0, n = meshFilters.Length; i < n; i++)
        {
            if (meshFilters[i].sharedMesh == null)
                continue;

            // A mesh named "Rock Instance" is matched as "Rock".
            string meshName = meshFilters[i].sharedMesh.name.Replace(" Instance", string.Empty);
            for (int s = 0; s < mSettings.Length; s++)
                if ((mSettings[s].mOriginalName.CompareTo(meshName) == 0))
                    if(mSettings[s].mOriginalVertCount <= 0 || 
                        meshFilters[i].sharedMesh.vertexCount == mSettings[s].mOriginalVertCount)
                {
                    meshFilters[i].sharedMesh = mSettings[s].mReplacement;
                    break;
                }
        }
    }
}
