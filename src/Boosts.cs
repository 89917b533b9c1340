/*
 * Holds the boost choices for the next fight in a lazily created singleton and turns each flag
 * into a multiplier. Dollar and exp give 2 when set and 1 otherwise, while damage and fire rate
 * take their multipliers from Configurator.
 */
using UnityEngine;

/// <summary>
/// The boosts chosen in the inventory for the next fight.
/// </summary>
public class Boosts
{
    static Boosts ins;
    public static Boosts Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new Boosts();
            }
            return ins;
        }
    }

    public bool isInfinitedBullet;
    public bool isNoReload;
    bool boostDollar;
    bool boostExp;
    bool boostDmg;
    bool boostFireRate;

    public void SetBoostDollar(bool b)
    {
        boostDollar = b;
    }

    public void SetBoostExp(bool b)
    {
        boostExp = b;
    }

    public void SetBoostDmg(bool b)
    {
        boostDmg = b;
    }

    public void SetBoostFireRate(bool b)
    {
        boostFireRate = b;
    }

    public float GetBoostDollar()
    {
        // Returning 1 when off leaves a value unchanged, so callers can multiply without checking
        // the flag.
        return boostDollar ? 2 : 1;
    }

    public float GetBoostExp()
    {
        return boostExp ? 2 : 1;
    }

    public float GetBoostDmg()
    {
        return boostDmg ? Configurator.Ins.BOOST_DMG_MUL : 1;
    }

    public float GetBoostFireRate()
    {
        return boostFireRate ? Configurator.Ins.BOOST_FIRE_RATE_MUL : 1;
    }
}
