/*
 * Holds a word array loaded from a text file and hands out random entries. Loading runs from gizmo
 * drawing, once each time the read flag is set.
 */
using System;
using UnityEngine;

public class WordList : MonoBehaviour
{
    #region Fields

    public string mFilePath;
    public bool mReadFile;
    public bool isArmorFactory;

    public string[] mWords;

    #endregion

    #region Functions

    void OnDrawGizmos()
    {
        if (!mReadFile)
            return;
        mReadFile = false;

        if (!isArmorFactory)
        {
            mWords = FileReader.Read("_Prefabs/_WeaponFactory/_Wordlists/" + mFilePath + ".txt", true);
        }
        else
        {
            mWords = FileReader.Read("_Prefabs/_ArmorFactory/_Wordlists/" + mFilePath + ".txt", true);
        }
    }

    public string GetRandom()
    {
        // Returns a fixed fallback word when the list is empty instead of indexing an empty array.
        if (mWords.Length == 0)
            return "Honk";
        return mWords[UnityEngine.Random.Range(0, mWords.Length)];
    }

    #endregion
}
