using UnityEngine;

/// <summary>
/// One possible chest reward, its amount and its chance weight.
/// </summary>
public class ChestRewardItem
{
    public RewardItem rewardItem;
    public int amount;
    public float chance;

    public ChestRewardItem(RewardItem rewardItem, int amount, float chance)
    {
        this.rewardItem = rewardItem;
        this.amount = amount;
        this.chance = chance;
    }
}
