/*
 * Represents one special mode. If a lowercased trigger appears in the checked text, it records the
 * mode, spawns its prefabs under the generation root, sets an optional music override and returns
 * its generation changes.
 */
using UnityEngine;

public class SpecialMode : MonoBehaviour
{
    public string[] mTriggers;
    public GameObject[] mPrefabs;
    public SMResult[] mGenerationChange;
    public AudioClip mMusicOveride;

    string mTrigged = string.Empty;

    public SMResult[] Check(string check)
    {
        for (int i = 0; i < mTriggers.Length; i++)
        {
            // Triggers are lowered but check is not, so the caller must pass lowercase text. Only
            // the first matching trigger counts.
            if (check.Contains(mTriggers[i].ToLower()))
            {
                mTrigged = mTriggers[i].ToLower();
                Create();

                if (mMusicOveride != null)
                {
                    SpecialModes.MusicOverride = mMusicOveride;
                }

                return mGenerationChange;
            }
        }

        // A non-matching mode returns an empty array, so the caller can append it without a null
        // check.
        return new SMResult[]{};
    }

    public void Create()
    {
        // mTrigged keeps its value from the last match, so a mode that never matched adds nothing.
        if (mTrigged != string.Empty)
        {
            SpecialModes.AddMode(mTrigged);
        }
        if (mTriggers.Length > 0)
        {
            // The unlock flag is keyed by the first trigger in its original case, matching the key
            // GetModeList reads.
            PlayerPrefs.SetInt("SM_" + mTriggers[0], 1);
        }
        for (int i = 0; i < mPrefabs.Length; i++)
        {
            (Instantiate(mPrefabs[i]) as GameObject).transform.parent =
                GenerationTable.Root;
        }
    }

}
