// Stand-in for LeanTween: moves, rotations and values tweened each frame by scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only five curves exist in this stub; the library's LeanTweenType has many more, such as
/// easeInQuad and easeOutBounce.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad, easeSpring, easeShake, punch }

// FlyController only declares one.
public class LTBezierPath { }

public class LTDescr
{
    internal enum Kind { Move, MoveX, RotateAroundLocal, Value }

    public int id;
    internal Kind kind;
    internal GameObject go;
    internal Vector3 from, to, axis;
    internal float time, passed, applied;
    // How many times it plays; below 0 for ever.
    internal int loops = 1;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
    public LTDescr setLoopClamp() { if (loops == 1) loops = -1; return this; }
    public LTDescr setRepeat(int repeat) { loops = repeat; return this; }
    // For rotateAroundLocal, to.x is the angle.
    public LTDescr setTo(Vector3 to) { this.to = to; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeOutQuad: return t * (2 - t);
            case LeanTweenType.easeSpring: return 1 - Mathf.Cos(t * Mathf.PI * 2.5f) * (1 - t) * (1 - t);
            case LeanTweenType.easeShake: return Mathf.Sin(t * Mathf.PI * 2);
            case LeanTweenType.punch: return Mathf.Sin(t * Mathf.PI * 4.5f) * (1 - t) * (1 - t);
            default: return t;
        }
    }

    // Advances by dt; false once it has finished.
    internal bool Tick(float dt)
    {
        passed += dt;
        float t = time > 0 ? passed / time : 1;
        bool back = ease == LeanTweenType.easeShake || ease == LeanTweenType.punch;
        Vector3 now = t < 1 ? from + (to - from) * Ease(ease, t) : back ? from : to;
        Transform tr = go.transform;
        switch (kind)
        {
            case Kind.Move: tr.position = now; break;
            case Kind.MoveX: tr.position = new Vector3(now.x, tr.position.y, tr.position.z); break;
            case Kind.RotateAroundLocal:
                tr.rotation = tr.rotation * Quaternion.AngleAxis(now.x - applied, axis);
                applied = now.x;
                break;
        }
        onUpdate?.Invoke(now.x);
        if (t < 1) return true;
        if (loops >= 0 && --loops <= 0)
        {
            onComplete?.Invoke();
            return false;
        }
        passed = 0;
        applied = 0;
        return true;
    }
}

public static class LeanTween
{
    /// <summary>
    /// Grows without limit in this stub, unlike the library, which keeps a fixed number of tween
    /// slots (400 unless set otherwise) and reports an error when they run out.
    /// </summary>
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;
    static LeanTweenTicker ticker;

    static LTDescr Add(LTDescr.Kind kind, GameObject go, Vector3 from, Vector3 to, float time)
    {
        if (!ticker)
            ticker = new GameObject("~LeanTween").AddComponent<LeanTweenTicker>();
        var d = new LTDescr { id = ++lastId, kind = kind, go = go, from = from, to = to, time = time };
        tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject go, Vector3 to, float time) =>
        Add(LTDescr.Kind.Move, go, go.transform.position, to, time);

    public static LTDescr moveX(GameObject go, float to, float time) =>
        Add(LTDescr.Kind.MoveX, go, new Vector3(go.transform.position.x, 0, 0), new Vector3(to, 0, 0), time);

    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float add, float time)
    {
        LTDescr d = Add(LTDescr.Kind.RotateAroundLocal, go, Vector3.zero, new Vector3(add, 0, 0), time);
        d.axis = axis;
        return d;
    }

    public static LTDescr value(GameObject go, float from, float to, float time) =>
        Add(LTDescr.Kind.Value, go, new Vector3(from, 0, 0), new Vector3(to, 0, 0), time);

    public static bool isTweening(int id) => tweens.Exists(d => d.id == id && d.go);

    public static void cancel(int id) => tweens.RemoveAll(d => d.id == id);

    internal static void Update(float dt)
    {
        // A copy, as callbacks may start or cancel tweens.
        foreach (LTDescr d in tweens.ToArray())
            if (tweens.Contains(d) && (!d.go || !d.Tick(dt)))
                tweens.Remove(d);
    }
}

// The hidden object's component that ticks the tweens.
class LeanTweenTicker : MonoBehaviour
{
    void Update() { LeanTween.Update(Time.deltaTime); }
}
