using UnityEngine;

/// <summary>
/// One upgrade star of a gun: its price and the multipliers it applies to the base stats.
/// </summary>
public class GunUpgradeProperties
{
    public long upgradeDollar;
    public GunTechnicalProperties mul;

    public GunUpgradeProperties(long upgradeDollar, GunTechnicalProperties mul)
    {
        this.upgradeDollar = upgradeDollar;
        this.mul = mul;
    }

    public GunTechnicalProperties Mul(GunTechnicalProperties b)
    {
        return new GunTechnicalProperties()
        {
            dmg = b.dmg * mul.dmg,
            acc = b.acc * mul.acc,
            fRate = b.fRate * mul.fRate,
            reCoil = b.reCoil * mul.reCoil,
            reloadTime = b.reloadTime * mul.reloadTime
        };
    }
}
