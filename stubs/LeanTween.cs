// Stand-in for the LeanTween plug-in, not the plug-in: a small working replacement. A tween moves or
// scales its object to the target over its time, on scaled or, when asked, unscaled time, then calls
// its onComplete; cancel ends it by id. Eases are taken as linear.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutSine }

public class LTDescr
{
    public int id;
    internal Transform target;
    internal bool scale, unscaled;
    internal Vector3 from, to;
    internal float time, elapsed;
    internal Action done;

    public LTDescr setEase(LeanTweenType easeType) => this;
    public LTDescr setEaseOutElastic() => this;
    public LTDescr setOnComplete(Action onComplete)
    {
        done = onComplete;
        return this;
    }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        unscaled = useUnScaledTime;
        return this;
    }
}

public static class LeanTween
{
    static List<LTDescr> tweens = new List<LTDescr>();
    static int ids;

    static LeanTween() { Engine.tick += Tick; }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) => Add(rectTrans, false, to, time);
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => Add(gameObject.transform, true, to, time);
    public static void cancel(int uniqueId) => tweens.RemoveAll(t => t.id == uniqueId);

    static LTDescr Add(Transform target, bool scale, Vector3 to, float time)
    {
        var tween = new LTDescr { id = ++ids, target = target, scale = scale, to = to, time = time };
        tween.from = scale ? target.localScale : target.localPosition;
        tweens.Add(tween);
        return tween;
    }

    static void Tick()
    {
        foreach (var t in tweens.ToArray())
        {
            if (!tweens.Contains(t))
                continue;
            if (!t.target)
            {
                tweens.Remove(t);
                continue;
            }
            t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            var value = t.from + (t.to - t.from) * Math.Min(t.elapsed / t.time, 1);
            if (t.scale)
                t.target.localScale = value;
            else
                t.target.localPosition = value;
            if (t.elapsed >= t.time && tweens.Remove(t) && t.done != null)
                Engine.Guard(t.done);
        }
    }
}
