// Stand-in for the engine's player loop, used by the host: fixed frames of 1/60 s, the lifecycle
// calls in the engine's order (legacy animations and their events after every Update), scene loading through builders the host registers, end-of-frame
// destroys, and the event log the host prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static string pendingLevel;
        static bool building;

        class Invocation { public MonoBehaviour target; public string method; public float due; }

        /// <summary>Where events are printed with the game time (null: nowhere).</summary>
        public static TextWriter Output { get; set; }
        /// <summary>The data folder (persistentDataPath).</summary>
        public static string DataPath { get; private set; } = ".";

        public static void Log(string text)
        {
            Output?.WriteLine("[" + Time.time.ToString("F2", System.Globalization.CultureInfo.InvariantCulture).PadLeft(7) + "] " + text);
        }

        /// <summary>Starts a fresh engine: no objects, time 0, PlayerPrefs read from the data folder.</summary>
        public static void Reset(string dataPath, int width, int height, float dpi)
        {
            foreach (var g in objects) g.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); scenes.Clear(); destroyQueue.Clear(); invokes.Clear();
            Coroutines.Clear();
            pendingLevel = null; building = false;
            DataPath = Path.GetFullPath(dataPath);
            Directory.CreateDirectory(DataPath);
            Screen.Set(width, height, dpi);
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            GUI.Reset();
            Application.loadedLevelName = string.Empty;
            PlayerPrefs.Load();
        }

        /// <summary>Every live object (active or not), in creation order, for the host.</summary>
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Loads a scene now (the host's first scene), as the end of a frame would.</summary>
        public static void LoadScene(string name) { pendingLevel = name; LoadPending(); }
        internal static void RequestLoad(string name) { pendingLevel = name; }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            Time.Advance();
            // FixedUpdate and the physics step run once per frame over the frame's scaled time,
            // where Unity runs them zero or more times per frame at its fixed timestep.
            if (Time.timeScale > 0f)
            {
                CallAll("FixedUpdate");
                Physics.Simulate(Time.deltaTime);
            }
            Input.BeginFrame();
            RunStarts();
            CallAll("Update");
            RunInvokes();
            Coroutines.Tick();
            foreach (var b in Live())
                if (b is Animation a && a.isOn && a.started && !a.destroyed) a.Advance();
            CallAll("LateUpdate");
            // OnGUI gets a single call per frame, while Unity calls it once per GUI event, so
            // several times per frame for layout, repaint and input.
            CallAll("OnGUI");
            EndOfFrame();
        }

        /// <summary>Sends a message to every active behaviour (OnApplicationPause, OnApplicationQuit).</summary>
        public static void Broadcast(string message, object value)
        {
            foreach (var b in Live()) Messages.Call(b, message, value, value != null);
        }

        static List<Behaviour> Live()
        {
            var list = new List<Behaviour>();
            foreach (var c in components) if (c is Behaviour b && b.isOn && !b.destroyed) list.Add(b);
            return list;
        }

        static void CallAll(string name)
        {
            foreach (var b in Live())
                if (b.isOn && b.started && !b.destroyed) Messages.Call(b, name, null, false);
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var b in Live())
                {
                    if (b.started || !b.isOn || b.destroyed) continue;
                    b.started = again = true;
                    var m = Messages.Find(b.GetType(), "Start", 0);
                    if (m == null) continue;
                    var r = Messages.Invoke(b, m, null);
                    if (r is System.Collections.IEnumerator e && b is MonoBehaviour mb) Coroutines.Start(mb, e, null);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time });
        }
        internal static bool IsInvoking(MonoBehaviour target, string method) { return invokes.Any(i => i.target == target && i.method == method); }
        internal static void CancelInvoke(MonoBehaviour target, string method) { invokes.RemoveAll(i => i.target == target && i.method == method); }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.due || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (!Messages.Call(i.target, i.method, null, false))
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        static void EndOfFrame()
        {
            foreach (var d in destroyQueue.ToArray()) { destroyQueue.Remove(d); DestroyNow(d); }
            if (pendingLevel != null) LoadPending();
        }

        static void LoadPending()
        {
            string name = pendingLevel;
            pendingLevel = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            destroyQueue.RemoveAll(d => d.destroyed);
            Time.LevelLoaded();
            Application.loadedLevelName = name;
            var before = objects.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            Log("scene loaded: " + name);
            foreach (var g in objects.Skip(before).ToArray())
                if (!g.destroyed && g.activeInHierarchy) Activated(g);
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        // ---- activation ----
        internal static List<KeyValuePair<GameObject, bool>> Snapshot(GameObject root)
        {
            var list = new List<KeyValuePair<GameObject, bool>>();
            Walk(root.transform, t => list.Add(new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy)));
            return list;
        }
        static void Walk(Transform t, Action<Transform> f) { f(t); foreach (var c in t.children.ToArray()) Walk(c, f); }

        internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var kv in before)
            {
                bool now = kv.Key.activeInHierarchy;
                if (!kv.Value && now) Activated(kv.Key);
                else if (kv.Value && !now) Deactivated(kv.Key);
            }
        }

        static void Activated(GameObject g)
        {
            if (building) return;
            foreach (var c in g.components.ToArray()) Activate(c);
        }

        internal static void Activate(Component c)
        {
            if (building || !(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, "Awake", null, false);
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.isOn) return;
            b.isOn = true;
            Messages.Call(b, "OnEnable", null, false);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.isOn) return;
            b.isOn = false;
            Messages.Call(b, "OnDisable", null, false);
        }

        static void Deactivated(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
        }

        // ---- destroying ----
        internal static void QueueDestroy(Object o) { destroyQueue.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Walk(g.transform, t => all.Add(t.gameObject));
                foreach (var x in all) if (x.activeInHierarchy) Deactivated(x);
                foreach (var x in all)
                    foreach (var c in x.components.ToArray())
                        if (c is Behaviour b && b.awoken) Messages.Call(b, "OnDestroy", null, false);
                g.transform._parent?.children.Remove(g.transform);
                foreach (var x in all)
                {
                    x.destroyed = true;
                    foreach (var c in x.components) Forget(c);
                    objects.Remove(x);
                }
            }
            else if (o is Component c)
            {
                // Destroying a Transform here destroys its whole object; Unity does not destroy a
                // Transform component and only logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.awoken) Messages.Call(b, "OnDestroy", null, false);
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else o.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
            if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); invokes.RemoveAll(i => i.target == mb); }
        }
    }
}
