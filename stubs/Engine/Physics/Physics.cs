// Stand-in for the engine's physics (plain axis-aligned boxes). Each fixed step every dynamic body
// falls by gravity, moves axis by axis (x, y, then z unresolved) and is pushed out of the solid boxes
// it moved into; then the touching pairs get OnCollisionEnter/Stay or OnTriggerEnter/Stay on
// both sides; a body resting on a solid is slowed by friction. Linecast and Raycast test the segment
// or ray against the collider boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        const float Skin = 0.01f;   // a resting body keeps touching what it rests on
        const float Eps = 0.001f;   // overlaps up to this are touching, not penetrating
        const float Friction = 0.6f; // the default material's: slows a body resting on a solid

        class Entry
        {
            public Collider c; public Rigidbody rb;
            public readonly float[] lo = new float[3], hi = new float[3];
            public void Update() { var b = BoxCache.Of(c); Vector3 l = b.min, h = b.max; for (int i = 0; i < 3; i++) { lo[i] = l[i]; hi[i] = h[i]; } }
        }
        class Pair { public Collider a, b; public bool trigger; }

        static readonly bool[,] ignored = new bool[32, 32];
        static Dictionary<(int, int, bool), Pair> pairs = new Dictionary<(int, int, bool), Pair>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            Array.Clear(ignored, 0, ignored.Length);
            pairs.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) { ignored[layer1, layer2] = ignored[layer2, layer1] = true; }
        static bool Ignored(Collider a, Collider b) { return ignored[a.gameObject.layer & 31, b.gameObject.layer & 31]; }

        // ---- the step ----
        internal static void Simulate(float dt)
        {
            var colliders = new List<Collider>();
            var bodyOf = new Dictionary<GameObject, Rigidbody>();
            foreach (var comp in Engine.components)
            {
                if (comp.destroyed || !comp.gameObject.activeInHierarchy) continue;
                if (comp is Collider c) { if (c.enabled) colliders.Add(c); }
                else if (comp is Rigidbody r && !bodyOf.ContainsKey(r.gameObject)) bodyOf[r.gameObject] = r;
            }
            var entries = new List<Entry>(colliders.Count);
            var own = new Dictionary<Rigidbody, List<Entry>>();
            foreach (var rb in bodyOf.Values) own[rb] = new List<Entry>();
            if (own.Count > 0)
                foreach (var c in colliders)
                {
                    var e = new Entry { c = c };
                    for (var t = c.transform; t != null && e.rb == null; t = t.parent) bodyOf.TryGetValue(t.gameObject, out e.rb);
                    e.Update();
                    entries.Add(e);
                    if (e.rb != null) own[e.rb].Add(e);
                }
            foreach (var kv in own)
                if (!kv.Key.isKinematic) Move(kv.Key, dt, entries, kv.Value);
            Contacts(own, entries);
        }

        // the other colliders whose boxes come within the margins of the body's boxes
        static List<Entry> Near(Rigidbody rb, List<Entry> own, List<Entry> entries, float mx, float my, float mz)
        {
            var list = new List<Entry>();
            if (own.Count == 0) return list;
            float[] lo = { float.MaxValue, float.MaxValue, float.MaxValue }, hi = { float.MinValue, float.MinValue, float.MinValue };
            foreach (var e in own)
                for (int i = 0; i < 3; i++) { lo[i] = Math.Min(lo[i], e.lo[i]); hi[i] = Math.Max(hi[i], e.hi[i]); }
            lo[0] -= mx; hi[0] += mx; lo[1] -= my; hi[1] += my; lo[2] -= mz; hi[2] += mz;
            foreach (var o in entries)
                if (o.rb != rb && o.lo[0] <= hi[0] && o.hi[0] >= lo[0] && o.lo[1] <= hi[1] && o.hi[1] >= lo[1] && o.lo[2] <= hi[2] && o.hi[2] >= lo[2]) list.Add(o);
            return list;
        }

        static void Move(Rigidbody rb, float dt, List<Entry> entries, List<Entry> own)
        {
            var v = rb.velocity;
            if (rb.useGravity) v += gravity * dt;
            for (int a = 0; a < 3; a++) if (rb.Frozen(a)) v[a] = 0f;
            var t = rb.transform;
            // what moves with the body: its own colliders and those of bodies below it in the hierarchy
            var carried = own;
            if (t.childCount > 0)
            {
                carried = new List<Entry>();
                foreach (var e in entries) if (e.c.transform.IsChildOf(t)) carried.Add(e);
            }
            var near = Near(rb, own, entries, Math.Abs(v.x * dt) + 1f, Math.Abs(v.y * dt) + 1f, Math.Abs(v.z * dt) + 1f);
            for (int a = 0; a < 3; a++)
            {
                if (rb.Frozen(a)) continue;
                float d = v[a] * dt;
                if (d != 0f) Shift(t, a, d, carried);
                if (a == 2) break;
                float s = PushOut(a, d, own, near);
                if (s == 0f) continue;
                Shift(t, a, s, carried);
                if (s * v[a] < 0f) v[a] = 0f;
                if (a == 1 && s > 0f) v.x = Mathf.MoveTowards(v.x, 0f, Friction * Math.Abs(gravity.y) * dt);
            }
            rb.velocity = v;
        }

        static void Shift(Transform t, int axis, float d, List<Entry> carried)
        {
            var p = t.position;
            p[axis] += d;
            t.position = p;
            foreach (var e in carried) e.Update();
        }

        // How far to move the body along axis a so that none of its solid boxes penetrates a solid box:
        // a box it has just moved into is left on the side it came from; a box it was already in is left
        // along a only when a is the shallower way out (else the other axis handles it).
        static float PushOut(int a, float d, List<Entry> own, List<Entry> near)
        {
            float pos = 0f, neg = 0f;
            foreach (var e in own)
            {
                if (e.c.isTrigger) continue;
                foreach (var o in near)
                {
                    if (o.c.isTrigger || Ignored(e.c, o.c)) continue;
                    float pa = Overlap(e, o, a), po = Overlap(e, o, 1 - a);
                    if (pa <= Eps || po <= Eps || Overlap(e, o, 2) < 0f) continue;
                    float before = Math.Min(e.hi[a] - d, o.hi[a]) - Math.Max(e.lo[a] - d, o.lo[a]);
                    bool movedIn = d != 0f && before <= Eps;
                    if (!movedIn && pa > po) continue;
                    bool up = movedIn ? d < 0f : e.lo[a] + e.hi[a] >= o.lo[a] + o.hi[a];
                    float s = up ? o.hi[a] - e.lo[a] : o.lo[a] - e.hi[a];
                    pos = Math.Max(pos, s);
                    neg = Math.Min(neg, s);
                }
            }
            if (pos != 0f && neg != 0f) return d > 0f ? neg : d < 0f ? pos : pos + neg;
            return pos + neg;
        }

        static float Overlap(Entry a, Entry b, int axis) { return Math.Min(a.hi[axis], b.hi[axis]) - Math.Max(a.lo[axis], b.lo[axis]); }
        static float Overlap(Bounds a, Bounds b, int axis) { return Math.Min(a.max[axis], b.max[axis]) - Math.Max(a.min[axis], b.min[axis]); }

        // solid pairs touch within the skin with some overlap on one side (not only at a corner)
        static bool Touching(Entry a, Entry b)
        {
            float ox = Overlap(a, b, 0), oy = Overlap(a, b, 1);
            return ox >= -Skin && oy >= -Skin && (ox > Eps || oy > Eps) && Overlap(a, b, 2) >= -Skin;
        }

        static bool Meeting(Entry a, Entry b) { return Overlap(a, b, 0) >= 0f && Overlap(a, b, 1) >= 0f && Overlap(a, b, 2) >= 0f; }

        static void Contacts(Dictionary<Rigidbody, List<Entry>> own, List<Entry> entries)
        {
            var now = new Dictionary<(int, int, bool), Pair>();
            foreach (var kv in own)
            {
                var rb = kv.Key;
                foreach (var o in Near(rb, kv.Value, entries, Skin, Skin, Skin))
                    foreach (var e in kv.Value)
                    {
                        if (Ignored(e.c, o.c)) continue;
                        bool trigger = e.c.isTrigger || o.c.isTrigger;
                        if (trigger ? !Meeting(e, o) : (rb.isKinematic && (o.rb == null || o.rb.isKinematic)) || !Touching(e, o)) continue;
                        int i = e.c.GetInstanceID(), j = o.c.GetInstanceID();
                        var key = (Math.Min(i, j), Math.Max(i, j), trigger);
                        if (!now.ContainsKey(key)) now[key] = new Pair { a = e.c, b = o.c, trigger = trigger };
                    }
            }
            var events = new List<KeyValuePair<Pair, string>>();
            foreach (var kv in now) events.Add(new KeyValuePair<Pair, string>(kv.Value, pairs.ContainsKey(kv.Key) ? "Stay" : "Enter"));
            pairs = now;
            foreach (var ev in events)
            {
                string name = (ev.Key.trigger ? "OnTrigger" : "OnCollision") + ev.Value;
                Deliver(ev.Key.a, ev.Key.b, name, ev.Key.trigger);
                Deliver(ev.Key.b, ev.Key.a, name, ev.Key.trigger);
            }
        }

        // to the collider's object and, for a child collider, to its body's object as well
        static void Deliver(Collider me, Collider other, string name, bool trigger)
        {
            if (me == null || other == null) return;
            object arg = trigger ? (object)other : Hit(me, other);
            me.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            var rb = me.attachedRigidbody;
            if (rb != null && rb.gameObject != me.gameObject) rb.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
        }

        // the contact as `me` sees it: the middle of the overlap (on the separating axis, the face between
        // the boxes) and the normal from the other box toward this one
        static Collision Hit(Collider me, Collider other)
        {
            Bounds a = BoxCache.Of(me), b = BoxCache.Of(other);
            int axis = Overlap(a, b, 0) < Overlap(a, b, 1) ? 0 : 1;
            var normal = Vector3.zero;
            normal[axis] = a.center[axis] >= b.center[axis] ? 1f : -1f;
            var point = Vector3.zero;
            for (int i = 0; i < 3; i++) point[i] = (Math.Max(a.min[i], b.min[i]) + Math.Min(a.max[i], b.max[i])) * 0.5f;
            var contact = new ContactPoint { point = point, normal = normal, otherCollider = other };
            return new Collision { collider = other, contacts = new[] { contact } };
        }

        // ---- queries ----
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return Linecast(start, end, out _, layerMask); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Linecast(start, end, out hitInfo, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Cast(start, end - start, 1f, layerMask, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Cast(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers, out hitInfo); }

        // nearest box entered along origin + t*dir, t in [0, limit]; a box holding the origin is not hit
        static bool Cast(Vector3 origin, Vector3 dir, float limit, int layerMask, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (var comp in Engine.components)
            {
                if (!(comp is Collider c) || c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!Slab(BoxCache.Of(c), origin, dir, 3, out float t) || t < 0f || t > limit || t >= best) continue;
                best = t;
                hit = new RaycastHit { point = origin + dir * t, collider = c };
            }
            return hit.collider != null;
        }

        /// <summary>Slab test of origin + t*dir against a box on the first dims axes: false when the line
        /// misses it or it lies behind; else t where the line enters it (negative: the origin is inside).</summary>
        internal static bool Slab(Bounds b, Vector3 origin, Vector3 dir, int dims, out float enter)
        {
            enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            Vector3 lo = b.min, hi = b.max;
            for (int i = 0; i < dims; i++)
            {
                if (dir[i] == 0f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > enter) enter = t1;
                exit = Math.Min(exit, t2);
            }
            return enter <= exit && exit >= 0f;
        }
    }

    /// <summary>A collider's world box, computed again only when its shape or a transform on its way
    /// to the root (local position, rotation, scale or parent) has changed.</summary>
    internal sealed class BoxCache
    {
        Bounds box;
        Vector3 shapeA, shapeB;
        readonly List<Transform> chain = new List<Transform>();
        readonly List<Vector3> positions = new List<Vector3>(), scales = new List<Vector3>();
        readonly List<Quaternion> rotations = new List<Quaternion>();

        internal static Bounds Of(Collider c)
        {
            var k = c.cache ?? (c.cache = new BoxCache());
            if (!k.Valid(c))
            {
                k.chain.Clear(); k.positions.Clear(); k.rotations.Clear(); k.scales.Clear();
                for (var t = c.transform; t != null; t = t.parent)
                {
                    k.chain.Add(t); k.positions.Add(t.localPosition); k.rotations.Add(t.localRotation); k.scales.Add(t.localScale);
                }
                k.shapeA = c.ShapeA; k.shapeB = c.ShapeB;
                k.box = c.Box;
            }
            return k.box;
        }

        bool Valid(Collider c)
        {
            if (chain.Count == 0 || !c.ShapeA.Equals(shapeA) || !c.ShapeB.Equals(shapeB)) return false;
            int i = 0;
            for (var t = c.transform; t != null; t = t.parent, i++)
                if (i >= chain.Count || !ReferenceEquals(chain[i], t) || !t.localPosition.Equals(positions[i])
                    || !t.localRotation.Equals(rotations[i]) || !t.localScale.Equals(scales[i])) return false;
            return i == chain.Count;
        }
    }
}
