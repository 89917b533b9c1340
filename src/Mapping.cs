/*
 * Maps game enums to sprite names and display labels with chains of equality checks, and the class
 * holds no state. The object-typed GetItemSpriteName casts its argument by item type and hands it
 * to one of three typed lookups. Each lookup has its own fallback for values it does not list: an
 * empty string for gun sprites and items, the text "Unkown" for gun names, and a fixed sprite for
 * boosts and money.
 */
using ZC.UI;
using UnityEngine;

/// <summary>
/// Turns enums into sprite names and display names; any value not listed gets a fallback.
/// </summary>
public class Mapping
{
    /// <summary>
    /// The returned keys are used as written, with mixed casing, so P90VIP gives "p90_vip" while
    /// M4A1VIP gives "m4a1_VIP". A new key must match that exact spelling.
    /// </summary>
    public static string GetGunSprite(Constants.ZCGun gun)
    {
        if (gun == Constants.ZCGun.Glock)
        {
            return "glock";
        }
        else if (gun == Constants.ZCGun.M4A1)
        {
            return "m4a1";
        }
        else if (gun == Constants.ZCGun.M4A1VIP)
        {
            return "m4a1_VIP";
        }
        else if (gun == Constants.ZCGun.KSG)
        {
            return "ksg";
        }
        else if (gun == Constants.ZCGun.P90)
        {
            return "p90";
        }
        else if (gun == Constants.ZCGun.AK47)
        {
            return "ak47";
        }
        else if (gun == Constants.ZCGun.P90VIP)
        {
            return "p90_vip";
        }
        else if (gun == Constants.ZCGun.AK47VIP)
        {
            return "ak47_VIP";
        }

        // An unlisted gun yields an empty sprite name, with no log.
        return string.Empty;
    }
    
    /// <summary>
    /// Each gun is tested once, so the branch order here does not change the result. A gun added to
    /// the enum needs a branch here and in GetGunSprite, or it shows "Unkown" and gets an empty
    /// sprite.
    /// </summary>
    internal static string GetGunName(Constants.ZCGun gun)
    {
        if (gun == Constants.ZCGun.Glock)
        {
            return "Glock";
        }
        else if (gun == Constants.ZCGun.M4A1)
        {
            return "M4A1";
        }
        else if (gun == Constants.ZCGun.M4A1VIP)
        {
            return "M4A1 VIP";
        }
        else if (gun == Constants.ZCGun.KSG)
        {
            return "KSG";
        }
        else if (gun == Constants.ZCGun.P90)
        {
            return "P90";
        }
        else if (gun == Constants.ZCGun.P90VIP)
        {
            return "P90 VIP";
        }
        else if (gun == Constants.ZCGun.AK47VIP)
        {
            return "AK47 VIP";
        }
        else if (gun == Constants.ZCGun.AK47)
        {
            return "AK47";
        }

        // Unlisted guns show this text as their name.
        return "Unkown";
    }

    /// <summary>
    /// subType must hold the enum that matches itemType (BoostItem, Item or MoneyType), or the cast
    /// throws.
    /// </summary>
    internal static string GetItemSpriteName(Constants.ItemType itemType, object subType)
    {
        if (itemType == Constants.ItemType.Boost)
        {
            // The cast selects the typed BoostItem lookup below. Control does not loop back into
            // this object-typed method.
            return Mapping.GetBoostSpriteName((Constants.BoostItem)subType);
        }
        else if (itemType == Constants.ItemType.Item)
        {
            // The Constants.Item cast makes the compiler pick the typed overload, not this
            // object-typed method. Without the cast, the call would resolve to this method and
            // recurse.
            return Mapping.GetItemSpriteName((Constants.Item)subType);
        }
        else if (itemType == Constants.ItemType.Money)
        {
            return Mapping.GetMoneySpriteName((Constants.MoneyType)subType);
        }

        // Reached only when itemType is not Boost, Item or Money. The subType is ignored in this
        // case.
        Debug.LogError("Can not get GetItemSpriteName : " + itemType.ToString());
        return string.Empty;
    }

    internal static string GetBoostSpriteName(Constants.BoostItem boost)
    {
        if (boost == Constants.BoostItem.Damage)
        {
            return "iconGlock";
        }
        else if (boost == Constants.BoostItem.FireRate)
        {
            return "toc-do-ban";
        }
        else if (boost == Constants.BoostItem.X2Dollar)
        {
            return "MONEY_icon";
        }
        else if (boost == Constants.BoostItem.X2Exp)
        {
            return "iconSkull";
        }
        else if (boost == Constants.BoostItem.InfiniteBullet)
        {
            return "thung_dan";
        }
		else if (boost == Constants.BoostItem.NoReload)
		{
			return "bang-dan";
		}
        // Unlisted boosts log an error and fall back to the Damage sprite rather than empty.
        Debug.LogError("Can not get sprite : " + boost.ToString());

        return "iconGlock";
    }

    /// <summary>
    /// Only Grenade and Medkit have sprites. Any other Item logs and returns an empty string, the
    /// same result as an unknown ItemType.
    /// </summary>
    internal static string GetItemSpriteName(Constants.Item itemName)
    {
        if (itemName == Constants.Item.Grenade)
        {
            return "luu-dan";
        }
        else if (itemName == Constants.Item.Medkit)
        {
            return "hoi-mau";
        }

        Debug.LogError("Can not get sprite : " + itemName.ToString());
        return string.Empty;
    }

    /// <summary>
    /// For example, MoneyType.Cash gives "tien-1" and Gold gives "gold_1".
    /// </summary>
    internal static string GetMoneySpriteName(Constants.MoneyType money)
    {
        if (money == Constants.MoneyType.Gold)
        {
            return "gold_1";
        }
        else if (money == Constants.MoneyType.Cash)
        {
            return "tien-1";
        }

        Debug.LogError("Can not get MoneyType : " + money.ToString());
        // Unlisted money logs and falls back to "dollar".
        return "dollar";
    }
}
