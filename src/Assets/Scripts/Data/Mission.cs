/*
 * Serializable mission: id, completion flag, and FirstReward and ReplayReward diamond rewards.
 */
using System;

[Serializable]
public class Mission
{
    public int Id;
    public bool Completed;
    public RewardVO FirstReward;
    public RewardVO ReplayReward;
}
