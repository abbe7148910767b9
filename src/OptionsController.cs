/*
 * Holds the options screen for music, sound effects, difficulty and graphics quality. Start reads
 * each setting from PlayerPrefs, sets the matching radio buttons and pushes the value into
 * GUIAccess or GlobalAccess. Every setter updates the radio buttons, the runtime flag and the
 * saved preference together. Saved values are 7 for on, easy or high and 0 for the opposite. A
 * missing key defaults to 7.
 */
using UnityEngine;

public class OptionsController : MonoBehaviour {
    public UIRadioBtn MusicOn;
    public UIRadioBtn MusicOff;
    public UIRadioBtn AltMusicOn;
    public UIRadioBtn AltMusicOff;
    public UIRadioBtn SFXOn;
    public UIRadioBtn SFXOff;
    public UIRadioBtn AltSFXOn;
    public UIRadioBtn AltSFXOff;
    public UIRadioBtn Hardcore;
    public UIRadioBtn Casual;
    public UIRadioBtn gfxHigh;
    public UIRadioBtn gfxLow;
    /// <summary>
    /// Set in Start; SetDifficulty dereferences it without checking, so it fails if called before
    /// this Start runs.
    /// </summary>
    private static OptionsController Local;
	void Start () {
        Local = this;
        // Any stored value above 2 counts as on, so a first run with no saved key starts with
        // music on.
        bool music = PlayerPrefs.GetInt("OptionsMusicToggle", 7) > 2 ? true : false;
        bool sfx = PlayerPrefs.GetInt("OptionsSFXToggle", 7) > 2 ? true : false;

        // The main and alternate radio buttons are kept in step for each option.
        if (music)
        {
            MusicOn.Value = true;
            AltMusicOn.Value = true;
            GUIAccess.MuteMusic = false;
        }
        else
        {
            MusicOff.Value = true;
            AltMusicOff.Value = true;
            GUIAccess.MuteMusic = true;

        }

        if (sfx)
        {
            SFXOn.Value = true;
            AltSFXOn.Value = true;
            GUIAccess.MuteSFX = false;
        }
        else
        {
            SFXOff.Value = true;
            AltSFXOff.Value = true;
            GUIAccess.MuteSFX = true;
        }
        // A value above 2 means Casual, which maps to Moderate difficulty; a missing key therefore
        // starts on Casual.
        bool easy =  PlayerPrefs.GetInt("LevelDiffEasy", 7)  > 2 ? true : false;
        if (easy)
        {
            Casual.Value = true;
            GlobalAccess.SetLevelDifficulty(LevelDifficulties.Moderate);
            // The new level flag is set after every difficulty change, including the one made at
            // startup.
            GlobalAccess.SetNewLevel(true);
        }
        else
        {
            Hardcore.Value = true;
            GlobalAccess.SetLevelDifficulty(LevelDifficulties.Hard);
            GlobalAccess.SetNewLevel(true);
        }
        bool gfx = PlayerPrefs.GetInt("GFXQuality", 7) > 2 ? true : false;

        if (gfx)
        {
            // Both graphics buttons are set explicitly rather than relying on the radio group.
            gfxHigh.Value = true;
            gfxLow.Value = false;
            GUIAccess.IsLowQuality = false;
        }
        else
        {
            gfxHigh.Value = false;
            gfxLow.Value = true;
            GUIAccess.IsLowQuality = true;

        }
	}

    public static void SetDifficulty(LevelDifficulties diff)
    {
        // Any value other than Moderate is treated as Hard.
        if (diff == LevelDifficulties.Moderate)
        {
            Local.gosoft();
            Local.Casual.Value = true;
        }
        else
        {
            Local.GOHARD();
            Local.Hardcore.Value = true;
        }
    }
    public void GOHARD()
    {
        GlobalAccess.SetLevelDifficulty(LevelDifficulties.Hard);
        GlobalAccess.SetNewLevel(true);
        Hardcore.Value = true;
        // Storing 0 makes the next Start read Hard.
        PlayerPrefs.SetInt("LevelDiffEasy", 0);

    }

    public void gosoft()
    {
        GlobalAccess.SetLevelDifficulty(LevelDifficulties.Moderate);
        GlobalAccess.SetNewLevel(true);
        Casual.Value = true;
        PlayerPrefs.SetInt("LevelDiffEasy", 7);
    }

    public void TurnMusicOn()
    {
            MusicOn.Value = true;
            AltMusicOn.Value = true;
            // Both music setters save the preference immediately, so the choice survives a
            // restart.
            PlayerPrefs.SetInt("OptionsMusicToggle", 7);
            GUIAccess.MuteMusic = false;
    }

    public void TurnMusicOff()
    {
            MusicOff.Value = true;
            AltMusicOff.Value = true;
            PlayerPrefs.SetInt("OptionsMusicToggle", 0);
            GUIAccess.MuteMusic = true;
    }

    public void TurnSFXOn()
    {
            SFXOn.Value = true;
            AltSFXOn.Value = true;
            PlayerPrefs.SetInt("OptionsSFXToggle", 7);
            GUIAccess.MuteSFX = false;
    }

    public void TurnSFXOff()
    {
            SFXOff.Value = true;
            AltSFXOff.Value = true;
            PlayerPrefs.SetInt("OptionsSFXToggle", 0);
            GUIAccess.MuteSFX = true;
    }

    public void GFXQualityHigh()
    {
        gfxHigh.Value = true;
        gfxLow.Value = false;
        GUIAccess.IsLowQuality = false;
        // 7 passes the above-2 check in Start, restoring high quality next launch.
        PlayerPrefs.SetInt("GFXQuality", 7);
    }

    public void GFXQualityLow()
    {
        gfxHigh.Value = false;
        gfxLow.Value = true;
        GUIAccess.IsLowQuality = true;
        PlayerPrefs.SetInt("GFXQuality", 0);
    }
}
