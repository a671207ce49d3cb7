// Stand-in for LeanTween (LeanTween 2.x tweening library, not available here): a small working tween engine.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    static LTDescr Push(GameObject gameObject, LTDescr.Kind kind, Vector3 to, float time)
    {
        LTDescr d = new LTDescr();
        d.id = ++lastId;
        d.go = gameObject;
        d.hasGo = !ReferenceEquals(gameObject, null);
        d.kind = kind;
        d.to = to;
        d.time = time;
        // Tweens are kept in an unbounded list here, whereas real LeanTween has a fixed number of
        // slots, set through LeanTween.init, and reports an error when they run out.
        tweens.Add(d);
        return d;
    }

    public static LTDescr value(float from, float to, float time)
    {
        return value(null, from, to, time);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Push(gameObject, LTDescr.Kind.Value, new Vector3(to, 0f, 0f), time);
        d.from = new Vector3(from, 0f, 0f);
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
    {
        LTDescr d = Push(gameObject, LTDescr.Kind.Color, Vector3.zero, time);
        d.fromColor = from;
        d.toColor = to;
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Push(gameObject, LTDescr.Kind.Move, to, time);
    }

    public static LTDescr move(GameObject gameObject, Transform to, float time)
    {
        LTDescr d = Push(gameObject, LTDescr.Kind.Move, to.position, time);
        d.toTrans = to;
        return d;
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveLocalZ, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Push(gameObject, LTDescr.Kind.Scale, to, time);
    }

    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        LTDescr d = Push(gameObject, LTDescr.Kind.RotateAroundLocal, new Vector3(add, 0f, 0f), time);
        d.axis = axis;
        return d;
    }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Push(gameObject, LTDescr.Kind.DelayedCall, Vector3.zero, delayTime).setOnComplete(callback);
    }

    public static void cancel(GameObject gameObject)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            if (tweens[i].hasGo && ReferenceEquals(tweens[i].go, gameObject))
            {
                Remove(i);
            }
        }
    }

    public static void cancel(int uniqueId)
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            if (tweens[i].id == uniqueId)
            {
                Remove(i);
            }
        }
    }

    static void Remove(int index)
    {
        tweens[index].removed = true;
        tweens.RemoveAt(index);
    }

    internal static void Tick()
    {
        LTDescr[] current = tweens.ToArray();
        foreach (LTDescr d in current)
        {
            if (d.removed)
            {
                continue;
            }
            if (d.hasGo && d.go == null)
            {
                tweens.Remove(d);
                d.removed = true;
                continue;
            }
            if (d.Step(d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) && !d.removed)
            {
                tweens.Remove(d);
                d.removed = true;
                d.Complete();
            }
        }
    }

    internal static void Reset()
    {
        tweens.Clear();
    }
}
