/*
 * Game-wide state kept in static members: level name and difficulty, the pause state, layer
 * numbers set by other code, and input settings saved in PlayerPrefs. The key and joystick
 * settings load on first read, using -1 as a not-loaded marker, and write back to PlayerPrefs on
 * every set. Pausing saves the current time scale so that unpausing can restore it. A few helpers
 * create and keep a first-start time and a random ID, and read stored flags.
 */
using UnityEngine;
using System;

/// <summary>
/// Handles static data about the game
/// </summary>
public class GlobalAccess : MonoBehaviour
{
    #region Fields

    // level control
    private static string mLevelName = string.Empty;
    static float mTimeScale;
    private static bool mNewLevel = true;
    public static bool Pause;
    static LevelDifficulties mLevelDifficulty;
    static bool mResetAtStart;
    public static float LowestY, HighestY; // for placing the background
    
    // smart key control
    public static float WinX = 10000f;
    /// <summary>
    /// -1 marks a value not yet read from PlayerPrefs; the getters load it on first access.
    /// </summary>
    static float mLeftKey = -1f;
    static float mRightKey = -1f;

    /// <summary>
    /// -1 means not loaded; otherwise 1 is true and 0 is false, matching the stored int.
    /// </summary>
    static int mJSHorizontal = -1;
    static int mJSLeft = -1;

    // layer stuff
    static bool mLowQuality;

    #endregion

    #region Properties

    /// <summary>
    /// Sets the pause state and automatically writes the delta time to the FixedDeltaTime property
    /// </summary>
    /// <param name="pause"></param>
    public static void SetPause(bool pause)
    {
        // Acts only on a change of state, so calling SetPause(true) twice does not overwrite the
        // saved scale with 0 and lose the real one.
        if (!Pause && pause)
        {
            // Captured before the scale drops to 0, so it keeps the last running frame's delta
            // while paused.
            FixedDeltaTime = Time.deltaTime;
            mTimeScale = Time.timeScale;
            Time.timeScale = 0f;
            Pause = true;
        }

        if (Pause && !pause)
        {
            Time.timeScale = mTimeScale;
            Pause = false;
        }
    }

    public static float FixedDeltaTime { get; private set; }

    /// <summary>
    /// Joins name, length and difficulty with " : ". The length is always Long, so a level named
    /// forest gives "forest : Long : " followed by the difficulty's enum name.
    /// </summary>
    public static string Level { get { return LevelName + " : " + LevelLength + " : " + LevelDifficulty; } }
    public static string LevelName
    {
        get { return mLevelName; }
        private set { mLevelName = value; }
    }
    public static LevelLengths LevelLength { get { return LevelLengths.Long; } }
    public static LevelDifficulties LevelDifficulty
    {
        get { return mLevelDifficulty; }
        private set { mLevelDifficulty = value; }
    }

    public static string BossName { get; set; }

    public static bool ResetAtStart { get { return mResetAtStart; } }
    public static bool NewLevel { get { return mNewLevel; } }

    public static string TimeString { get; set; }


    #endregion

    #region Functions LEVEL

    /// <summary>
    /// Each | becomes a space, outer whitespace is trimmed and letters are lowercased, so
    /// "Dark|Cave " becomes "dark cave".
    /// </summary>
    public static void SetLevelName(string levelName) { LevelName = levelName.Replace("|", " ").Trim().ToLower(); }
    public static void SetLevelLength(LevelLengths levelLength) { }
    public static void SetLevelDifficulty(LevelDifficulties levelDifficulty) { LevelDifficulty = levelDifficulty; }
    #endregion

    #region Functions KEY

    public static float LeftKey
    {
        get
        {
            // The first read loads the saved value, defaulting to a quarter of the screen width,
            // then passes it through the setter so it is clamped and ordered against RightKey.
            if (mLeftKey == -1f)
            {
                mLeftKey = PlayerPrefs.GetFloat("mLeftKey", Screen.width / 4);
                LeftKey = mLeftKey;
            }
            return mLeftKey;
        }
        set
        {
            // Clamps between a tenth and four tenths of the screen width. On an 800-pixel screen
            // that is 80 to 320, with a default of 200; integer division drops remainders.
            mLeftKey = Mathf.Clamp(value, (Screen.width / 10), Screen.width / 2 - Screen.width / 10);
            // Keeps left no greater than right by raising the right value to match, so setting 300
            // while right is 200 makes both 300. Reading RightKey here may trigger its first load.
            if (LeftKey > RightKey)
            {
                mRightKey = mLeftKey;
            }
            PlayerPrefs.SetFloat("mLeftKey", mLeftKey);
        }
    }

    public static float RightKey
    {
        get
        {
            if (mRightKey == -1f)
            {
                mRightKey = PlayerPrefs.GetFloat("mRightKey", Screen.width / 4);
                RightKey = mRightKey;
            }
            return mRightKey;
        }
        set
        {
            mRightKey = Mathf.Clamp(value, (Screen.width / 10), Screen.width / 2 - Screen.width / 10);
            // Mirrors LeftKey's rule: if the new right value falls below left, left drops to
            // match.
            if (LeftKey > RightKey)
            {
                mLeftKey = mRightKey;
            }
            PlayerPrefs.SetFloat("mRightKey", mRightKey);
        }
    }

