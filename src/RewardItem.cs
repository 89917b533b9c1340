using UnityEngine;

namespace ZC.UI
{
    // The reward screens' namespace (OpenChestScene and Mapping have `using ZC.UI;`).
}

/// <summary>
/// What a reward gives: an item type and its subtype (a Constants.Item, BoostItem or MoneyType).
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
