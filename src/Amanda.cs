using System;

/// <summary>
/// The coach. Her training reward is due once the time kept in the save data has passed.
/// </summary>
public static class Amanda
{
    public static bool canCollectReward()
    {
        return DateTime.UtcNow >= SaveData.Instance.NextRewardTime;
    }
}
