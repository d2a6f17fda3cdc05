// Stand-in for the iTween plugin: MoveTo, ScaleTo, ScaleFrom and FadeTo as real tweens over frames
// (linear easing), keys read case-insensitively; at the end the object is where it was sent and
// oncomplete is sent to its target. Not iTween's code.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public string method;
    Hashtable args;
    Vector3 from, to;
    float duration, delay, elapsed;
    bool started, finished;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "ScaleTo", args); }

    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "FadeTo", args); }

    /// <summary>Sets the given scale at once and tweens back to the scale the object had.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 original = target.transform.localScale;
        target.transform.localScale = Destination(args, original);
        args["x"] = original.x;
        args["y"] = original.y;
        args["z"] = original.z;
        Launch(target, "ScaleTo", args);
    }

    static void Launch(GameObject target, string method, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.method = method;
        tween.args = args;
        tween.duration = Number(args, "time", 1f);
        tween.delay = Number(args, "delay", 0f);
    }

    static float Number(Hashtable args, string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

    /// <summary>
    /// Only the x, y and z keys are read; iTween also accepts a "position" or "scale" value, which
    /// this stub ignores, leaving those axes where they were.
    /// </summary>
    static Vector3 Destination(Hashtable args, Vector3 current)
    {
        return new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
    }

    bool Local { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

    Vector3 Current
    {
        get
        {
            if (method == "ScaleTo") return transform.localScale;
            if (method == "MoveTo") return Local ? transform.localPosition : transform.position;
            UISprite sprite = GetComponent<UISprite>();
            return new Vector3(sprite != null ? sprite.color.a : 1f, 0f, 0f);
        }
        set
        {
            if (method == "ScaleTo") transform.localScale = value;
            else if (method == "MoveTo" && Local) transform.localPosition = value;
            else if (method == "MoveTo") transform.position = value;
            else if (GetComponent<UISprite>() != null) GetComponent<UISprite>().color.a = value.x;
        }
    }

    void Update()
    {
        if (finished) return;
        bool unscaled = args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"];
        float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!started)
        {
            delay -= dt;
            if (delay > 1e-5f) return;
            started = true;
            from = Current;
            to = method == "FadeTo" ? new Vector3(Number(args, "alpha", from.x), 0f, 0f) : Destination(args, from);
            dt = 0f;
        }
        elapsed += dt;
        float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        Current = from + (to - from) * t;
        if (t < 1f) return;
        // Only the string "pingpong" loops here; iTween also takes "loop" and LoopType values,
        // which in this stub end the tween after one pass.
        if ((args["looptype"] as string) == "pingpong")
        {
            Vector3 back = from;
            from = to;
            to = back;
            elapsed = 0f;
            return;
        }
        finished = true;
        Destroy(this);
        if (args.ContainsKey("oncomplete"))
        {
            // No oncompleteparams value is sent with the message, whereas iTween passes it as the
            // argument.
            GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
            target.SendMessage((string)args["oncomplete"]);
        }
    }
}
