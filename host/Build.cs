// The host's scene-building helpers: objects, components, field values (any access level, as the
// engine's scene files set them), prefabs under an inactive holder, clips, and the settings files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Static helpers the scene builders share for making objects and filling fields; Tracked is the
/// set Host.DumpObject checks to decide which objects get a "position" line.
/// </summary>
public static class Build
{
    /// <summary>Objects whose position the dump prints.</summary>
    public static readonly HashSet<GameObject> Tracked = new HashSet<GameObject>();

    /// <summary>
    /// ToArray takes a snapshot, so objects created or destroyed while the dump walks the roots
    /// don't change the list being walked.
    /// </summary>
    public static IEnumerable<GameObject> Roots() { return Engine.Objects.Where(g => g.transform.parent == null).ToArray(); }

    /// <summary>An object by name: an active one first, else any.</summary>
    public static GameObject FindAny(string name)
    {
        // GameObject.Find only returns active objects; the fallback also reaches inactive ones,
        // such as prefabs kept under the inactive Prefabs holder.
        return GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(g => g.name == name);
    }

    public static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        // The parent is set before the position, so x, y, z are relative to the parent; with no
        // parent they are world coordinates.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Inactive(GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// An existing component of type T is reused, so calling Add twice on one object yields a
    /// single component, and Anim can be called again on the same object.
    /// </summary>
    public static T Add<T>(this GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

    /// <summary>Sets a field or property by name on the object or its base classes; "a.b" walks into a.</summary>
    public static T Set<T>(this T target, string path, object value)
    {
        object obj = target;
        var names = path.Split('.');
        // For a path "a.b", names is ["a", "b"]: the loop reads a's value, then b is set on that
        // value. Returning target lets calls chain, as in Set(...).Set(...).size.
        for (int i = 0; i < names.Length - 1; i++) obj = Member(obj, names[i]).get();
        Member(obj, names[names.Length - 1]).set(value);
        return target;
    }

    static (Func<object> get, Action<object> set) Member(object obj, string name)
    {
        // Each type in the chain is searched with DeclaredOnly, which is how private members of
        // base classes are found. A field is tried before a property at each level, and a derived
        // type's member hides one of the same name in a base.
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = obj.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, all);
            if (f != null) return (() => f.GetValue(obj), v => f.SetValue(obj, Convert(v, f.FieldType)));
            var p = t.GetProperty(name, all);
            if (p != null) return (() => p.GetValue(obj), v => p.SetValue(obj, Convert(v, p.PropertyType)));
        }
        // A name that no class in the chain declares throws ArgumentException.
        throw new ArgumentException(obj.GetType().Name + " has no member " + name);
    }

    static object Convert(object v, Type t)
    {
        // Null, and values already of the target type, pass through unchanged.
        if (v == null || t.IsInstanceOfType(v)) return v;
        // Lists become a new array of the field's element type, converting each item: an object[]
        // of ints can fill a float[].
        if (t.IsArray && v is System.Collections.IList list)
        {
            var a = Array.CreateInstance(t.GetElementType(), list.Count);
            for (int i = 0; i < list.Count; i++) a.SetValue(Convert(list[i], t.GetElementType()), i);
            return a;
        }
        if (t.IsEnum) return Enum.ToObject(t, v);
        if (t == typeof(LayerMask)) return (LayerMask)(int)v;
        // Everything else goes through ChangeType, which needs an IConvertible source; for
        // example, int 3 becomes 3f for a float field.
        return System.Convert.ChangeType(v, t);
    }

    /// <summary>The inactive holder of the scene's prefabs (scripts on it get no calls).</summary>
    public static GameObject Prefabs()
    {
        // An existing root named "Prefabs" is reused, so every builder in a scene shares one
        // holder; otherwise a new one is created already inactive.
        return Engine.Objects.FirstOrDefault(g => g.name == "Prefabs" && g.transform.parent == null) ?? Inactive(Obj("Prefabs"));
    }

    public static AnimationClip Clip(string name, float length, params (float time, string function)[] events)
    {
        var clip = new AnimationClip { name = name, length = length };
        foreach (var e in events) clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.function });
        return clip;
    }

    public static Animation Anim(this GameObject go, bool playAutomatically, params AnimationClip[] clips)
    {
        var a = go.Add<Animation>();
        a.playAutomatically = playAutomatically;
        // Each clip is registered under its own name, and the first clip becomes the default that
        // playAutomatically plays.
        foreach (var c in clips) a.AddClip(c, c.name);
        if (clips.Length > 0) a.clip = clips[0];
        return a;
    }

    /// <summary>Fills a settings object from a JSON file of src/ (its fields by their own names).</summary>
    public static T Settings<T>(string file) where T : ScriptableObject
    {
        var o = ScriptableObject.CreateInstance<T>();
        // The file is read from a Settings folder beside the executable. The using block disposes
        // the JsonDocument once Fill has copied the values out.
        using (var doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Settings", file))))
            Fill(o, doc.RootElement);
        return o;
    }

    static void Fill(object target, JsonElement json)
    {
        foreach (var p in json.EnumerateObject())
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo f = null;
            // The search stops at the first class in the chain that declares the field. Only
            // fields are looked up, not properties. Fields the JSON leaves out keep the values
            // they had after CreateInstance.
            for (var t = target.GetType(); t != null && f == null; t = t.BaseType) f = t.GetField(p.Name, all | BindingFlags.DeclaredOnly);
            // A JSON property with no matching field fails the whole load.
            if (f == null) throw new ArgumentException(target.GetType().Name + " has no field " + p.Name);
            f.SetValue(target, Value(p.Value, f.FieldType));
        }
    }

    static object Value(JsonElement v, Type t)
    {
        if (t.IsArray)
        {
            var items = v.EnumerateArray().ToArray();
            var a = Array.CreateInstance(t.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++) a.SetValue(Value(items[i], t.GetElementType()), i);
            return a;
        }
        if (t == typeof(string)) return v.GetString();
        if (t == typeof(int)) return v.GetInt32();
        if (t == typeof(float)) return v.GetSingle();
        if (t == typeof(bool)) return v.GetBoolean();
        // An enum may be given either as its number or as its name.
        if (t.IsEnum) return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt32()) : Enum.Parse(t, v.GetString());
        // Any other type is treated as a nested JSON object. The instance is created even through
        // a non-public constructor and is then filled recursively.
        var o = Activator.CreateInstance(t, true);
        Fill(o, v);
        return o;
    }
}
