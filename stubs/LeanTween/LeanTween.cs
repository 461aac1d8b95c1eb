// Stand-in for the LeanTween tween library: LeanTween, LTDescr and LeanTweenType; tweens advance once a frame in UpdateAll.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only seven ease types exist in this stub; the library's LeanTweenType has many more, such as
/// easeInOutQuad and the elastic eases.
/// </summary>
public enum LeanTweenType
{
    linear, easeOutQuad, easeInQuad, easeInBounce, easeOutBounce, easeInBack, easeOutBack
}

public class LTDescr
{
    internal enum Kind { Move, MoveLocal, MoveLocalX, MoveLocalY, Scale, ScaleX, RotateZ, Value, Call }

    private static int s_NextId;

    internal readonly Kind kind;
    internal readonly GameObject gameObject;
    internal readonly bool hasGameObject;
    internal Vector3 from, to;
    internal float time, passed, delay;
    internal bool started, finished, ignoreTimeScale, fromGiven;
    internal int loops, direction = 1;
    internal LeanTweenType easeType = LeanTweenType.linear;
    internal Action onComplete;
    internal Action<float> onUpdate;

    internal LTDescr(Kind kind, GameObject gameObject, Vector3 to, float time)
    {
        this.kind = kind;
        this.gameObject = gameObject;
        hasGameObject = !ReferenceEquals(gameObject, null);
        this.to = to;
        this.time = time;
        id = ++s_NextId;
    }

    public int id { get; }
    /// <summary>
    /// Here uniqueId is the same number as id; LeanTween's own uniqueId also packs a reuse counter
    /// into its upper bits, so the two differ there.
    /// </summary>
    public int uniqueId { get { return id; } }

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType easeType) { this.easeType = easeType; return this; }
    public LTDescr setEaseOutBack() { return setEase(LeanTweenType.easeOutBack); }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setLoopPingPong() { loops = -1; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }

    // Start values are read when the tween starts (after its delay), as LeanTween does.
    internal void Begin()
    {
        started = true;
        if (fromGiven || !hasGameObject) return;
        Transform t = gameObject.transform;
        switch (kind)
        {
            case Kind.Move: from = t.position; break;
            case Kind.MoveLocal: case Kind.MoveLocalX: case Kind.MoveLocalY: from = t.localPosition; break;
            case Kind.Scale: case Kind.ScaleX: from = t.localScale; break;
            case Kind.RotateZ:
                from.x = t.localEulerAngles.z;
                to.x = ClosestRotation(from.x, to.x);
                break;
        }
    }

    private static float ClosestRotation(float from, float to)
    {
        float tMinus = to - 360f, tPlus = to + 360f, tBest = to;
        if (Mathf.Abs(from - tMinus) < Mathf.Abs(from - tBest)) tBest = tMinus;
        if (Mathf.Abs(from - tPlus) < Mathf.Abs(from - tBest)) tBest = tPlus;
        return tBest;
    }

    internal void Apply(float ratio)
    {
        float e = LeanTween.Ease(easeType, ratio);
        Vector3 v = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
        Transform t = hasGameObject && kind != Kind.Value && kind != Kind.Call ? gameObject.transform : null;
        Vector3 p;
        switch (kind)
        {
            case Kind.Move: t.position = v; break;
            case Kind.MoveLocal: t.localPosition = v; break;
            case Kind.MoveLocalX: p = t.localPosition; p.x = v.x; t.localPosition = p; break;
            case Kind.MoveLocalY: p = t.localPosition; p.y = v.y; t.localPosition = p; break;
            case Kind.Scale: t.localScale = v; break;
            case Kind.ScaleX: p = t.localScale; p.x = v.x; t.localScale = p; break;
            case Kind.RotateZ: p = t.localEulerAngles; p.z = v.x; t.localEulerAngles = p; break;
        }
        if (onUpdate != null && kind != Kind.Call) onUpdate(kind == Kind.Value ? v.x : e);
    }
}

