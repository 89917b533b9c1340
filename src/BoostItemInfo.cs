/*
 * Describes one buyable boost: which boost, its gold price, amount, store name and localized
 * description, filled by the constructor.
 */
using UnityEngine;

public class BoostItemInfo
{
	public Constants.BoostItem name;
	public string storeName;
	public LanString description;
	public int goldPrice;
	public int amount;

	public BoostItemInfo(Constants.BoostItem name, int goldPrice, int amount, string storeName, LanString desc)
	{
		this.name = name;
		this.goldPrice = goldPrice;
		this.amount = amount;
		this.storeName = storeName;
		this.description = desc;
	}
}
