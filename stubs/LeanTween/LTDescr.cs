// Stand-in for LTDescr (LeanTween 2.x tweening library, not available here): one tween and its settings.
using System;
using UnityEngine;

public class LTDescr
{
    internal enum Kind { Value, Color, Move, MoveLocalX, MoveLocalY, MoveLocalZ, Scale, RotateAroundLocal, DelayedCall }

    public int id { get; internal set; }
    internal GameObject go;
    internal bool hasGo;
    internal Kind kind;
    internal Vector3 from;
    internal Vector3 to;
    internal Color fromColor;
    internal Color toColor;
    internal Transform toTrans;
    internal Vector3 axis;
    internal float lastAngle;
    internal float time;
    internal float passed;
    internal float delay;
    internal float direction = 1f;
    internal int loopCount;
    internal bool pingPong;
    internal bool loops;
    internal bool started;
    internal bool removed;
    internal bool ignoreTimeScale;
    internal LeanTweenType ease = LeanTweenType.linear;
    Action<float> onUpdateFloat;
    Action<Color> onUpdateColor;
    Action onComplete;
    Action<object> onCompleteParam;
    object onCompleteArg;

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setEaseInBounce()
    {
        return setEase(LeanTweenType.easeInBounce);
    }

    public LTDescr setEaseInQuart()
    {
        return setEase(LeanTweenType.easeInQuart);
    }

    public LTDescr setEaseOutBounce()
    {
        return setEase(LeanTweenType.easeOutBounce);
    }

    public LTDescr setEaseOutExpo()
    {
        return setEase(LeanTweenType.easeOutExpo);
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        ignoreTimeScale = useUnScaledTime;
        return this;
    }

    public LTDescr setLoopCount(int loopCount)
    {
        loops = true;
        pingPong = false;
        this.loopCount = loopCount;
        return this;
    }

    public LTDescr setLoopPingPong()
    {
        loops = true;
        pingPong = true;
        if (loopCount == 0)
        {
            loopCount = -1;
        }
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete, object onCompleteParam)
    {
        this.onCompleteParam = onComplete;
        onCompleteArg = onCompleteParam;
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

    // Advances the tween by dt seconds; true when it has finished.
    internal bool Step(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            return false;
        }
        try
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            passed += dt * direction;
            float ratio = time > 0f ? Mathf.Clamp01(passed / time) : (direction > 0f ? 1f : 0f);
            Apply(Ease(ease, ratio));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        bool ended = direction > 0f ? passed >= time : passed <= 0f;
        if (!ended)
        {
            return false;
        }
        loopCount--;
        if (pingPong)
        {
            direction = -direction;
        }
        else
        {
            passed = 0f;
        }
        return !loops || loopCount == 0;
    }

    void Begin()
    {
        Transform t = hasGo ? go.transform : null;
        switch (kind)
        {
            case Kind.Move:
                from = t.position;
                break;
            case Kind.MoveLocalX:
                from = new Vector3(t.localPosition.x, 0f, 0f);
                break;
            case Kind.MoveLocalY:
                from = new Vector3(t.localPosition.y, 0f, 0f);
                break;
            case Kind.MoveLocalZ:
                from = new Vector3(t.localPosition.z, 0f, 0f);
                break;
            case Kind.Scale:
                from = t.localScale;
                break;
        }
    }

    void Apply(float e)
    {
        Transform t = hasGo ? go.transform : null;
        float x = from.x + (to.x - from.x) * e;
        Vector3 p;
        switch (kind)
        {
            case Kind.Value:
                if (onUpdateFloat != null)
                {
                    onUpdateFloat(x);
                }
                break;
            case Kind.Color:
                Color c = new Color(
                    fromColor.r + (toColor.r - fromColor.r) * e,
                    fromColor.g + (toColor.g - fromColor.g) * e,
                    fromColor.b + (toColor.b - fromColor.b) * e,
                    fromColor.a + (toColor.a - fromColor.a) * e);
                if (onUpdateColor != null)
                {
                    onUpdateColor(c);
                }
                break;
            case Kind.Move:
                if (toTrans != null)
                {
                    to = toTrans.position;
                }
                t.position = from + (to - from) * e;
                break;
            case Kind.MoveLocalX:
                p = t.localPosition;
                p.x = x;
                t.localPosition = p;
                break;
            case Kind.MoveLocalY:
                p = t.localPosition;
                p.y = x;
                t.localPosition = p;
                break;
            case Kind.MoveLocalZ:
                p = t.localPosition;
                p.z = x;
                t.localPosition = p;
                break;
            case Kind.Scale:
                t.localScale = from + (to - from) * e;
                break;
            case Kind.RotateAroundLocal:
                t.localRotation = t.localRotation * Quaternion.AngleAxis(x - lastAngle, axis);
                lastAngle = x;
                break;
        }
    }

    internal void Complete()
    {
        try
        {
            if (onComplete != null)
            {
                onComplete();
            }
            if (onCompleteParam != null)
            {
                onCompleteParam(onCompleteArg);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    // Robert Penner's easing equations on a 0..1 ratio.
    static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInQuart:
                return t * t * t * t;
            case LeanTweenType.easeOutExpo:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
            case LeanTweenType.easeInBounce:
                return 1f - OutBounce(1f - t);
            case LeanTweenType.easeOutBounce:
                return OutBounce(t);
            default:
                return t;
        }
    }

    static float OutBounce(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
