/*
 * Picks flavor words and manufacturers from a 0 to 1 ratio. Awake sorts the inspector's
 * manufacturers by mMaxValue into a static array. GetManufacturer then returns the first entry
 * whose mMaxValue covers the ratio, so each manufacturer owns the band just above the previous
 * one.
 */
using System;
using UnityEngine;

[Serializable]
public class Manufacturer {
    public string mName;
    public Color mColor;
    public int mID;

    public float mMaxValue = 1.0f;

    public Manufacturer(string name, Color color) {
        mName = name;
        mColor = color;
        mMaxValue = 1.0f;
    }
}

public class AdjectiveLists : MonoBehaviour {

	public WordList mFast;
	public WordList mMedium;
	public WordList mSlow;

    public Manufacturer[] mManufacturers;
    private static Manufacturer[] mManus;        // Resorted
	
	private static AdjectiveLists Local;

    void Awake() {
        Local = this;

        mManus = new Manufacturer[mManufacturers.Length];

        int j = 0;
        // Fills the array from the last slot down, each time taking the largest mMaxValue not yet
        // placed, which leaves the array ascending; on a tie the earlier entry lands higher.
        for (int i = mManus.Length - 1; i >= 0; i--) {
            j = -1;
            for (int e = 0; e < mManufacturers.Length; e++) {
                if (Array.IndexOf(mManus, mManufacturers[e], i + 1) >= 0)
                    continue;

                if (j == -1)
                    j = e;
                else {
                    if (mManufacturers[e].mMaxValue > mManufacturers[j].mMaxValue) {
                        j = e;
                    }
                }
            }
            mManus[i] = mManufacturers[j];
        }
        mManufacturers = mManus;

        if (mManus[mManus.Length-1].mMaxValue < 1.0f) {
            Debug.Log("The Manufacturer list's highest MaxValue is lower than 1.0, that's no good.");
        }
    }

    public static string Get(float frRatio) {
		if(Local == null || Local.mFast == null || Local.mMedium == null ||  Local.mSlow == null)
			return "Honking";
		
		// Below 0.33 draws from mSlow, above 0.66 from mFast, and 0.33 to 0.66 inclusive from
		// mMedium.
		return (frRatio < 0.33f ? Local.mSlow.GetRandom() : (frRatio > 0.66f ? Local.mFast.GetRandom() : Local.mMedium.GetRandom()));
	}

    public static Manufacturer GetManufacturer(float frRatio)
    {
        if (mManus == null)
        {
            GameObject.Find("AdjectiveList").GetComponent<AdjectiveLists>().Awake();
        }

        for (int i = 0; i < mManus.Length; i++) {
            // E.g. with bands 0.3, 0.7 and 1.0, a ratio of 0.5 returns the 0.7 entry, and anything
            // above the top band gets a new black HONKING manufacturer.
            if (frRatio <= mManus[i].mMaxValue) {
                return mManus[i];
            }
        }
        return new Manufacturer("HONKING", Color.black);
    }
}
