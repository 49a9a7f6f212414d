// The host's scene registry: every static method of Scenes named after a scene of SceneName builds
// that scene (one file per scene), as the engine's scene files would.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Build.Tracked.Clear();
        foreach (var f in typeof(SceneName).GetFields())
        {
            var m = typeof(Scenes).GetMethod(f.Name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (m == null) continue;
            Engine.RegisterScene((string)f.GetValue(null), () =>
            {
                try { m.Invoke(null, null); }
                catch (TargetInvocationException e) { throw e.InnerException; }
            });
        }
    }

    /// <summary>The screen's pixel camera tagged MainCamera (its position is the screen's bottom-left corner).</summary>
    static Camera MainCamera()
    {
        var cam = Build.Obj("Main Camera").Add<Camera>();
        cam.tag = "MainCamera";
        return cam;
    }

    /// <summary>A sprite collection with the given sprite names (64x64 each unless sized).</summary>
    static tk2dSpriteCollectionData Sprites(params string[] names)
    {
        return new tk2dSpriteCollectionData(names);
    }

    static tk2dSprite Sprite(GameObject go, tk2dSpriteCollectionData collection, string spriteName)
    {
        var s = go.Add<tk2dSprite>();
        s.Collection = collection;
        s.SetSprite(spriteName);
        return s;
    }

    /// <summary>A full-screen black fade sprite.</summary>
    static tk2dSprite Fade(string name = "Fade")
    {
        var c = Sprites("黒");
        c.spriteDefinitions[0].size = new Vector2(Screen.width, Screen.height);
        var s = Sprite(Build.Obj(name, null, Screen.width / 2f, Screen.height / 2f, -10f), c, "黒");
        s.color = Color.black;
        return s;
    }

    static UIButton Button(string name, GameObject parent = null)
    {
        var b = Build.Obj(name, parent).Add<UIButton>();
        return b;
    }

    static UILabel Label(string name, GameObject parent = null, string text = "")
    {
        var l = Build.Obj(name, parent).Add<UILabel>();
        l.text = text;
        return l;
    }

    /// <summary>The scene's DataTransmission, sending to the server.</summary>
    static DataTransmission Transmission()
    {
        var d = Build.Obj("DataTransmission").Add<DataTransmission>();
        d.member_check_url = Host.Server + "/data";
        d.transmission = true;
        return d;
    }

    /// <summary>The Controller with its eight buttons (Left, Right, ...) and base sprite, under an anchor.</summary>
    static Controller Pad()
    {
        var anchor = Build.Obj("Anchor");
        Build.Tracked.Add(anchor);
        var pad = Build.Obj("Controller", anchor.Add<UIAnchor>().gameObject).Add<Controller>();
        pad.ui_button = new Controller.UIButtonGroup();
        foreach (var (n, f) in new[] { ("Left", "left"), ("Right", "right"), ("Pause", "pause"), ("Attack", "attack"), ("Magic", "magic"),
            ("Jump", "jump"), ("MagicLeft", "magicleft"), ("MagicRight", "magicrhight") })
            pad.ui_button.Set("_" + f + "button", Button(n, pad.gameObject));
        pad.ngui_sprite = Build.Obj("Base", pad.gameObject).Add<UISprite>().Set("height", 80);
        return pad;
    }
}
