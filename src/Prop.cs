/*
 * Singleton that maps each zombie kind to the resource name of the same kind and holds no other
 * state. GetResourceName tests the seven listed kinds in turn and returns None for any value
 * without a branch here, so callers must handle None.
 */
using UnityEngine;

public class Prop
{
    private static Prop ins;

    public static Prop Ins
    {
        get
        {
            // Created on the first read of Ins, not at load.
            if (ins == null)
                ins = new Prop();

            return ins;
        }
    }

    public Constants.ZCResName GetResourceName(Constants.ZCZombie zombie)
    {
        if (zombie == Constants.ZCZombie.Walker)
        {
            return Constants.ZCResName.Walker;
        }
        else if (zombie == Constants.ZCZombie.Skinner)
        {
            return Constants.ZCResName.Skinner;
        }
        else if (zombie == Constants.ZCZombie.Swat)
        {
            return Constants.ZCResName.Swat;
        }
        else if (zombie == Constants.ZCZombie.Creeper)
        {
            return Constants.ZCResName.Creeper;
        }
        else if (zombie == Constants.ZCZombie.Boomer)
        {
            return Constants.ZCResName.Boomer;
        }
        else if (zombie == Constants.ZCZombie.Witcher)
        {
            return Constants.ZCResName.Witcher;
        }
        else if (zombie == Constants.ZCZombie.Nemesis)
        {
            return Constants.ZCResName.Nemesis;
        }
        return Constants.ZCResName.None;
    }
}
