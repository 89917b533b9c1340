/*
 * Stateless helpers shared across the game: clock and network checks, text and number formatting,
 * a depth-first child search that QuestScene uses to reach a row's parts, and AddItemForPlayer,
 * which routes a reward into PlayerSave by its item type and subtype.
 */
using System;
using UnityEngine;

/// <summary>
/// Shared helpers; FindDeepChild is also an extension of Transform.
/// </summary>
public static class Utils
{
    public static bool IsInternetReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static int GetCurrentDayOfYear()
    {
        // Local day of year, from 1 to 366, so 31 December gives 365 (366 in a leap year) and the
        // next day gives 1 again.
        return DateTime.Now.DayOfYear;
    }

    public static long GetSecondSineEpoch()
    {
        // Whole seconds since the Unix epoch in UTC, so the device's time zone does not affect it.
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    public static string GetJsonstringWithouBOM(byte[] bytes)
    {
        // UTF-8 decoding keeps a leading byte-order mark as U+FEFF ahead of the JSON text;
        // TrimStart removes it, along with any repeats.
        return System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
    }

    public static string PaddingZero(int v, int digits)
    {
        // PadLeft only lengthens: (7, 3) gives "007", (1234, 3) stays "1234", and (-5, 3) gives
        // "0-5".
        return v.ToString().PadLeft(digits, '0');
    }

    public static string ToCommaSeperate(long v)
    {
        // The invariant culture keeps the comma as the group separator on every device: 1234567
        // gives "1,234,567", and 0 gives "0".
        return v.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Depth-first search of the descendants for the first one with that name.
    /// </summary>
    public static Transform FindDeepChild(this Transform parent, string name)
    {
        // Each child's whole subtree is searched before its next sibling, so a match deep under
        // the first child wins over a direct later child with the same name.
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = child.FindDeepChild(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Gives a reward to the player; subType is a Constants.Item, BoostItem or MoneyType. Boosts
    /// owned for good (infinite bullet, no reload, x2) ignore the amount.
    /// </summary>
    public static void AddItemForPlayer(Constants.ItemType itemType, object subType, int amount)
    {
        PlayerSave save = PlayerSave.Ins;
        if (itemType == Constants.ItemType.Item)
        {
            // Any Item other than Grenade counts as a med kit.
            if ((Constants.Item)subType == Constants.Item.Grenade)
            {
                save.grenadeNum += amount;
            }
            else
            {
                save.medKitNum += amount;
            }
        }
        else if (itemType == Constants.ItemType.Money)
        {
            // Any MoneyType other than Gold is added as dollars.
            if ((Constants.MoneyType)subType == Constants.MoneyType.Gold)
            {
                save.AddGold(amount);
            }
            else
            {
                save.AddDollar(amount);
            }
        }
        else
        {
            switch ((Constants.BoostItem)subType)
            {
                // These four are flags set to true, so the amount is ignored and a repeat adds
                // nothing; Damage and FireRate add to counts instead. A boost not listed here
                // changes nothing.
                case Constants.BoostItem.InfiniteBullet: save.infiniteBullet = true; break;
                case Constants.BoostItem.NoReload: save.noReload = true; break;
                case Constants.BoostItem.X2Dollar: save.x2Dollar = true; break;
                case Constants.BoostItem.X2Exp: save.x2Exp = true; break;
                case Constants.BoostItem.Damage: save.boostDmgNum += amount; break;
                case Constants.BoostItem.FireRate: save.boostFRateNum += amount; break;
            }
        }
    }
}
