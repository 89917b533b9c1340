// Stand-in for LeanTween's LTDescr (one running tween and its settings); see LeanTween.cs.
using System;
using UnityEngine;

public class LTDescr
{
    public int id;
    internal GameObject go;
    internal bool hasGo, started, dead, back, pingPong, ignoreTimeScale;
    internal float time, passed;
    internal int loops = 1; // runs left; below 0 loops forever
    internal Action start;
    internal Action<float> apply;
    internal Action onComplete;
    internal Action<float> onUpdateFloat;
    internal Action<Color> onUpdateColor;
    internal Func<float, float> ease = t => t;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete, object param)
    {
        this.onComplete = () => onComplete(param);
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<Color> onUpdate)
    {
        onUpdateColor = onUpdate;
        return this;
    }

    static float OutBounce(float t)
    {
        if (t < 1 / 2.75f)
            return 7.5625f * t * t;
        if (t < 2 / 2.75f)
            return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f)
            return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }

    public LTDescr setEaseInBounce()
    {
        ease = t => 1 - OutBounce(1 - t);
        return this;
    }

    public LTDescr setEaseOutBounce()
    {
        ease = OutBounce;
        return this;
    }

    public LTDescr setEaseInOutQuad()
    {
        ease = t => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool ignore)
    {
        ignoreTimeScale = ignore;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        pingPong = true;
        if (loops == 1)
            loops = -1;
        return this;
    }

    public LTDescr setLoopCount(int count)
    {
        loops = count == 0 ? 1 : count;
        return this;
    }
}
