// Stand-in for LeanTween (dentedpixel tweening library): only the calls the game makes, tweening for real over
// Engine.FrameTick. A tween tied to a GameObject stops silently once that object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    static LTDescr Add(GameObject go, float time)
    {
        Engine.FrameTick -= Tick;
        Engine.FrameTick += Tick;
        LTDescr d = new LTDescr { id = ++lastId, go = go, hasGo = go != null, time = time };
        tweens.Add(d);
        return d;
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float r)
    {
        return a + (b - a) * r;
    }

    static Color Lerp(Color a, Color b, float r)
    {
        return new Color(a.r + (b.r - a.r) * r, a.g + (b.g - a.g) * r, a.b + (b.b - a.b) * r, a.a + (b.a - a.a) * r);
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        Vector3 from = Vector3.zero;
        LTDescr d = Add(go, time);
        d.start = () => from = t.position;
        d.apply = r => t.position = Lerp(from, to, r);
        return d;
    }

    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        float from = 0;
        LTDescr d = Add(go, time);
        d.start = () => from = t.localPosition.x;
        d.apply = r => t.localPosition = new Vector3(from + (to - from) * r, t.localPosition.y, t.localPosition.z);
        return d;
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        float from = 0;
        LTDescr d = Add(go, time);
        d.start = () => from = t.localPosition.y;
        d.apply = r => t.localPosition = new Vector3(t.localPosition.x, from + (to - from) * r, t.localPosition.z);
        return d;
    }

    // Turns by `degrees` about the local axis; each step rotates by the change since the last one.
    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float degrees, float time)
    {
        Transform t = go.transform;
        float done = 0;
        LTDescr d = Add(go, time);
        d.apply = r =>
        {
            t.Rotate(axis, degrees * r - done);
            done = degrees * r;
        };
        return d;
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        Vector3 from = Vector3.one;
        LTDescr d = Add(go, time);
        d.start = () => from = t.localScale;
        d.apply = r => t.localScale = Lerp(from, to, r);
        return d;
    }

    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    public static LTDescr value(GameObject go, float from, float to, float time)
    {
        LTDescr d = Add(go, time);
        d.apply = r => d.onUpdateFloat?.Invoke(from + (to - from) * r);
        return d;
    }

    public static LTDescr value(GameObject go, Color from, Color to, float time)
    {
        LTDescr d = Add(go, time);
        d.apply = r => d.onUpdateColor?.Invoke(Lerp(from, to, r));
        return d;
    }

    public static LTDescr value(GameObject go, Action<Color> onUpdate, Color from, Color to, float time)
    {
        return value(go, from, to, time).setOnUpdate(onUpdate);
    }

    public static LTDescr delayedCall(GameObject go, float delay, Action callback)
    {
        return Add(go, delay).setOnComplete(callback);
    }

    public static void cancel(GameObject go)
    {
        tweens.RemoveAll(d => d.hasGo && ReferenceEquals(d.go, go) && (d.dead = true));
    }

    public static void cancel(int uniqueId)
    {
        tweens.RemoveAll(d => d.id == uniqueId && (d.dead = true));
    }

    // Host side (as LeanTween.reset): drops every tween, for a fresh start.
    public static void reset()
    {
        tweens.Clear();
    }

    static void Tick()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.dead)
                continue;
            if (d.hasGo && d.go == null)
            {
                tweens.Remove(d);
                continue;
            }
            if (!d.started)
            {
                d.started = true;
                d.start?.Invoke();
            }
            d.passed += d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            bool end = d.passed >= d.time;
            float p = end ? 1 : d.passed / d.time;
            d.apply?.Invoke(d.ease(d.back ? 1 - p : p));
            if (!end)
                continue;
            if (d.loops > 0)
                d.loops--;
            if (d.loops == 0)
            {
                tweens.Remove(d);
                d.dead = true;
                d.onComplete?.Invoke();
            }
            else
            {
                d.passed = d.time > 0 ? d.passed - d.time : 0;
                if (d.pingPong)
                    d.back = !d.back;
            }
        }
    }
}
