/*
 * In low quality mode, switches its object off each time it is enabled. Objects with "boost" in
 * their name are switched off only once, because the component then destroys itself.
 */
using UnityEngine;

public class QualityDisabler : MonoBehaviour
{
    GameObject mGO;
    bool mIsBooster = true;

    void OnEnable()
    {
        if (GlobalAccess.LowQuality)
        {
            if (mGO == null)
            {
                mGO = gameObject;
            }

            // The name check runs only on the first low-quality enable. A non-booster clears the
            // flag so later enables skip it.
            if (mIsBooster)
            {
                if (mGO.name.ToLower().Contains("boost"))
                {
                    Destroy(this);
                }
                else
                {
                    mIsBooster = false;
                }
            }

            mGO.active = false;
        }
    }
}
