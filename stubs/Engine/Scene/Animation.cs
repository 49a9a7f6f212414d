// Stand-in for the engine's legacy Animation: named clips with a length and events; a playing clip's
// time advances with scaled time and each event reached calls its function on the object, as
// SendMessage does. It plays its clip on activation when playAutomatically is set. Curves set with
// SetCurve (linear between keys) write their component's field by name ("field.member" for a member
// of a struct field, as "color.a"); a bool is on above 0.5.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Models the engine's legacy Animation: clips with events and field curves, run from Advance.
    /// Unlike the engine, whose curves ease between keys by their tangents (zero for Keyframe(time,
    /// value)), Evaluate here draws straight lines between keys and holds the first or last value
    /// outside them.
    /// </summary>
    public enum WrapMode { Loop = 2 }

    public sealed class AnimationEvent
    {
        public string functionName = string.Empty;
        public float time;
        internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public float Evaluate(float t)
        {
            int i = 0;
            while (i < keys.Length && keys[i].time < t) i++;
            if (i == 0 || i == keys.Length) return keys[i == 0 ? 0 : i - 1].value;
            Keyframe a = keys[i - 1], b = keys[i];
            return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
        }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> list = new List<AnimationEvent>();
        internal readonly List<(string path, System.Type type, string property, AnimationCurve curve)> curves = new List<(string, System.Type, string, AnimationCurve)>();
        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve) { curves.Add((relativePath, type, propertyName, curve)); }
        /// <summary>
        /// The engine's AnimationClip.length is read-only and comes from the clip's curves; here it
        /// can be set and starts at 1 whatever the curves hold.
        /// </summary>
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public void AddEvent(AnimationEvent evt) { list.Add(evt.Copy()); }
        internal List<AnimationEvent> Events { get { return list; } }
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Clip;
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();
        public bool playAutomatically = true;

        AnimationClip playing;
        float time;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; if (value != null && !m_Clips.Contains(value)) m_Clips.Add(value); } }
        public bool isPlaying { get { return playing != null; } }
        public AnimationClip GetClip(string name) { return m_Clips.Find(c => c.name == name); }
        public void AddClip(AnimationClip c, string newName) { c.name = newName; if (!m_Clips.Contains(c)) m_Clips.Add(c); }

        public bool Play() { return m_Clip != null && Begin(m_Clip); }
        public bool Play(string animation)
        {
            var c = GetClip(animation);
            if (c == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            return Begin(c);
        }
        bool Begin(AnimationClip c)
        {
            if (!isActiveAndEnabled) return false;
            if (playing == c) return true;   // a clip already playing is not rewound
            playing = c;
            time = 0f;
            Sample(c, 0f);
            Fire(-1f, 0f);
            return true;
        }
        public void Stop() { playing = null; }

        void OnEnable() { if (playAutomatically && m_Clip != null) Begin(m_Clip); }
        void OnDisable() { playing = null; }

        /// <summary>Advances the playing clip; the engine calls it after every Update of the frame.</summary>
        internal void Advance()
        {
            if (playing == null) return;
            var c = playing;
            float from = time;
            time += Time.deltaTime;
            var mode = c.wrapMode;
            Sample(c, Mathf.Min(time, c.length));
            if (time >= c.length)
            {
                Fire(from, c.length);
                if (playing != c) return;
                if (mode == WrapMode.Loop && c.length > 0f) { time -= c.length; Fire(-1f, time); }
                else playing = null;
            }
            else Fire(from, time);
        }

        void Sample(AnimationClip c, float t)
        {
            foreach (var k in c.curves)
            {
                var target = k.path == string.Empty ? transform : transform.Find(k.path);
                var comp = target == null ? null : target.gameObject.GetComponent(k.type);
                var names = k.property.Split('.');
                System.Reflection.FieldInfo f = null;
                for (var ty = comp?.GetType(); ty != null && f == null; ty = ty.BaseType)
                    f = ty.GetField(names[0], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f == null) continue;
                float v = k.curve.Evaluate(t);
                object value = f.FieldType == typeof(bool) ? (object)(v > 0.5f) : v;
                if (names.Length > 1) { value = f.GetValue(comp); value.GetType().GetField(names[1]).SetValue(value, v); }
                f.SetValue(comp, value);
            }
        }

        // events with from < time <= to
        void Fire(float from, float to)
        {
            var c = playing;
            foreach (var e in c.Events.ToArray())
            {
                if (!(e.time > from && e.time <= to)) continue;
                bool any = false;
                foreach (var comp in gameObject.components.ToArray())
                    if (comp is Behaviour b && !b.destroyed) any |= Messages.Call(b, e.functionName, null, false);
                if (!any) Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + c.name + "' has no receiver!");
                if (playing != c) return;
            }
        }
    }
}
