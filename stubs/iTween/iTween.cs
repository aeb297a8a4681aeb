// Stand-in for iTween (a tweening library): each tween is an iTween component on the tweened
// GameObject that moves, turns or scales it, shakes or punches it, runs a float or fades the camera
// over game time, with easing and loops, and reports through SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutQuad, easeOutCubic, easeInOutCubic, easeInExpo, easeOutExpo, linear, easeOutBounce }

    public enum LoopType { none, loop }

    enum Kind { MoveTo, MoveBy, RotateTo, RotateBy, ScaleTo, Value, Shake, Punch, Fade }

    static GameObject cameraFade;

    Kind kind;
    Hashtable args;
    Vector3 from, to, turned;
    Quaternion startRotation;
    bool isLocal, world, paused, stopped;
    float duration, elapsed, value;
    EaseType ease;
    LoopType loop;

    #region Launching

    /// <summary>Builds an argument table from name/value pairs; names are lowercased.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        }
        return h;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.MoveTo, Hash("position", position, "time", time)); }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }

    /// <summary>Moves by an amount along the object's own axes.</summary>
    public static void MoveBy(GameObject target, Vector3 amount, float time) { Launch(target, Kind.MoveBy, Hash("amount", amount, "time", time)); }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.ScaleTo, Hash("scale", scale, "time", time)); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }

    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, Kind.RotateTo, Hash("rotation", rotation, "time", time)); }

    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }

    /// <summary>Rotates by "amount" (or "x"/"y"/"z") counted in full turns, about own or "World" axes.</summary>
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }

    /// <summary>Shakes the rotation randomly by up to amount degrees, dying down to the start rotation.</summary>
    public static void ShakeRotation(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Shake, Hash("amount", amount, "time", time)); }

    /// <summary>Springs the scale out by amount and back to the start scale.</summary>
    public static void PunchScale(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Punch, Hash("amount", amount, "time", time)); }

    /// <summary>Runs a float from "from" to "to", sending it to "onupdate" each frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }

    /// <summary>
    /// Adds the tween component. A running tween of the same kind on the object is replaced, unless
    /// its arguments are identical, in which case it keeps running and the new one is dropped.
    /// </summary>
    static void Launch(GameObject target, Kind kind, Hashtable raw)
    {
        Hashtable args = new Hashtable();
        foreach (DictionaryEntry e in raw)
        {
            args[((string)e.Key).ToLowerInvariant()] = e.Value;
        }
        if (kind != Kind.Value)
        {
            foreach (iTween other in target.GetComponents<iTween>())
            {
                if (other.stopped || other.kind != kind) continue;
                if (SameArgs(other.args, args)) return;
                other.Kill();
            }
        }
        target.AddComponent<iTween>().Setup(kind, args);
    }

    static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count) return false;
        foreach (DictionaryEntry e in a)
        {
            if (!b.Contains(e.Key) || !Equals(e.Value, b[e.Key])) return false;
        }
        return true;
    }

    void Setup(Kind k, Hashtable a)
    {
        kind = k;
        args = a;
        Transform tr = transform;
        isLocal = a["islocal"] is bool l && l;
        world = a["space"] != null && string.Equals(a["space"].ToString(), "World", StringComparison.OrdinalIgnoreCase);
        object e = a["easetype"];
        ease = e is EaseType et ? et : e is string es ? (EaseType)Enum.Parse(typeof(EaseType), es, true) : EaseType.easeOutExpo;
        // A value of another type (e.g. an EaseType given as "looptype") means no loop.
        object lt = a["looptype"];
        loop = lt is LoopType lv ? lv : lt is string ls && Enum.TryParse(ls, true, out LoopType lp) ? lp : LoopType.none;
        switch (k)
        {
            case Kind.MoveTo:
                from = isLocal ? tr.localPosition : tr.position;
                to = Vec(a, "position", from);
                break;
            case Kind.MoveBy:
                from = tr.position;
                to = from + tr.rotation * Vec(a, "amount", Vector3.zero);
                break;
            case Kind.RotateTo:
                from = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                to = Vec(a, "rotation", from);
                break;
            case Kind.RotateBy:
                from = Vector3.zero;
                to = Vec(a, "amount", Vector3.zero) * 360f;
                break;
            case Kind.ScaleTo:
                from = tr.localScale;
                to = Vec(a, "scale", from);
                break;
            case Kind.Value:
                from = new Vector3(Convert.ToSingle(a["from"]), 0f, 0f);
                to = new Vector3(Convert.ToSingle(a["to"]), 0f, 0f);
                break;
            case Kind.Shake:
                startRotation = tr.localRotation;
                to = Vec(a, "amount", Vector3.zero);
                break;
            case Kind.Punch:
                from = tr.localScale;
                to = Vec(a, "amount", Vector3.zero);
                break;
            case Kind.Fade:
                from = new Vector3(Convert.ToSingle(a["amount"]), 0f, 0f);
                to = Vector3.zero;
                break;
        }
        duration = a.Contains("speed") ? Vector3.Distance(from, to) / Convert.ToSingle(a["speed"])
            : a.Contains("time") ? Convert.ToSingle(a["time"]) : 1f;
        if (k == Kind.Fade) Apply(0f);
    }

    /// <summary>The table's vector under key (or v), with single "x"/"y"/"z" values overriding it.</summary>
    static Vector3 Vec(Hashtable a, string key, Vector3 v)
    {
        if (a[key] is Vector3 given) v = given;
        if (a.Contains("x")) v.x = Convert.ToSingle(a["x"]);
        if (a.Contains("y")) v.y = Convert.ToSingle(a["y"]);
        if (a.Contains("z")) v.z = Convert.ToSingle(a["z"]);
        return v;
    }

    #endregion

    #region Running

    void Update()
    {
        if (paused || stopped) return;
        elapsed += Time.deltaTime;
        float p = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        Apply(p);
        Send("onupdate", kind == Kind.Value ? value : args["onupdateparams"]);
        if (p < 1f || stopped) return;
        // A finished tween is marked stopped before oncomplete, so the callback can start a new
        // tween of the same kind; it is removed after the callback.
        bool done = loop == LoopType.none;
        if (done) stopped = true;
        elapsed = Math.Max(0f, elapsed - duration);
        turned = Vector3.zero;
        Send("oncomplete", args["oncompleteparams"]);
        if (done) Destroy(this);
    }

    /// <summary>Sets the tweened state for progress p (0..1); p = 1 gives the exact target.</summary>
    void Apply(float p)
    {
        float e = p >= 1f ? 1f : Ease(ease, p);
        Transform tr = transform;
        Vector3 v = from + (to - from) * e;
        switch (kind)
        {
            case Kind.MoveTo:
                if (isLocal) tr.localPosition = v; else tr.position = v;
                break;
            case Kind.MoveBy:
                tr.position = v;
                break;
            case Kind.RotateTo:
                v = new Vector3(Mathf.LerpAngle(from.x, to.x, e), Mathf.LerpAngle(from.y, to.y, e), Mathf.LerpAngle(from.z, to.z, e));
                if (isLocal) tr.localEulerAngles = v; else tr.eulerAngles = v;
                break;
            case Kind.RotateBy:
                // Turns by the step since the last frame, so other rotations of the object add up.
                Quaternion step = Quaternion.Euler(v - turned);
                tr.rotation = world ? step * tr.rotation : tr.rotation * step;
                turned = v;
                break;
            case Kind.ScaleTo:
                tr.localScale = v;
                break;
            case Kind.Value:
                value = v.x;
                break;
            case Kind.Shake:
                float left = 1f - p;
                Vector3 r = new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z));
                tr.localRotation = startRotation * Quaternion.Euler(r * left);
                break;
            case Kind.Punch:
                // A decaying spring: out past the start, back and forth, settling at 0 by the end.
                float s = p >= 1f ? 0f : (float)(Math.Pow(2, -10 * p) * Math.Sin(p * 2 * Math.PI / 0.3));
                tr.localScale = from + to * s;
                break;
            case Kind.Fade:
                GUITexture g = GetComponent<GUITexture>();
                Color c = g.color;
                c.a = v.x;
                g.color = c;
                break;
        }
    }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case EaseType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) * (2f - 2f * t) / 2f;
            case EaseType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
            case EaseType.easeOutExpo: return 1f - (float)Math.Pow(2, -10 * t);
            default:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
        }
    }

    /// <summary>Sends the callback named under key to key+"target", by default the tweened object.</summary>
    void Send(string key, object arg)
    {
        if (!(args[key] is string method)) return;
        GameObject target = args[key + "target"] as GameObject;
        (target != null ? target : gameObject).SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
    }

    void Kill()
    {
        stopped = true;
        Destroy(this);
    }

    #endregion

    #region Control

    /// <summary>Stops every running tween.</summary>
    public static void Stop()
    {
        foreach (iTween t in FindObjectsOfType<iTween>())
        {
            if (!t.stopped) t.Kill();
        }
    }

    /// <summary>Stops the tweens on target (not on its children), leaving it where it is.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            if (!t.stopped) t.Kill();
        }
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.paused = true;
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.paused = false;
    }

    #endregion

    #region Paths

    /// <summary>
    /// The point at percent (0..1) along a Catmull-Rom curve through the path's positions, with the
    /// end points doubled as outer control points.
    /// </summary>
    public static Vector3 PointOnPath(Transform[] path, float percent)
    {
        int n = path.Length;
        Vector3[] pts = new Vector3[n + 2];
        for (int i = 0; i < n; i++) pts[i + 1] = path[i].position;
        pts[0] = pts[1];
        pts[n + 1] = pts[n];
        int sections = n - 1;
        int cur = Math.Min((int)Math.Floor(percent * sections), sections - 1);
        float u = percent * sections - cur;
        Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (c - a) * u + 2f * b);
    }

    /// <summary>Editor gizmo drawing: nothing to draw here.</summary>
    public static void DrawPath(Transform[] path, Color color) { }

    #endregion

    #region Camera fade

    /// <summary>A texture of one colour for the camera fade.</summary>
    public static Texture2D CameraTexture(Color color)
    {
        Texture2D tex = new Texture2D(1, 1);
        tex.SetPixel(0, 0, color);
        tex.Apply();
        return tex;
    }

    /// <summary>Creates (once) the full-screen fade object, a GUITexture showing texture, transparent.</summary>
    public static GameObject CameraFadeAdd(Texture2D texture)
    {
        if (cameraFade == null)
        {
            cameraFade = new GameObject("iTween Camera Fade");
            cameraFade.AddComponent<GUITexture>();
        }
        GUITexture g = cameraFade.GetComponent<GUITexture>();
        g.texture = texture;
        // 0.5 grey is a GUITexture's neutral tint: the texture shows in its own colour.
        g.color = new Color(0.5f, 0.5f, 0.5f, 0f);
        return cameraFade;
    }

    /// <summary>Sets the fade's alpha to "amount" and tweens it to 0 over "time".</summary>
    public static void CameraFadeFrom(Hashtable args)
    {
        if (cameraFade == null)
        {
            Debug.Log("iTween: CameraFadeFrom needs CameraFadeAdd first");
            return;
        }
        Launch(cameraFade, Kind.Fade, args);
    }

    #endregion
}
