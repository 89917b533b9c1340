using UnityEngine;

namespace Xai
{
    // The store's own namespace (StoreScene has `using Xai;`).
}

/// <summary>
/// One consumable item sold in the store for gold.
/// </summary>
public class ItemInfo
{
    public Constants.Item name;
    public int amount;
    public int bonus;
    public int priceGold;

    public ItemInfo(Constants.Item name, int amount, int bonus, int priceGold)
    {
        this.name = name;
        this.amount = amount;
        this.bonus = bonus;
        this.priceGold = priceGold;
    }
}
