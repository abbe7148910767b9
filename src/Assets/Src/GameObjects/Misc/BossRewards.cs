using UnityEngine;

[System.Serializable]
public class AtomicBossReward
{
    public int CreditReward;
    public int TroidReward; // premium currency (Spacebucks)
}

public class BossRewards : MonoBehaviour
{
    // Indexed by the reward id that PickUp / Boss report.
    public AtomicBossReward[] mRewards = new AtomicBossReward[0];

    private static BossRewards Local;
    private const string PendingKey = "BossRewardPending";

    void Awake()
    {
        Local = this;
    }

    private static bool IsDefeated(int id)
    {
        return PlayerPrefs.GetInt("BossDefeated" + id, 0) > 0;
    }

    // Records the defeat; only the first defeat of a boss leaves a reward to collect.
    public static void BossDefeated(int id)
    {
        if (id < 0 || IsDefeated(id))
        {
            return;
        }
        PlayerPrefs.SetInt("BossDefeated" + id, 1);
        PlayerPrefs.SetInt(PendingKey, id + 1);
        PlayerPrefs.Save();
    }

    // Pays out the reward of the boss just beaten, once; null when there is none.
    public static AtomicBossReward GetReward()
    {
        int id = PlayerPrefs.GetInt(PendingKey, 0) - 1;
        if (id < 0 || Local == null)
        {
            return null;
        }
        PlayerPrefs.DeleteKey(PendingKey);
        if (id >= Local.mRewards.Length || Local.mRewards[id] == null)
        {
            return null;
        }
        AtomicBossReward reward = Local.mRewards[id];
        GUIAccess.SpaceDollars += reward.CreditReward;
        MoneySyncer.AddEarnedCredits(reward.CreditReward);
        if (reward.TroidReward > 0)
        {
            GUIAccess.PremiumCash += reward.TroidReward;
            MoneySyncer.AddEarnedSpacebucks(reward.TroidReward);
        }
        PlayerPrefs.Save();
        return reward;
    }
}
