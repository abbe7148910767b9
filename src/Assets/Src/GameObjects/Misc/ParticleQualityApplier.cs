/*
 * Editor-only helper. Ticking mRun makes the next gizmo draw destroy each QualityDisabler found in
 * the scene, except those on objects whose name contains "boost", and then clear the flag.
 */
using UnityEngine;

public class ParticleQualityApplier : MonoBehaviour
{
    public bool mRun = false;


    void OnDrawGizmos()
    {
        if (!mRun)
        {
            return;
        }

        mRun = false;
        QualityDisabler[] qds = FindObjectsOfType(typeof(QualityDisabler)) as QualityDisabler[];
        for (int i = 0; i < qds.Length; i++)
        {
            if (qds[i].name.ToLower().Contains("boost"))
            {
                continue;
            }

            DestroyImmediate(qds[i]);
        }
        Debug.Log("Particle Quality Applier is done.");
    }
}
