/*
 * Picks one bolt-on group by stage level and instantiates its armor pieces onto this object's
 * child joints.
 */
using UnityEngine;

public class EnemyBoltOns : MonoBehaviour
{
    public BoltOnGroup[] mBoltOnGroups;

    /// <summary>
    /// -1 means use Progression.StageLevel.
    /// </summary>
    public int mOverrideLevel = -1;

    void Awake()
    {
        if (mOverrideLevel == -1)
            mOverrideLevel = Progression.StageLevel;

        int level = -1;
        // Scanning from the end takes the last group whose level is at or below the target; with
        // levels 0, 3, 6 and stage 4, index 1 is chosen. If none qualify, nothing is applied.
        for (int i = mBoltOnGroups.Length-1 ; i >= 0 ; i--)
        {
            if (mBoltOnGroups[i].mLevel <= mOverrideLevel)
            {
                level = i;
                break;
            }
        }
        if (level == -1)
            return;

        mBoltOnGroups[level].Apply(GetComponentsInChildren<Transform>());
    }
}

[System.Serializable]
public class BoltOnGroup
{
    public int mLevel;
    public ArmorBoes[] mBoltOns;

    public void Apply(Transform[] joints)
    {
        foreach (ArmorBoes bolt in mBoltOns)
        {
            ArmorBoes nb = Object.Instantiate(bolt) as ArmorBoes;
            nb.Place(joints, null);
        }
    }
}
