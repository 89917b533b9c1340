/*
 * Heat meter clamped to the range 0 to maxValue: Heat adds and Cool subtracts. IsCool is true only
 * once the value has been clamped back to exactly zero.
 */
using UnityEngine;

public class CoolDown
{
    float accum;
    float maxValue;

    public CoolDown(float maxValue)
    {
        this.maxValue = maxValue;
    }

    public float GetMaxValue()
    {
        return this.maxValue;
    }

    public float GetValue()
    {
        return this.accum;
    }

    public bool IsCool()
    {
        return this.accum == 0;
    }

    public void Cool(float value)
    {
        accum -= value;
        if (accum <= 0f)
        {
            accum = 0;
        }
    }

    public void Heat(float value)
    {
        accum += value;
        // With a maxValue of 0 or below, any Heat pins accum to maxValue.
        if (accum >= this.maxValue)
        {
            accum = this.maxValue;
        }
    }

    public void Reset()
    {
        this.accum = 0;
    }
}
