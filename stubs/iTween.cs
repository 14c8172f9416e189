// Stand-in for the iTween plug-in, not the plug-in: a small working replacement. Each tween is a
// component on its object that moves or scales it over its time (1 s unless "time" is given) on
// scaled time, after its "delay". Once its delay is over, a tween ends any tween of the same kind
// still running on the object. Eases are taken as linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutBounce }
    public enum LoopType { none, pingPong }

    string kind;
    Hashtable args;
    float delay, time, elapsed;
    bool begun;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
    /// <summary>Shakes the scale by the given amounts and brings it back to where it began.</summary>
    public static void PunchScale(GameObject target, Hashtable args) => Launch(target, "punch", args);
    public static void Stop(GameObject target)
    {
        foreach (var tween in target.GetComponents<iTween>())
            tween.End();
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.delay = Get(args, "delay", 0);
        tween.time = Get(args, "time", 1);
    }
    static float Get(Hashtable args, string key, float value) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value;

    void End()
    {
        enabled = false;
        Destroy(this);
    }

    Vector3 Value
    {
        get => kind != "move" ? transform.localScale : args["islocal"] is true ? transform.localPosition : transform.position;
        set
        {
            if (kind != "move")
                transform.localScale = value;
            else if (args["islocal"] is true)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    void Update()
    {
        if (!begun)
        {
            if ((delay -= Time.deltaTime) > 0)
                return;
            begun = true;
            foreach (var tween in GetComponents<iTween>())
                if (tween != this && tween.begun && tween.kind == kind)
                    tween.End();
            from = Value;
            to = kind == "punch" ? new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0))
                : new Vector3(Get(args, "x", from.x), Get(args, "y", from.y), Get(args, "z", from.z));
        }
        elapsed += Time.deltaTime;
        float p = Math.Min(elapsed / time, 1);
        Value = kind == "punch" ? from + to * (MathF.Sin(p * MathF.PI * 2) * (1 - p)) : from + (to - from) * p;
        if (p < 1)
            return;
        if (args["looptype"] is LoopType.pingPong)
        {
            (from, to) = (to, from);
            elapsed = 0;
        }
        else
            End();
    }
}