/// <summary>
/// LeanTween moves its tweens from the Update of a GameObject it creates for itself; in this stub
/// nothing moves unless UpdateAll is called once per frame.
/// </summary>
public static class LeanTween
{
    private static readonly List<LTDescr> s_Tweens = new List<LTDescr>();

    private static LTDescr Add(LTDescr.Kind kind, GameObject gameObject, Vector3 to, float time)
    {
        var d = new LTDescr(kind, gameObject, to, time);
        s_Tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(LTDescr.Kind.Move, gameObject, to, time); }
    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Add(LTDescr.Kind.MoveLocal, gameObject, to, time); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(LTDescr.Kind.MoveLocalX, gameObject, new Vector3(to, 0, 0), time); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(LTDescr.Kind.MoveLocalY, gameObject, new Vector3(0, to, 0), time); }
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(LTDescr.Kind.Scale, gameObject, to, time); }
    public static LTDescr scaleX(GameObject gameObject, float to, float time) { return Add(LTDescr.Kind.ScaleX, gameObject, new Vector3(to, 0, 0), time); }
    public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Add(LTDescr.Kind.RotateZ, gameObject, new Vector3(to, 0, 0), time); }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Add(LTDescr.Kind.Value, gameObject, new Vector3(to, 0, 0), time);
        d.from = new Vector3(from, 0, 0);
        d.fromGiven = true;
        return d;
    }

    public static LTDescr value(float from, float to, float time) { return value(null, from, to, time); }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Add(LTDescr.Kind.Call, gameObject, Vector3.zero, delayTime).setOnComplete(callback);
    }

    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in s_Tweens) if (d.hasGameObject && d.gameObject == gameObject) d.finished = true;
    }

    public static void cancel(GameObject gameObject, int uniqueId)
    {
        foreach (LTDescr d in s_Tweens) if (d.id == uniqueId && d.hasGameObject && d.gameObject == gameObject) d.finished = true;
    }

    internal static void Clear() { s_Tweens.Clear(); }

    // One frame: each tween advances by the scaled frame time (or the unscaled one when it ignores time scale); tweens
    // whose GameObject was destroyed are dropped without callbacks. Tweens made during this call start next frame.
    public static void UpdateAll()
    {
        foreach (LTDescr d in s_Tweens.ToArray())
        {
            if (d.finished) continue;
            if (d.hasGameObject && d.gameObject == null) { d.finished = true; continue; }
            float tStep = d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (d.delay > 0f)
            {
                d.delay -= tStep;
                if (d.delay > 1e-5f) continue;
                tStep = Mathf.Max(0f, -d.delay);
                d.delay = 0f;
            }
            try
            {
                if (!d.started) d.Begin();
                d.passed += tStep;
                bool tDone = d.passed >= d.time - 1e-5f;
                float tRatio = tDone ? 1f : Mathf.Clamp01(d.passed / d.time);
                d.Apply(d.direction > 0 ? tRatio : 1f - tRatio);
                if (!tDone || d.finished) continue;
                if (d.loops > 0) d.loops--;
                if (d.loops != 0)
                {
                    d.direction = -d.direction;
                    d.passed = d.time > 0f ? Mathf.Min(d.passed - d.time, d.time) : 0f;
                    continue;
                }
                d.finished = true;
                d.onComplete?.Invoke();
            }
            catch (Exception e)
            {
                d.finished = true;
                Debug.LogException(e);
            }
        }
        s_Tweens.RemoveAll(d => d.finished);
    }

    internal static float Ease(LeanTweenType type, float t)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return -t * (t - 2f);
            case LeanTweenType.easeInBack: return t * t * ((s + 1f) * t - s);
            case LeanTweenType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            case LeanTweenType.easeOutBounce: return Bounce(t);
            case LeanTweenType.easeInBounce: return 1f - Bounce(1f - t);
            default: return t;
        }
    }

    private static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
