// The host: stands in for the engine's player and the scene files. It registers a builder per scene,
// loads the scene named on the command line, runs the actions in order and ends with a dump.
//   Host [--data DIR] [--server URL] [--screen WxH] [--dpi N] [--app game|editor] [--debug] [--actad] [SET...] SCENE ACTION...
// Actions: wait:SECONDS  send:OBJECT/METHOD[/ARG...]  touch:X,Y,PHASE  int:KEY=V  float:KEY=V  str:KEY=V
//          session:KEY=V  app:pause  app:resume  dump
// Set actions (int/float/str/session) given before SCENE run before it loads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The static fields are command-line settings that scene builders read while a scene loads. For
/// example, the ad builder reads DebugBuild, and URL fields are built from Server.
/// </summary>
public static class Host
{
    /// <summary>The game server's base URL that every URL field points at.</summary>
    public static string Server = "http://127.0.0.1:8080";
    /// <summary>Which build the Game scene is made for (GameManager.アプリ種類).</summary>
    public static GameManager.Type App = GameManager.Type.ゲーム;
    /// <summary>A debug build (AdManager.DebugMode), and whether the title's ActAd has an ad to show.</summary>
    public static bool DebugBuild, ActAd;

    public static int Run(string[] args, TextWriter output)
    {
        string data = "data", scene = null;
        int width = 640, height = 960;
        float dpi = 320f;
        // The statics are reset on each Run, so a second run in the same process doesn't inherit
        // flags from the first.
        Server = "http://127.0.0.1:8080";
        App = GameManager.Type.ゲーム;
        DebugBuild = ActAd = false;
        var before = new List<string>();
        var actions = new List<string>();
        // Flags take the next argument through ++i. The first argument without a colon is the
        // scene. Colon arguments before it go to before, and everything after it goes to actions.
        // For example, "int:Stage=3 Game wait:1 dump" gives before = [int:Stage=3], scene Game,
        // and actions [wait:1, dump].
        for (int i = 0; i < args.Length; i++)
        {
            string a = args[i];
            if (a == "--data") data = args[++i];
            else if (a == "--server") Server = args[++i].TrimEnd('/');
            else if (a == "--screen") { var wh = args[++i].Split('x'); width = int.Parse(wh[0]); height = int.Parse(wh[1]); }
            else if (a == "--dpi") dpi = float.Parse(args[++i], CultureInfo.InvariantCulture);
            else if (a == "--app") App = args[++i] == "editor" ? GameManager.Type.エディタ : GameManager.Type.ゲーム;
            else if (a == "--debug") DebugBuild = true;
            else if (a == "--actad") ActAd = true;
            else if (scene == null && !a.Contains(":")) scene = a;
            else (scene == null ? before : actions).Add(a);
        }
        // With no scene given, the run prints usage and returns exit code 2.
        if (scene == null)
        {
            output.WriteLine("usage: Host [--data DIR] [--server URL] [--screen WxH] [--dpi N] [--app game|editor] [--debug] [--actad] [SET...] SCENE ACTION...");
            return 2;
        }

        Engine.Output = output;
        Engine.Reset(data, width, height, dpi);
        AudioController.Reset();
        SessionValues().Clear();
        // Each literal int constant of LayerName becomes the name of its layer. Constants ending
        // in "Mask" are skipped.
        foreach (var f in typeof(LayerName).GetFields().Where(f => f.IsLiteral && !f.Name.EndsWith("Mask")))
            LayerMask.SetLayerName((int)f.GetValue(null), f.Name);
        Scenes.Register();

        // The set actions run before LoadScene, so prefs and session values already exist when the
        // scene's scripts start.
        foreach (var a in before) Act(a, output);
        Engine.LoadScene(scene);
        foreach (var a in actions) Act(a, output);
        Dump(output);
        Engine.Output = null;
        return 0;
    }

