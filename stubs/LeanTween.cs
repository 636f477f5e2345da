// Replacement of the LeanTween tween library: the calls the game makes, done plainly and driven by
// the engine stand-in's frames (UnityEngine.Engine calls LeanTween.Update once a frame).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInOutQuart
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static GameObject _tweenEmpty;

    /// <summary>The object that tweens made without an object belong to (made on first use).</summary>
    public static GameObject tweenEmpty
    {
        get
        {
            if (_tweenEmpty == null)
            {
                _tweenEmpty = new GameObject("~LeanTween");
                UnityEngine.Object.DontDestroyOnLoad(_tweenEmpty);
            }
            return _tweenEmpty;
        }
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return delayedCall(tweenEmpty, delayTime, callback);
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        LTDescr tween = Add(new LTDescr(LTDescr.Kind.Delay, gameObject, delayTime));
        tween.setOnComplete(callback);
        return tween;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr tween = new LTDescr(LTDescr.Kind.Float, gameObject, time);
        tween.fromFloat = from;
        tween.toFloat = to;
        return Add(tween);
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
    {
        LTDescr tween = new LTDescr(LTDescr.Kind.Color, gameObject, time);
        tween.fromColor = from;
        tween.toColor = to;
        tween.onUpdateColor = callOnUpdate;
        return Add(tween);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = new LTDescr(LTDescr.Kind.Move, gameObject, time);
        tween.toVector = to;
        return Add(tween);
    }

    /// <summary>Stops every tween of the object without calling its onComplete.</summary>
    public static void cancel(GameObject gameObject)
    {
        cancel(gameObject, false);
    }

    /// <summary>Stops every tween of the object; the game passes callOnComplete false only.</summary>
    public static void cancel(GameObject gameObject, bool callOnComplete)
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tween.removed && ReferenceEquals(tween.gameObject, gameObject))
            {
                tween.cancel();
            }
        }
    }

    /// <summary>Advances every tween by one frame. The engine calls it once a frame.</summary>
    internal static void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.removed)
            {
                continue;
            }
            if (tween.gameObject == null)
            {
                // Its object was destroyed: dropped without a call.
                tween.cancel();
                continue;
            }
            tween.Advance(tween.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }
    }

    /// <summary>Drops every tween and forgets tweenEmpty (between tests).</summary>
    internal static void Reset()
    {
        foreach (LTDescr tween in tweens)
        {
            tween.removed = true;
        }
        tweens.Clear();
        _tweenEmpty = null;
    }

    private static LTDescr Add(LTDescr tween)
    {
        tweens.Add(tween);
        return tween;
    }

    internal static void Remove(LTDescr tween)
    {
        tweens.Remove(tween);
    }
}

/// <summary>One running tween; its setters return it so they can be chained.</summary>
public class LTDescr
{
    internal enum Kind { Delay, Float, Color, Move }

    internal readonly Kind kind;
    internal readonly GameObject gameObject;
    internal readonly float time;
    internal bool removed;
    internal bool useUnscaledTime;

    internal float fromFloat, toFloat;
    internal Color fromColor, toColor;
    internal Vector3 fromVector, toVector;
    internal Action<Color> onUpdateColor;

    private Action<float> onUpdateFloat;
    private Action onComplete;
    private Action<object> onCompleteWithParam;
    private object onCompleteParam;
    private LeanTweenType ease = LeanTweenType.linear;
    private bool pingPong;
    private bool backward;
    private bool started;
    private float passed;

    internal LTDescr(Kind kind, GameObject gameObject, float time)
    {
        this.kind = kind;
        this.gameObject = gameObject;
        this.time = time;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        useUnscaledTime = useUnScaledTime;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam)
    {
        onCompleteWithParam = onComplete;
        this.onCompleteParam = onCompleteParam;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>Goes to the end and back forever; the game passes loops -1 only.</summary>
    public LTDescr setLoopPingPong(int loops)
    {
        // The loops count is ignored; LeanTween itself stops after that many back-and-forth cycles
        // when the count is positive.
        pingPong = true;
        return this;
    }

    /// <summary>Stops the tween; nothing more of it is called.</summary>
    public void cancel()
    {
        if (!removed)
        {
            removed = true;
            LeanTween.Remove(this);
        }
    }

    internal void Advance(float deltaTime)
    {
        if (!started)
        {
            started = true;
            if (kind == Kind.Move)
            {
                fromVector = gameObject.transform.position;
            }
        }

        passed += deltaTime;
        // The small margin keeps summed frame times (6 x 1/60 s for 0.1 s) from missing a frame.
        while (passed >= time - 0.0001f)
        {
            if (!pingPong || time <= 0f)
            {
                Finish();
                return;
            }
            passed = Math.Max(0f, passed - time);
            backward = !backward;
        }
        Apply(Ratio(passed / time));
    }

    private float Ratio(float linear)
    {
        float t = backward ? 1f - linear : linear;
        switch (ease)
        {
            case LeanTweenType.easeOutQuad:
                return -t * (t - 2f);
            case LeanTweenType.easeInOutQuart:
                if (t < 0.5f)
                {
                    return 8f * t * t * t * t;
                }
                t -= 1f;
                return 1f - 8f * t * t * t * t;
            default:
                return t;
        }
    }

    private void Finish()
    {
        cancel();
        Apply(Ratio(1f));
        CallComplete();
    }

    private void Apply(float ratio)
    {
        switch (kind)
        {
            case Kind.Float:
                if (onUpdateFloat != null)
                {
                    onUpdateFloat(fromFloat + (toFloat - fromFloat) * ratio);
                }
                break;
            case Kind.Color:
                if (onUpdateColor != null)
                {
                    onUpdateColor(Color.Lerp(fromColor, toColor, ratio));
                }
                break;
            case Kind.Move:
                if (gameObject != null)
                {
                    gameObject.transform.position = Vector3.Lerp(fromVector, toVector, ratio);
                }
                break;
            default:
                if (onUpdateFloat != null)
                {
                    onUpdateFloat(ratio);
                }
                break;
        }
    }

    private void CallComplete()
    {
        if (onComplete != null)
        {
            onComplete();
        }
        if (onCompleteWithParam != null)
        {
            onCompleteWithParam(onCompleteParam);
        }
    }
}
