/*
 * Keeps the player's level and experience in PlayerPrefs under "PLevel", "PExp" and
 * "ReadyForBoss". AddExp only adds to the static mStoredExp; CommitExp later folds it into the
 * saved exp and levels up while the total covers the current mStagesToLevel entry. Levels listed
 * in mLockedLevels are gated: exp is held just short of them and ReadyForBoss is set until
 * DefeatBoss advances the level. Most static members read Local, so a Progression must have run
 * Awake first.
 */
using UnityEngine;

/// <summary>
/// A stage reward of 1 exp plus a boost share scaled by BoostManager.ExpMultiplier(). For example,
/// a multiplier of 0.5 gives a BoostExp of 0.5 and a TotalExp of 1.5.
/// </summary>
public class ExperienceResult
{
    public float CompletedStageExp { get; private set; }
    public float BoostExp { get; private set; }

    public ExperienceResult()
    {
        CompletedStageExp = 1;
        BoostExp = BoostManager.ExpMultiplier()*CompletedStageExp;
    }

    public float TotalExp
    {
        get { return CompletedStageExp + BoostExp; }
    }

}

public class Progression : MonoBehaviour
{
    public const int LevelCap = 20;
    public static Progression Local;
    /// <summary>
    /// Cached result that ExpToLevelRatio returns while expChanged is false.
    /// </summary>
    static float prevRatio = 0;

    /// <summary>
    /// The exp needed to leave level n is entry n-1. Clamping makes every level past the array
    /// reuse the last entry, 9.
    /// </summary>
    public float[] mStagesToLevel = new float[] { 1, 2, 3, 5, 7, 9 };
    /// <summary>
    /// AddExp will not let exp reach these levels, so players at level 4 and 9 must beat the boss.
    /// </summary>
    public int[] mLockedLevels = new int[] { 5, 10 };
    public int mBaseHP = 50;

    /// <summary>
    /// Exp that has been earned but not yet written to "PExp".
    /// </summary>
    private static float mStoredExp;

    void Awake()
    {
        Local = this;
        ReadyForBoss = PlayerPrefs.GetInt("ReadyForBoss") == 1;
    }

    public static int Level
    {
        get
        {
            // Repairs a stored level below 1, so the getter never returns less than 1.
            if (PlayerPrefs.GetInt("PLevel", 1) < 1)
            {
                PlayerPrefs.SetInt("PLevel", 1);
            }

            return PlayerPrefs.GetInt("PLevel", 1);
        }
        private set
        {
            // Each set notifies StateManager, which is why CommitExp assigns only when the level
            // differs.
            PlayerPrefs.SetInt("PLevel", Mathf.Clamp(value, 1, LevelCap));
            StateManager.LeveldUp();
        }
    }

    public static int StageLevel { get; set; }

    public static int HP
    {
        // Falls back to 50 before any Progression has awoken.
        get { return Local == null ? 50 : Local.mBaseHP; }
    }

    private static bool expChanged = true;
    public static float ExpToLevelRatio
    {
        get
        {
            if (expChanged)
            {
                float previous = PlayerPrefs.GetFloat("PExp") + mStoredExp;
                int prevLevel = Level;

                float exp = Local.mStagesToLevel[Mathf.Clamp(prevLevel - 1, 0, Local.mStagesToLevel.Length - 1)];

                float ratio = previous/exp;

                // Simulates level-ups on saved plus pending exp. At level 1 with 4 exp: the ratio
                // is 4, then 3/2 at level 2, leaving 1/3 at level 3.
                while (ratio > 1)
                {
                    previous -= exp;
                    prevLevel++;
                    exp = Local.mStagesToLevel[Mathf.Clamp(prevLevel - 1, 0, Local.mStagesToLevel.Length - 1)];
                    ratio = previous/exp;
                }

                prevRatio = ratio;
                expChanged = false;
                return ratio;
            }
            
            return prevRatio;
        }
    }

