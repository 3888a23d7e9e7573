// Stand-in for the iTween tweening package: MoveTo and ScaleTo run in frames on their object
// (linear easing), loop when asked, and send onComplete by name when they end.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInBack, easeOutBack, easeInOutBack, spring, punch }
    public enum LoopType { none, loop, pingPong }

    bool isScale, begun, loop;
    Vector3 from, to;
    float? targetY;
    Vector3? target;
    float time, delay, elapsed;
    string onComplete;
    GameObject onCompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, true); }

    public static void Stop(GameObject target)
    {
        foreach (var t in target.GetComponents<iTween>()) { t.enabled = false; Destroy(t); }
    }

    static void Launch(GameObject go, Hashtable args, bool scale)
    {
        var t = go.AddComponent<iTween>();
        t.isScale = scale;
        t.target = (Vector3?)(args[scale ? "scale" : "position"]);
        // Of the single-axis keys only y is read; x or z given alone are ignored, while iTween
        // moves along each of them.
        t.targetY = args["y"] == null ? (float?)null : Convert.ToSingle(args["y"]);
        t.time = args["time"] == null ? 1f : Convert.ToSingle(args["time"]);
        t.delay = args["delay"] == null ? 0f : Convert.ToSingle(args["delay"]);
        // Only LoopType.loop repeats; pingPong gives a single run here, while iTween plays it back
        // and forth.
        t.loop = args["looptype"] is LoopType lt && lt == LoopType.loop;
        t.onComplete = args["oncomplete"] as string;
        t.onCompleteTarget = args["oncompletetarget"] as GameObject ?? go;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            foreach (var other in gameObject.GetComponents<iTween>().Where(o => o != this && o.begun && o.isScale == isScale && o.enabled)) { other.enabled = false; Destroy(other); }
            from = isScale ? transform.localScale : transform.position;
            to = target ?? new Vector3(from.x, targetY ?? from.y, from.z);
        }
        float k = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
        Vector3 v = Vector3.Lerp(from, to, k);
        if (isScale) transform.localScale = v; else transform.position = v;
        if (k < 1) return;
        if (loop) { elapsed = delay; return; }
        enabled = false;
        Destroy(this);
        if (onComplete != null) onCompleteTarget.SendMessage(onComplete);
    }
}
