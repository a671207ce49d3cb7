/*
 * Pairs a reward item with an amount and a drop chance, which defaults to one in nine.
 */
using UnityEngine;

public class ChestRewardItem
{
    public RewardItem rewardItem;
    public int amount;    
    public float chance = 1 / 9f;

    public ChestRewardItem(Constants.ItemType itemType, object subType, int amount, float chance = 1 / 9f)
    {
        this.rewardItem = new RewardItem(itemType, subType);
        this.amount = amount;
        this.chance = chance;
    }
}
