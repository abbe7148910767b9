/*
 * Applies special modes for a level. LCreate clears the active list and music override, runs every
 * always-on mode, then checks each optional mode against the lowercased level name and gathers
 * their generation changes. Matching modes register themselves through AddMode. GetModeList
 * reports each optional mode's first trigger if it is unlocked in PlayerPrefs, and "?????"
 * otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialModes : MonoBehaviour
{
    public SpecialMode[] mAlwaysModes;
    public SpecialMode[] mModes;

    private static SpecialModes Local;
    /// <summary>
    /// Static, so the list outlives any one instance. It is cleared at the start of each Create.
    /// </summary>
    private static List<string> mCurrentModes = new List<string>();

    public static AudioClip MusicOverride { get; set; }

    void Awake()
    {
        Local = this;
    }

    SMResult[] LCreate()
    {
        mCurrentModes.Clear();

        for (int i = 0; i < mAlwaysModes.Length; i++)
        {
            mAlwaysModes[i].Create();
        }
       

        // Reset after the always-on modes and before the checks, so only matched optional modes
        // set it. With several matches, the last one in mModes order wins.
        MusicOverride = null;

        List<SMResult> results = new List<SMResult>();
        string lName = GlobalAccess.LevelName.ToLower();

        for (int i = 0; i < mModes.Length; i++)
        {
            results.AddRange(mModes[i].Check(lName));
        }

        return results.ToArray();
    }

    public static SMResult[] Create()
    {
        if (Local == null)
        {
            // Without a manager, no changes are returned, and the current mode list and music
            // override stay as they were.
            return new SMResult[] {};
        }
        return Local.LCreate();
    }

    public static void AddMode(string mode)
    {
        mCurrentModes.Add(mode);
    }

    public static string[] GetCurrentModes()
    {
        return mCurrentModes.ToArray();
    }

    public static string[] GetModeList()
    {
        string[] retunier = new string[Local.mModes.Length];
        for (int i = 0; i < retunier.Length; i++)
        {
            // Reads the flag set by SpecialMode.Create, so each mode needs at least one trigger.
            if (PlayerPrefs.GetInt("SM_" + Local.mModes[i].mTriggers[0]) == 1)
            {
                retunier[i] = Local.mModes[i].mTriggers[0];
            }
            else
            {
                retunier[i] = "?????";
            }
        }
        return retunier;
    }
}
