// Stand-in for iTween: Hash, MoveTo, ScaleTo, ValueTo and ShakePosition as the scripts call them, run in the
// engine's frame loop (scaled Time.deltaTime) while the target object is active; "onupdate" (with the
// current value) and "oncomplete" reach the target object as messages, so private handlers run. A new
// tween of the same kind on the same object replaces the old one; a destroyed target ends its tweens.
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeInBack, easeOutBack, easeInOutBack, easeOutCubic, easeInOutQuart, easeOutQuart, easeOutExpo }

    /// <summary>Pairs the arguments into a table: key, value, key, value...</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return table;
    }

    /// <summary>Keys: x, y, z or position, islocal, time, delay, easetype, oncomplete.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        bool local = args["islocal"] is bool b && b;
        Transform tr = target.transform;
        bool all = args.ContainsKey("position");
        Vector3 to = all ? (Vector3)args["position"] : Vector3.zero;
        bool mx = all || args.ContainsKey("x"), my = all || args.ContainsKey("y"), mz = all || args.ContainsKey("z");
        if (!all)
        {
            if (mx) to.x = Num(args, "x", 0f);
            if (my) to.y = Num(args, "y", 0f);
            if (mz) to.z = Num(args, "z", 0f);
        }
        Launch(target, "move", args, () =>
        {
            Vector3 from = local ? tr.localPosition : tr.position;
            return e =>
            {
                Vector3 p = local ? tr.localPosition : tr.position;
                if (mx) p.x = from.x + (to.x - from.x) * e;
                if (my) p.y = from.y + (to.y - from.y) * e;
                if (mz) p.z = from.z + (to.z - from.z) * e;
                if (local) tr.localPosition = p; else tr.position = p;
            };
        });
    }

    /// <summary>Keys: scale, time, delay, easetype, oncomplete.</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        Transform tr = target.transform;
        Vector3 to = args.ContainsKey("scale") ? (Vector3)args["scale"] : tr.localScale;
        Launch(target, "scale", args, () =>
        {
            Vector3 from = tr.localScale;
            return e => tr.localScale = Vector3.LerpUnclamped(from, to, e);
        });
    }

    /// <summary>Keys: from, to (int or float), time, delay, easetype, onupdate, oncomplete. The handlers
    /// named by onupdate take a float, so the current value is sent as a float.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (target == null) return;
        float from = Num(args, "from", 0f), to = Num(args, "to", 0f);
        string onupdate = args["onupdate"] as string;
        Launch(target, "value", args, () => e =>
        {
            if (onupdate != null)
                target.SendMessage(onupdate, from + (to - from) * e, SendMessageOptions.DontRequireReceiver);
        });
    }

    /// <summary>Shakes the object's position randomly within amount, less and less, for time seconds,
    /// then puts it back where it was.</summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        if (target == null) return;
        Transform tr = target.transform;
        Hashtable args = Hash("time", time, "easetype", EaseType.linear);
        Tween tween = null;
        tween = Launch(target, "shake", args, () => p =>
        {
            float k = 1f - p;
            Vector3 offset = p >= 1f ? Vector3.zero : new Vector3(
                UnityEngine.Random.Range(-amount.x, amount.x) * k,
                UnityEngine.Random.Range(-amount.y, amount.y) * k,
                UnityEngine.Random.Range(-amount.z, amount.z) * k);
            tween.SetOffset(tr, offset);
        });
    }

    // ---- tweens, stepped by DOTween's runner ----

    /// <summary>One tween on one object: waits its delay, reads its start value, then feeds the eased
    /// progress to its setter each frame.</summary>
    class Tween : DG.Tweening.Tween
    {
        public GameObject target;
        public string kind, oncomplete;
        public float time;
        public EaseType ease;
        Vector3 offset;   // a shake's current displacement, removed again at its end

        public void SetOffset(Transform tr, Vector3 next)
        {
            tr.position = tr.position + (next - offset);
            offset = next;
        }

        /// <summary>Stopped by a newer tween of its kind: a shake puts its object back first.</summary>
        public void Cancel()
        {
            over = true;
            if (target != null && kind == "shake") SetOffset(target.transform, Vector3.zero);
        }

        internal override bool Step(float dt)
        {
            if (over) return false;
            if (target == null) { over = true; return false; }
            if (!target.activeInHierarchy) return true;
            if (!Advance(dt)) return true;
            bool done = elapsed >= time;
            apply(Curve(ease, done ? 1f : elapsed / time));
            if (!done) return true;
            over = true;
            if (oncomplete != null && target != null)
                target.SendMessage(oncomplete, null, SendMessageOptions.DontRequireReceiver);
            return false;
        }
    }

    static Tween Launch(GameObject target, string kind, Hashtable args, Func<Action<float>> begin)
    {
        foreach (Tween old in DOTween.Live<Tween>())
            if (old.target == target && old.kind == kind) old.Cancel();
        Tween tween = new Tween
        {
            target = target,
            kind = kind,
            time = Num(args, "time", 1f),
            delay = Num(args, "delay", 0f),
            ease = args["easetype"] is EaseType e ? e : EaseType.easeOutExpo,
            oncomplete = args["oncomplete"] as string,
            begin = begin,
        };
        DOTween.Add(tween);
        return tween;
    }

    static float Num(Hashtable args, string key, float fallback)
    {
        object v = args[key];
        return v == null ? fallback : Convert.ToSingle(v);
    }

    static float Curve(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInBack: return EaseCurves.InBack(t);
            case EaseType.easeOutBack: return EaseCurves.OutBack(t);
            case EaseType.easeInOutBack: return EaseCurves.InOutBack(t);
            case EaseType.easeOutCubic: return EaseCurves.OutCubic(t);
            case EaseType.easeInOutQuart: return EaseCurves.InOutQuart(t);
            case EaseType.easeOutQuart: return EaseCurves.OutQuart(t);
            default: return EaseCurves.OutExpo(t);
        }
    }
}
