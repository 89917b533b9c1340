using UnityEngine;

/// <summary>
/// A gun's stats, one per slider of the shop's GunTech panel.
/// </summary>
public class GunTechnicalProperties
{
    public enum Info
    {
        Damage, Accurate, FireRate, Recoil, ReloadTime
    }

    public float dmg;
    public float acc;
    public float fRate;
    public float reCoil;
    public float reloadTime;

    public GunTechnicalProperties()
    {
    }

    public GunTechnicalProperties(GunTechnicalProperties other)
    {
        dmg = other.dmg;
        acc = other.acc;
        fRate = other.fRate;
        reCoil = other.reCoil;
        reloadTime = other.reloadTime;
    }
}
