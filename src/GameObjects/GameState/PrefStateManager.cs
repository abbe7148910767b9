/*
 * Keeps the single registry of PrefState components and a per-frame cache of PlayerPrefs lookups.
 * CheckResult reads each key once per frame and treats only 1 as true. LateUpdate empties the
 * cache so the next frame reads again, and ForceUpdate empties it at once before updating every
 * registered state.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefStateManager : MonoBehaviour 
{
    private PrefState[] mStaters;
    private Dictionary<string, bool> mResults;
    private static PrefStateManager Local;

    void Awake()
    {
        // If several managers exist, the last one to run Awake becomes Local.
        Local = this;
        mStaters = new PrefState[0];
        mResults = new Dictionary<string, bool>();
    }

    public static void Register( PrefState stater)
    {
        // Dereferences Local, so a manager must already exist when this is called.
        Local.LRegister(stater);
    }

    private void LRegister(PrefState stater)
    {
        // Grows the array by one on each registration, keeping the earlier entries in order.
        PrefState[] retunier = new PrefState[mStaters.Length + 1];
        for (int i = 0; i < mStaters.Length; i++)
        {
            retunier[i] = mStaters[i];
        }
        retunier[mStaters.Length] = stater;
        mStaters = retunier;
    }

    // forces all states to be evaluated
    public static void ForceUpdate()
    {
        // Clearing first makes the updates below read PlayerPrefs again instead of values cached
        // earlier this frame.
        Local.mResults.Clear();
        for (int i = 0; i < Local.mStaters.Length; i++)
        {
            Local.mStaters[i].UpdateState();
        }
    }

    void LateUpdate()
    {
        if (mResults.Count > 0)
        {
            mResults.Clear();
        }
    }

    public static bool CheckResult(string pref)
    {
        if (Local == null)
        {
            // Without a manager, each call reads PlayerPrefs directly. A missing key reads as 0,
            // which gives false.
            return PlayerPrefs.GetInt(pref) == 1;
        }

        if (!Local.mResults.ContainsKey(pref))
        {
            Local.mResults.Add(pref, PlayerPrefs.GetInt(pref) == 1);
        }
        return Local.mResults[pref];
    }
}