    public static bool JSHorizontal
    {
        get
        {
            // Loads the stored int lazily, defaulting to 1, so the option is on until a value is
            // saved.
            if (mJSHorizontal == -1)
            {
                mJSHorizontal = PlayerPrefs.GetInt("mJSHorizontal", 1);
            }
            return mJSHorizontal == 1;
        }
        set
        {
            mJSHorizontal = (value ? 1 : 0);
            PlayerPrefs.SetInt("mJSHorizontal", mJSHorizontal);
        }
    }
    public static bool JSLeft
    {
        get
        {
            if (mJSLeft == -1)
            {
                mJSLeft = PlayerPrefs.GetInt("mJSDerp", 1);
            }
            return mJSLeft == 1;
        }
        set
        {
            mJSLeft = (value ? 1 : 0);
            PlayerPrefs.SetInt("mJSDerp", mJSLeft);
        }
    }


    #endregion

    #region Functions LAYERS

    /// <summary>
    /// Each layer number is a plain int that stays 0 until its Set method is called; nothing here
    /// checks the range.
    /// </summary>
    public static int EnemyLayer { get; private set; }
    public static void SetEnemyLayer(int lay) { EnemyLayer = lay; }

    public static int EnemyFollowLayer { get; private set; }
    public static void SetEnemyFollowLayer(int lay) { EnemyFollowLayer = lay; }

    public static int IgnoreProjectileLayer { get; private set; }
    public static void SetIgnoreProjectileLayer(int lay) { IgnoreProjectileLayer = lay; }

    public static int PlayerLayer { get; private set; }
    public static void SetPlayerLayer(int lay) { PlayerLayer = lay; }

    public static int DefaultLayer { get; private set; }
    public static void SetDefaultLayer(int lay) { DefaultLayer = lay; }

    public static int EnemyProjectileLayer { get; private set; }
    public static void SetEnemyProjectileLayer(int lay) { EnemyProjectileLayer = lay; }

    public static int PlayerProjectileLayer { get; private set; }
    public static void SetPlayerProjectileLayer(int lay) { PlayerProjectileLayer = lay; }
    public static int IgnoreCollisionLayer { get; private set; }
    public static void SetIgnoreCollisionLayer(int lay) { IgnoreCollisionLayer = lay; }
    public static int RagdollLayer { get; private set; }
    public static void SetRagdollLayer(int lay) { RagdollLayer = lay; }
    public static int LethalLayer { get; private set; }

    public static void SetLethalLayer(int lay) { LethalLayer = lay; }
    public static int BoosterLayer { get; private set; }
    public static void SetBoosterLayer(int lay) { BoosterLayer = lay; }
    public static int BulletPhaseLayer { get; private set; }
    public static void SetBulletPhaseLayer(int lay) { BulletPhaseLayer = lay; }
    #endregion

    #region Functions

    public static void SetResetAtStart(bool reset) { mResetAtStart = reset; }
    public static void SetNewLevel(bool newLevel) { mNewLevel = newLevel; }
    
    /// <summary>
    /// Returns the int version of the seed. Used for leaderboard
    /// </summary>
    /// <returns></returns>
    public static int GetSeedInt() { return GenerationTable.GetSeedInt(); }
    #endregion
    #region Functions SPECIAL
    /// <summary>
    /// Fool proof catch-all for all existing levels
    /// </summary>
    public static void Restore() { LevelRestorer.Restore(); Player.Lock(false); }
    #endregion

    #region Functions TEMP
    public static string CheckFirstTime()
    {
        // Only a call with no stored value records the current time as a string and reports the
        // first boot. Later calls just return that stored string.
        if (!PlayerPrefs.HasKey("FirstStart"))
        {
            PlayerPrefs.SetString("FirstStart", DateTime.Now.ToString());
            FunnelFlagAnalytics.ReportFirstBootUp();
        }
        return PlayerPrefs.GetString("FirstStart");
    }

    public static bool LowQuality { get { return mLowQuality; } set { mLowQuality = value; } }


    /// <summary>
    /// Created once and stored, so later reads return the same ID while the stored key exists.
    /// </summary>
    public static string UniqueID { get { if (!PlayerPrefs.HasKey("UniqueTrioID")) { PlayerPrefs.SetString("UniqueTrioID", CreateUniqueID()); } return PlayerPrefs.GetString("UniqueTrioID"); } }
    static string CreateUniqueID()
    {
        string keys = "abcdefghijklmnopqrstuvwxyz0123456789";
        string id = string.Empty;
        // Fifteen characters, each drawn from 36 letters and digits. Int Random.Range excludes its
        // upper bound, so indices run from 0 to 35.
        for (int i = 0; i < 15; i++)
        {
            id += keys[UnityEngine.Random.Range(0, keys.Length)].ToString();
        }
        return id;
    }

    public static bool HasPortal { get { return (PlayerPrefs.GetInt("HasPortal", 0) == 1); } }

    public static bool IsPirate()
    {
        // A stored 0 returns false at once, without asking Application again.
        if (PlayerPrefs.GetInt("HasYarr", 1) == 0)
            return false;
        // When the check is available, stores 0 for a genuine build and 1 otherwise. When it is
        // not available, the stored value, default 1, decides the result.
        if (Application.genuineCheckAvailable) // mac osx unity 3.4 webplayer does not support this check
            PlayerPrefs.SetInt("HasYarr", (Application.genuine ? 0 : 1));
        return (PlayerPrefs.GetInt("HasYarr", 1) == 1);
    }
    #endregion
}
