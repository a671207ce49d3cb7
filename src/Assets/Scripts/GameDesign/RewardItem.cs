/// <summary>
/// A reward: an item type plus a subtype of any type.
/// </summary>
public class RewardItem
{
    public Constants.ItemType itemType;
    public object subType;

    public RewardItem(Constants.ItemType itemType, object subType)
    {
        this.itemType = itemType;
        this.subType = subType;
    }
}
