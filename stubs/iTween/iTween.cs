// Stand-in for the iTween add-on: MoveTo (to a position, or along a path as a Catmull-Rom curve) moves the object over
// the engine's frames, then sends "oncomplete" to "oncompletetarget" (or the object) and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutSine, easeInOutQuart, easeOutExpo, linear }

    public static class Defaults
    {
        public static bool isLocal = false;
    }

    Hashtable args;
    Vector3[] path;
    bool isLocal;
    float time, delay, elapsed;
    EaseType ease;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        // A new move replaces a running one on the same object.
        foreach (iTween old in target.GetComponents<iTween>()) { old.enabled = false; Destroy(old); }
        iTween t = target.AddComponent<iTween>();
        t.args = args;
        t.isLocal = args.Contains("islocal") ? (bool)args["islocal"] : Defaults.isLocal;
        // Only "time" sets the duration here; the real iTween also takes "speed" in its place,
        // which this stub ignores.
        t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        t.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        // This stub knows only four of iTween's ease types, and the value must be an EaseType; the
        // real add-on also accepts the ease type's name as a string, which this cast rejects with
        // an InvalidCastException.
        t.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        Vector3 from = t.isLocal ? target.transform.localPosition : target.transform.position;
        if (args.Contains("path"))
        {
            Vector3[] p = (Vector3[])args["path"];
            bool plusOne = !args.Contains("movetopath") || (bool)args["movetopath"];
            t.path = new Vector3[p.Length + (plusOne ? 1 : 0)];
            if (plusOne) t.path[0] = from;
            Array.Copy(p, 0, t.path, plusOne ? 1 : 0, p.Length);
        }
        else
        {
            Vector3 to = args.Contains("position") ? (Vector3)args["position"] : from;
            t.path = new Vector3[] { from, to };
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float percent = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        Vector3 p = Interp(Ease(percent));
        if (isLocal) transform.localPosition = p; else transform.position = p;
        if (percent < 1f) return;
        enabled = false;
        Destroy(this);
        if (!args.Contains("oncomplete")) return;
        GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    float Ease(float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case EaseType.easeInOutQuart:
                t *= 2f;
                if (t < 1f) return 0.5f * t * t * t * t;
                t -= 2f;
                return -0.5f * (t * t * t * t - 2f);
            default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }

    // Two points: straight line. More: Catmull-Rom through the points, as iTween's path movement.
    Vector3 Interp(float t)
    {
        if (path.Length == 1) return path[0];
        if (path.Length == 2) return Vector3.Lerp(path[0], path[1], t);
        int n = path.Length;
        Vector3[] pts = new Vector3[n + 2];
        Array.Copy(path, 0, pts, 1, n);
        pts[0] = pts[1] + (pts[1] - pts[2]);
        pts[n + 1] = pts[n] + (pts[n] - pts[n - 1]);
        int sections = pts.Length - 3;
        int cur = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        float u = t * sections - cur;
        Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
}