    /// <summary>
    /// Fraction of cumulative committed exp between the start of level lower and the point where
    /// exp has been earned within level higher. For lower 2, higher 3, exp 1, at level 2 with PExp
    /// 1: (2-1)/(4-1) = 0.33.
    /// </summary>
    public static float ExpRatioBetweenLevels(int lower, int higher, float exp)
    {
        if (lower < higher)
        {
            if (Level < lower)
            {
                return 0;
            }

            if (Level > higher ||
                (Level == higher && PlayerPrefs.GetFloat("PExp") >= exp))
            {
                return 1;
            }

            float upperTotal = 0;
            for (int i = 0; i < higher; i++)
            {
                if (i < higher - 1)
                {
                    upperTotal += Local.mStagesToLevel[Mathf.Clamp(i, 0, Local.mStagesToLevel.Length - 1)];
                }
                else
                {
                    upperTotal += exp;
                }
            }

            float lowerTotal = 0;
            for (int i = 0; i < lower - 1; i++)
            {
                lowerTotal += Local.mStagesToLevel[Mathf.Clamp(i, 0, Local.mStagesToLevel.Length - 1)];
            }

            float expAchieved = 0;
            for (int i = 0; i < Level; i++)
            {
                if (i < Level - 1)
                {
                    expAchieved += Local.mStagesToLevel[Mathf.Clamp(i, 0, Local.mStagesToLevel.Length - 1)];
                }
                else
                {
                    expAchieved += PlayerPrefs.GetFloat("PExp");
                }
            }

            if (upperTotal - lowerTotal != 0)
            {
                // Mathf.Lerp clamps the fraction to 0..1.
                return Mathf.Lerp(0, 1, (expAchieved - lowerTotal) / (upperTotal - lowerTotal));
            }

            return 0;
        }
        return 0;
    }

    public static bool ReadyForBoss { get; private set; }

    public static void AddExp(float exp)
    {
        int level = Level;

        if (level >= LevelCap)
        {
            return;
        }

        bool isLocked = false;
        for (int i = 0; i < Local.mLockedLevels.Length; i++)
        {
            // A match means the next level is gated, e.g. level 4 when 5 is locked.
            if (level == Local.mLockedLevels[i] - 1)
            {
                isLocked = true;
                break;
            }
        }

        mStoredExp += exp;
         

        if (isLocked)
        {
            float savedExp = PlayerPrefs.GetFloat("PExp");

            float needed = Local.mStagesToLevel[Mathf.Clamp(level - 1, 0, Local.mStagesToLevel.Length - 1)];
            // Capping 0.15 below the requirement stays under CommitExp's 0.1 tolerance, so
            // committing cannot cross into the locked level.
            float achievable = needed - 0.15f;

            if (savedExp + mStoredExp >= achievable)
            {
                Debug.Log("Exp Cap: " + (needed - 0.15f).ToString());
                // Trims pending exp so that saved plus pending equals the cap exactly.
                mStoredExp = needed - 0.15f - savedExp;
                if (!ReadyForBoss)
                {
                    // Fires only on the transition into the ready state.
                    StateManager.ReadyForBoss();
                }
                ReadyForBoss = true;
            }
        }
        expChanged = true;
    }

    public static void DefeatBoss()
    {
        ReadyForBoss = false;
        // Advances exactly one level and discards both pending and saved exp.
        Level++;
        mStoredExp = 0;
        PlayerPrefs.SetFloat("PExp", 0);
        PlayerPrefs.SetInt("ReadyForBoss", 0);
        expChanged = true;
    }

    public static void CommitExp()
    {
        float TotalExp = PlayerPrefs.GetFloat("PExp") + mStoredExp;
        int level = Level;
        // The 0.1 tolerance levels up totals that are just short. At level 1 with 0.95 exp the
        // player reaches level 2, and the leftover -0.05 is clamped to 0 below.
        while (TotalExp >= Local.mStagesToLevel[Mathf.Clamp(level - 1, 0, Local.mStagesToLevel.Length - 1)] - 0.1f)
        {
            TotalExp -= Local.mStagesToLevel[Mathf.Clamp(level - 1, 0, Local.mStagesToLevel.Length - 1)];
            level++;
        }

        if (level != Level) Level = level;
        TotalExp = Mathf.Max(0, TotalExp);

        if (Level >= LevelCap)
        {
            // Exp beyond the level cap is discarded.
            TotalExp = 0;
        }
        PlayerPrefs.SetFloat("PExp", TotalExp);
        mStoredExp = 0;

        if (ReadyForBoss)
        {
            // The flag is saved only on commit and read back in Awake; only DefeatBoss clears the
            // stored value.
            PlayerPrefs.SetInt("ReadyForBoss", 1);
        }
        expChanged = true;
    }
}
