/*
 * Computes weapon scaling numbers. The damage coefficient compares the stage level with the weapon
 * level, and the power level grows the weapon level by compound 9% steps.
 */
using UnityEngine;

public class Scaling
{
    const float LevelDifferenceNegative = 0.09f;
    const float MinCoefficient = 0.1f;

    const float ReductionCoefficient = 0.08f;
    const float LevelOneReduction = 0.09f;
    const float LevelTenReduction = 0.2f;

    //Positive Values

    const float LevelDifferencePositive = 0.1f;
    const float MaxCoefficient = 2.0f;

    public const float FlashChange = 0.5f;

    //Damage Coefficient - > Damage is upgrade + (upgrade * coefficient);
    public static float CalculateDamageCoefficient(int weaponLevel)
    {
        // Positive when the stage is ahead of the weapon, negative when the weapon is ahead.
        int level = Progression.StageLevel - weaponLevel;
        int loops = 0;
        float coefficient = 1;
        if (level > 0)
        {
            // Example: stage 10 with LevelCap at least 10 and weapon 8 gives 10^0.08 ≈ 1.202,
            // raised to the power 2 ≈ 1.445. The coefficient is then 2 − 1.445 ≈ 0.555.
            coefficient = 2 - Mathf.Pow(Mathf.Pow(Mathf.Min(Progression.StageLevel, Progression.LevelCap), ReductionCoefficient), Progression.StageLevel - weaponLevel);
            // Never lets the coefficient drop below 0.1.
            coefficient = Mathf.Max(coefficient, MinCoefficient);
        }
        else if (level < 0)
        {
            level = Mathf.Abs(level);
            // Multiplies by 1.1 per level of difference, so 3 levels gives 1.331. At 8 levels it
            // would be 2.14, which is capped at 2.
            while (loops < level)
            {
                loops++;
                coefficient *= (1.0f + LevelDifferencePositive);
                if (coefficient >= MaxCoefficient)
                {
                    coefficient = MaxCoefficient;
                    break;
                }
            }
        }


        return coefficient;
    }

    public static int GetPowerLevel(float wepLevel)
    {
        float upgrade = 1.0f;
        float currentLevel = 1.0f;
        float increment = 1.09f;
        // For integer levels above 1, upgrade ends at 1.09^(wepLevel−1), with currentLevel equal
        // to wepLevel.
        while (currentLevel < wepLevel)
        {
            upgrade *= increment;
            currentLevel++;
        }

        // Mathf.Lerp clamps t to 0..1. For wepLevel 3, upgrade is 1.1881 and t is 1, giving 1.295
        // × 20 = 25.9, rounded up to 26. For wepLevel 1, 1.09 × 20 becomes 22.
        upgrade = Mathf.Lerp(upgrade, upgrade * increment, wepLevel - (currentLevel - 1.0f));
        return Mathf.CeilToInt(upgrade*20.0f);

    }
}
