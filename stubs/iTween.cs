// Stand-in for iTween, the tweening plug-in: a small working replacement written from this game's calls. A tween is
// a component on the object it moves. After "delay" it runs the named axes to their targets in scaled time, over
// "time" seconds or at "speed" units (degrees, for rotation) a second, in world space unless "islocal"; pingPong
// goes back and forth without end, otherwise it ends by sending "oncomplete" to "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutElastic }

    public enum LoopType { none, pingPong }

    string kind;
    Hashtable args;
    Vector3 from, to;
    float delay, duration = -1, elapsed;

    /// <summary>Keys are matched with case ignored.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);

    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);

    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "rotate", args);

    /// <summary>A new tween takes the place of one of the same kind still running on the object.</summary>
    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (var running in target.GetComponents<iTween>())
            if (running.kind == kind) Destroy(running);
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.delay = tween.Number("delay", 0);
    }

    float Number(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    bool Local => args["islocal"] is true;

    Vector3 Value
    {
        get => kind == "scale" ? transform.localScale : kind == "rotate" ? transform.eulerAngles
            : Local ? transform.localPosition : transform.position;
        set
        {
            if (kind == "scale") transform.localScale = value;
            else if (kind == "rotate") transform.eulerAngles = value;
            else if (Local) transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        if ((delay -= Time.deltaTime) > 0) return;
        if (duration < 0)
        {
            from = Value;
            to = new Vector3(Number("x", from.x), Number("y", from.y), Number("z", from.z));
            duration = args.ContainsKey("time") ? Number("time", 0) : (to - from).magnitude / Number("speed", 1);
        }
        elapsed += Time.deltaTime;
        float done = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
        Value = from + (to - from) * (args["easetype"] is EaseType.easeOutElastic ? Elastic(done) : done);
        if (done < 1) return;
        if (args["looptype"] is LoopType.pingPong)
        {
            (from, to) = (to, from);
            elapsed = 0;
            return;
        }
        Destroy(this);
        if (args["oncomplete"] is string message) ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(message);
    }

    /// <summary>Overshoots and settles on the target.</summary>
    static float Elastic(float t) => t >= 1 ? 1 : 1 + MathF.Pow(2, -10 * t) * MathF.Sin((t * 10 - 0.75f) * 2 * MathF.PI / 3);
}
