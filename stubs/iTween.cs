// Stand-in for the iTween tweening library: tweens that move, scale, colour and fade a
// GameObject over time, eased, then call back with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutCubic, easeInOutBack }

    static int launches;
    int launch;
    string kind;
    Hashtable args;
    float begin, duration;
    EaseType ease;
    bool begun, finished;
    Vector3 from, to;
    readonly List<Material> materials = new List<Material>();
    readonly List<Color> fromColors = new List<Color>(), toColors = new List<Color>();

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "MoveBy", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", args); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "ScaleFrom", args); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "ColorTo", args); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "FadeTo", args); }

    /// <summary>A call identical to a tween still running on the object is dropped.</summary>
    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (var running in target.GetComponents<iTween>())
            if (running.kind == kind && !running.finished && Same(running.args, args)) return;
        var tween = target.AddComponent<iTween>();
        tween.launch = ++launches;
        tween.kind = kind;
        tween.args = args;
        tween.begin = Time.time + Number(args, "delay", 0f);
        tween.duration = Number(args, "time", 1f);
        object e = args["easetype"];
        EaseType parsed;
        // A missing or unrecognised easetype gives linear here, while iTween's own default is
        // easeOutExpo.
        tween.ease = e is EaseType ? (EaseType)e : Enum.TryParse(e as string, out parsed) ? parsed : EaseType.linear;
    }

    static bool Same(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count) return false;
        foreach (DictionaryEntry e in a)
            if (!b.ContainsKey(e.Key) || !Equals(e.Value, b[e.Key])) return false;
        return true;
    }

    static float Number(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    void Update()
    {
        if (finished || Time.time < begin) return;
        if (!begun)
        {
            // A new tween of the same kind on the same object replaces the older ones as it starts.
            foreach (var old in GetComponents<iTween>())
                if (old.kind == kind && old.launch < launch && !old.finished) { old.finished = true; Destroy(old); }
            begun = true;
            Capture();
            Call("onstart");
        }
        float p = duration <= 0f ? 1f : Mathf.Clamp01((Time.time - begin) / duration);
        Apply(Ease(p));
        if (p >= 1f)
        {
            finished = true;
            Destroy(this);
            Call("oncomplete");
        }
    }

    bool Local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

    Vector3 Axes(Vector3 v)
    {
        return new Vector3(Number(args, "x", v.x), Number(args, "y", v.y), Number(args, "z", v.z));
    }

    void Capture()
    {
        object target = args[kind.StartsWith("Scale") ? "scale" : "position"];
        switch (kind)
        {
            case "MoveTo":
                from = Local ? transform.localPosition : transform.position;
                to = target is Transform t ? (Local ? t.localPosition : t.position) : target is Vector3 v ? v : Axes(from);
                break;
            case "MoveBy":
                from = transform.localPosition;
                to = from + new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
                break;
            case "ScaleTo":
            case "ScaleFrom":
                from = transform.localScale;
                to = target is Transform s ? s.localScale : target is Vector3 sv ? sv : Axes(from);
                // ScaleFrom starts at the given scale and ends at the object's own.
                if (kind == "ScaleFrom") (from, to) = (to, from);
                break;
            default:
                bool children = !args.ContainsKey("includechildren") || (bool)args["includechildren"];
                foreach (var r in children ? GetComponentsInChildren<Renderer>() : GetComponents<Renderer>())
                {
                    Color c = r.material.color;
                    materials.Add(r.material);
                    fromColors.Add(c);
                    toColors.Add(kind == "FadeTo" ? new Color(c.r, c.g, c.b, Number(args, "alpha", 0f))
                                 : args["color"] is Color col ? col : c);
                }
                break;
        }
    }

    void Apply(float e)
    {
        Vector3 v = from + (to - from) * e;
        if (kind.StartsWith("Scale")) transform.localScale = v;
        else if (kind == "MoveBy" || (kind == "MoveTo" && Local)) transform.localPosition = v;
        else if (kind == "MoveTo") transform.position = v;
        for (int i = 0; i < materials.Count; i++)
        {
            Color a = fromColors[i], b = toColors[i];
            materials[i].color = new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e);
        }
    }

    float Ease(float p)
    {
        switch (ease)
        {
            case EaseType.easeInOutCubic:
                return p < 0.5f ? 4f * p * p * p : 1f - (float)Math.Pow(-2f * p + 2f, 3) / 2f;
            case EaseType.easeInOutBack:
                const float c = 1.70158f * 1.525f;
                return p < 0.5f ? (2f * p) * (2f * p) * ((c + 1f) * 2f * p - c) / 2f
                                : ((2f * p - 2f) * (2f * p - 2f) * ((c + 1f) * (2f * p - 2f) + c) + 2f) / 2f;
            default:
                return p;
        }
    }

    /// <summary>Sends the named callback to its "...target", else to the tweened object.</summary>
    void Call(string key)
    {
        var method = args[key] as string;
        if (method == null) return;
        var target = args[key + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, args[key + "params"]);
    }
}
