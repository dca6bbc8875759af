// Stand-in for the iTween tween library: MoveTo, MoveBy, ScaleTo, RotateTo, ColorTo, FadeTo and FadeFrom as components that really move, scale, turn and tint over time.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only linear and easeInOutCubic exist here, and a tween without an easetype entry runs
    /// linearly. iTween's default ease is easeOutExpo.
    /// </summary>
    public enum EaseType { linear, easeInOutCubic }

    string m_method;
    Hashtable m_args;
    float m_delay, m_time, m_elapsed;
    bool m_running, m_removed;
    Vector3 m_from, m_to;
    Color m_fromColor, m_toColor;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>The tweens on a target, counted from the call, waiting ones too.</summary>
    public static int Count(GameObject target) { return target.components.OfType<iTween>().Count(t => !t.m_removed && !t.destroyed); }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "moveby", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
    public static void ColorTo(GameObject target, Color color, float time) { Launch(target, "color", Hash("color", color, "time", time)); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }
    public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, "fadefrom", args); }

    static void Launch(GameObject target, string method, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_method = method;
        tween.m_args = args;
        tween.m_delay = Number("delay", 0, args);
        tween.m_time = Number("time", 1, args);
    }

    static float Number(string key, float fallback, Hashtable args)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    string Kind { get { return m_method == "moveby" ? "move" : m_method.StartsWith("fade") ? "color" : m_method; } }

    bool SameAs(iTween other)
    {
        return other.m_method == m_method && other.m_args.Count == m_args.Count
            && m_args.Keys.Cast<object>().All(k => other.m_args.ContainsKey(k) && Equals(other.m_args[k], m_args[k]));
    }

    void Update()
    {
        if (!m_running)
        {
            m_delay -= Time.deltaTime;
            if (m_delay > 1e-4f) return;
            foreach (iTween other in gameObject.components.OfType<iTween>().Where(t => t != this && t.m_running && !t.m_removed && t.Kind == Kind).ToList())
            {
                if (SameAs(other)) { Remove(); return; }
                other.Remove();
            }
            Begin();
            m_running = true;
        }
        m_elapsed += Time.deltaTime;
        bool end = m_elapsed + 1e-4f >= m_time;
        float p = end ? 1 : m_elapsed / m_time;
        if (m_args["easetype"] is EaseType ease && ease == EaseType.easeInOutCubic)
            p = p < 0.5f ? 4 * p * p * p : 1 - (float)Math.Pow(-2 * p + 2, 3) / 2;
        Apply(p);
        if (end) Remove();
    }

    void Begin()
    {
        Vector3 current = Kind == "move" ? transform.position : Kind == "scale" ? transform.localScale : transform.eulerAngles;
        m_from = current;
        m_to = m_method == "moveby"
            ? current + new Vector3(Number("x", 0, m_args), Number("y", 0, m_args), Number("z", 0, m_args))
            : new Vector3(Number("x", current.x, m_args), Number("y", current.y, m_args), Number("z", current.z, m_args));
        if (Kind != "color" || renderer == null) return;
        Color color = renderer.material.color;
        Color faded = new Color(color.r, color.g, color.b, Number("amount", color.a, m_args));
        m_fromColor = m_method == "fadefrom" ? faded : color;
        m_toColor = m_method == "color" ? (Color)m_args["color"] : m_method == "fade" ? faded : color;
    }

    /// <summary>
    /// Only this object's own renderer is tinted, and callback keys such as oncomplete are never
    /// called. iTween fades children too by default and calls oncomplete when a tween ends.
    /// </summary>
    void Apply(float p)
    {
        Vector3 v = m_from + (m_to - m_from) * p;
        if (Kind == "move") transform.position = v;
        else if (Kind == "scale") transform.localScale = v;
        else if (Kind == "rotate") transform.eulerAngles = v;
        else if (renderer != null)
            renderer.material.color = new Color(Lerp(m_fromColor.r, m_toColor.r, p), Lerp(m_fromColor.g, m_toColor.g, p), Lerp(m_fromColor.b, m_toColor.b, p), Lerp(m_fromColor.a, m_toColor.a, p));
    }

    static float Lerp(float a, float b, float p) { return a + (b - a) * p; }

    void Remove()
    {
        m_removed = true;
        Destroy(this);
    }
}
