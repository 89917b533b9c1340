using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One gun's config: prices, ammo, rank, base stats and its upgrade stars.
/// </summary>
public class GunConfigurator
{
    public Constants.ZCGun gunName;
    public string description;
    public int rankRequire;
    public long buyDollar;
    public int buyNowGold;
    public int clipSize;
    public int maxBullet;
    public int bulletPack;
    public long bulletPrice;
    public GunTechnicalProperties baseGunProperties;
    public List<GunUpgradeProperties> upgradeProperties = new List<GunUpgradeProperties>();

    public GunUpgradeProperties GetUpgrade(int idx)
    {
        return upgradeProperties[idx];
    }

    public int GetMaxStarNum()
    {
        return upgradeProperties.Count;
    }

    /// <summary>
    /// Stats at a star index: 0 is the base, star n applies upgrade n-1.
    /// </summary>
    public GunTechnicalProperties GetGunConfig(int star)
    {
        if (star == 0)
        {
            return new GunTechnicalProperties(baseGunProperties);
        }
        return GetUpgrade(star - 1).Mul(baseGunProperties);
    }

    public GunTechnicalProperties GetMaxUpgrade()
    {
        return GetGunConfig(GetMaxStarNum());
    }
}
