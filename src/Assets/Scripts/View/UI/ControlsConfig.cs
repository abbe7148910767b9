/*
 * Stores the controls layout in PlayerPrefs. Save writes each position as two float keys, the name
 * plus X and the name plus Y, and writes the size as 0 or 1. Load reads them back only when the
 * size key exists.
 */
using UnityEngine;

/// <summary>
/// Layout of the on-screen controls: button size and positions (0..1 inside the controls box), kept in PlayerPrefs.
/// </summary>
[System.Serializable]
public class ControlsConfig
{
    public bool large;
    public Vector3 goLeftPos;
    public Vector3 goRightPos;
    public Vector3 jumpPos;
    public Vector3 shootPos;

    public bool Load()
    {
        if (!PlayerPrefs.HasKey("ControlsLarge"))
            return false;
        large = PlayerPrefs.GetInt("ControlsLarge") == 1;
        goLeftPos = LoadPos("ControlsGoLeft");
        goRightPos = LoadPos("ControlsGoRight");
        jumpPos = LoadPos("ControlsJump");
        shootPos = LoadPos("ControlsShoot");
        return true;
    }

    public void Save()
    {
        SavePos("ControlsGoLeft", goLeftPos);
        SavePos("ControlsGoRight", goRightPos);
        SavePos("ControlsJump", jumpPos);
        SavePos("ControlsShoot", shootPos);
        PlayerPrefs.SetInt("ControlsLarge", large ? 1 : 0);
    }

    // positions only: the size stays this config's own
    public void Copy(ControlsConfig other)
    {
        goLeftPos = other.goLeftPos;
        goRightPos = other.goRightPos;
        jumpPos = other.jumpPos;
        shootPos = other.shootPos;
    }

    static Vector3 LoadPos(string key)
    {
        // Only x and y are stored, so z always comes back as 0; a missing key also reads as 0.
        return new Vector3(PlayerPrefs.GetFloat(key + "X"), PlayerPrefs.GetFloat(key + "Y"), 0f);
    }

    static void SavePos(string key, Vector3 pos)
    {
        PlayerPrefs.SetFloat(key + "X", pos.x);
        PlayerPrefs.SetFloat(key + "Y", pos.y);
    }
}