    static void Act(string action, TextWriter output)
    {
        int colon = action.IndexOf(':');
        // With no colon, Substring(colon + 1) is Substring(0), so arg is the whole action, as for
        // "dump".
        string kind = colon < 0 ? action : action.Substring(0, colon), arg = action.Substring(colon + 1);
        // key is the text before the first '=', and value is everything after it, so
        // "str:Name=a=b" stores "a=b". value is empty when there is no '='.
        string key = arg.Split('=')[0], value = arg.Contains("=") ? arg.Substring(arg.IndexOf('=') + 1) : string.Empty;
        switch (kind)
        {
            case "wait":
                // Seconds become frames at 60 per second, rounded: wait:0.5 runs 30 Engine.Step
                // calls.
                int frames = Mathf.RoundToInt(float.Parse(arg, CultureInfo.InvariantCulture) * 60f);
                for (int i = 0; i < frames; i++) Engine.Step();
                break;
            case "send": Send(arg); break;
            case "touch":
                var p = arg.Split(',');
                // The phase name is matched case-insensitively, so "touch:320,480,began" works. A
                // single step follows so the queued touch is processed.
                Input.Queue(new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture)),
                    (TouchPhase)Enum.Parse(typeof(TouchPhase), p[2], true));
                Engine.Step();
                break;
            case "int": PlayerPrefs.SetInt(key, int.Parse(value)); break;
            case "float": PlayerPrefs.SetFloat(key, float.Parse(value, CultureInfo.InvariantCulture)); break;
            case "str": PlayerPrefs.SetString(key, value); break;
            case "session":
                // Session values are typed in order: "true" or "false" becomes a bool, then an
                // int, then an invariant-culture float, else the raw string. For example,
                // session:Stage=3 stores int 3 and session:Speed=1.5 stores float 1.5.
                SessionValues()[key] = value == "true" || value == "false" ? (object)(value == "true")
                    : int.TryParse(value, out int iv) ? iv : float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float fv) ? (object)fv : value;
                break;
            case "app":
                Engine.Log("app " + arg);
                // Only "pause" sends true; any other argument, resume included, sends false.
                Engine.Broadcast("OnApplicationPause", arg == "pause");
                break;
            case "dump": Dump(output); break;
            // An unknown action throws, so the run ends without the final dump.
            default: throw new ArgumentException("unknown action " + action);
        }
    }

    /// <summary>What a tap on a UI button or an animation event does: calls METHOD (or its static form) on every
    /// behaviour of OBJECT that has it, as SendMessage does; ARGs fill the parameters in order, optional ones
    /// left out take their defaults; a returned value is printed.</summary>
    static void Send(string arg)
    {
        var parts = arg.Split('/');
        // Only active objects can receive a send.
        var go = GameObject.Find(parts[0]);
        if (go == null) { Debug.LogError("send: no active object " + parts[0]); return; }
        Engine.Log("send: " + arg);
        bool found = false;
        foreach (var c in go.GetComponents<MonoBehaviour>())
        {
            // The argument count excludes the object and method parts: "Obj/Foo/3" gives 1.
            var m = FindMethod(c.GetType(), parts[1], parts.Length - 2);
            if (m == null) continue;
            found = true;
            // Missing arguments take their default when optional, and null otherwise.
            var values = m.GetParameters().Select((p, i) => i + 2 < parts.Length ? Convert(parts[i + 2], p.ParameterType) : p.IsOptional ? p.DefaultValue : null).ToArray();
            // Only IConvertible results such as ints, strings and bools are printed; a void method
            // returns null and prints nothing. An exception from the method is logged, and the
            // loop goes on to the next behaviour.
            try { if (m.Invoke(c, values) is IConvertible r) Engine.Log("returned: " + r); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        if (!found) Debug.LogError("send: " + parts[0] + " has no method " + parts[1]);
    }

    static MethodInfo FindMethod(Type t, string name, int args)
    {
        for (; t != null; t = t.BaseType)
        {
            // The most derived class's matching method wins. A method qualifies if its required
            // parameters are at most max(args, 1), so a one-parameter method can answer a send
            // with no arguments. When args is 2 or more, the method also needs at least that many
            // parameters.
            var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Count(p => !p.IsOptional) <= Math.Max(args, 1) && (args <= 1 || x.GetParameters().Length >= args));
            if (m != null) return m;
        }
        return null;
    }

    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        // An Action parameter gets a callback that logs "callback: " plus the argument when the
        // game invokes it.
        if (t == typeof(Action)) return (Action)(() => Engine.Log("callback: " + s));
        if (t == typeof(int)) return int.Parse(s);
        if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
        if (t == typeof(bool)) return bool.Parse(s);
        if (t.IsEnum) return Enum.Parse(t, s);
        // Any other type is read as an object name, active first. The object itself is passed for
        // GameObject parameters, and otherwise its component of that type.
        var go = Build.FindAny(s);
        if (go == null) throw new ArgumentException("no object named " + s);
        return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
    }

    static Dictionary<string, object> SessionValues()
    {
        // This reads Session's private static "values" dictionary, so clearing or writing it
        // changes what the game's code sees.
        return (Dictionary<string, object>)typeof(Session).GetField("values", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
    }

    /// <summary>PlayerPrefs, Session and the visible state of the active objects.</summary>
    public static void Dump(TextWriter output)
    {
        output.WriteLine("--- dump at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " (" + Application.loadedLevelName + ")");
        foreach (var kv in PlayerPrefs.Entries) output.WriteLine("prefs " + kv.Key + " = " + Show(kv.Value));
        // Session keys are sorted ordinally so the output order is stable; prefs keep the order of
        // PlayerPrefs.Entries.
        foreach (var kv in SessionValues().OrderBy(k => k.Key, StringComparer.Ordinal)) output.WriteLine("session " + kv.Key + " = " + Show(kv.Value));
        foreach (var go in Build.Roots()) DumpObject(go.transform, go.name, output);
    }

    static void DumpObject(Transform t, string path, TextWriter output)
    {
        var go = t.gameObject;
        // Because || binds looser than &&, this reads as: inactive, or a cell that is neither
        // enemy nor item. Returning here also skips the whole subtree below.
        if (!go.activeInHierarchy || go.GetComponent<BaseCell>() != null && go.GetComponent<EnemyBase>() == null && go.GetComponent<Item>() == null) return;
        var label = go.GetComponent<UILabel>();
        // Newlines are escaped so each label stays on one output line.
        if (label != null && label.enabled) output.WriteLine("label " + path + " = \"" + label.text.Replace("\n", "\\n") + "\"");
        var ui = go.GetComponent<UISprite>();
        if (ui != null) output.WriteLine("uisprite " + path + " = " + ui.spriteName + (ui.enabled ? "" : " (hidden)") + Alpha(ui.color));
        var sprite = go.GetComponent<tk2dSprite>();
        if (sprite != null && go.renderer.enabled) output.WriteLine("sprite " + path + " = " + sprite.GetCurrentSpriteDef().name + Alpha(sprite.color));
        var button = go.GetComponent<UIButton>();
        if (button != null) output.WriteLine("button " + path + (button.isEnabled ? " on" : " off"));
        var scroll = go.GetComponent<LoopTextueOffset>();
        if (scroll != null) output.WriteLine("offset " + path + " = " + scroll.renderer.material.mainTextureOffset.x.ToString("0.###", CultureInfo.InvariantCulture));
        // Positions are printed for tracked objects, enemies and SmoleCoin objects.
        if (Build.Tracked.Contains(go) || go.GetComponent<EnemyBase>() != null || go.GetComponent<SmoleCoin>() != null) output.WriteLine("position " + path + " = " + Show(t.position));
        foreach (Transform c in t) DumpObject(c, path + "/" + c.name, output);
    }

    /// <summary>
    /// Alpha is shown only below 1, with up to two decimals: 0.5 prints " alpha 0.5".
    /// </summary>
    static string Alpha(Color c) { return c.a < 1f ? " alpha " + c.a.ToString("0.##", CultureInfo.InvariantCulture) : string.Empty; }

    static string Show(object v)
    {
        // Each coordinate is rounded to one decimal: (32.04, 900, 0) prints "(32, 900, 0)".
        if (v is Vector3 p) return "(" + p.x.ToString("0.#", CultureInfo.InvariantCulture) + ", " + p.y.ToString("0.#", CultureInfo.InvariantCulture) + ", " + p.z.ToString("0.#", CultureInfo.InvariantCulture) + ")";
        return System.Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}
