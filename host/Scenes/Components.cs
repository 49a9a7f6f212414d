// The small components, each in the scene that fits it: in Result the share buttons (OnButton on a
// collider, telling Social), Fade2D on the fade and a clear effect that ends itself (EffectAnimation);
// in the Game's pause panel the option window with its sound mark (SetActiveSprite); in the MapEditor
// the scroll arrows that repeat while pressed (RepeatButton); in the Prologue
// the attention, blinking by a clip keyed through tk2dAnimationColor.
using UnityEngine;

public static partial class Scenes
{
    static void ResultParts(global::Result result)
    {
        var social = Build.Obj("Social").Add<Social>().Set("url", new Social.URL { line = Host.Server + "/line/", facebook = Host.Server + "/facebook" });
        foreach (var (name, x) in new[] { ("LINE", 240f), ("FaceBook", 400f) })
        {
            var b = Build.Obj(name, null, x, 100f, 1f);
            Sprite(b, Sprites(name), name);
            b.Add<BoxCollider>().size = new Vector3(128f, 64f, 1f);
            var on = b.Add<OnButton>();
            on.sendobj = social.gameObject;
            on.state = ButtonState.OnMouseUp;
        }
        Build.Obj("Fade2D").Add<Fade2D>().fade = result.fade;
        var effect = Build.Obj("ClearEffect", result.ui.clear);
        Sprite(effect, Sprites("クリア"), "クリア");
        var a = effect.Add<tk2dSpriteAnimator>();
        a.playAutomatically = true;
        a.Library = new tk2dSpriteAnimation { clips = new[] { Frames("クリア", 8, true, "終了") } };
        effect.Add<EffectAnimation>()._this = a;
    }

    static void OptionWindow(GameObject panel)
    {
        var option = Build.Obj("Option", panel).Add<Option>();
        var window = Build.Obj("Window", option.gameObject);
        var c = Sprites("BGM音量", "SE音量");
        Sprite(Build.Obj("BGMVolume", window), c, "BGM音量");
        Sprite(Build.Obj("SEVolume", window), c, "SE音量");
        Button("CloseBtn", window);
        var mark = Build.Obj("Sound", window).Add<SetActiveSprite>();
        mark.target = Build.Obj("Check", mark.gameObject).Add<UISprite>();
        mark.target.spriteName = "チェック";
    }

    static void EditorParts(global::MapEditor editor)
    {
        foreach (var (name, method) in new[] { ("LeftButton", "LeftMove"), ("RightButton", "RightMove") })
        {
            var b = Button(name).gameObject;
            b.Add<UIEventTrigger>().onPress.Add(new EventDelegate(editor, method));
            b.Add<RepeatButton>();
        }
    }

    static void Blink(GameObject go)
    {
        go.Add<tk2dAnimationColor>().SpriteColor = Color.white;
        var clip = Build.Clip("点滅", 1f);
        clip.wrapMode = WrapMode.Loop;
        clip.SetCurve(string.Empty, typeof(tk2dAnimationColor), "SpriteColor.a", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 0f), new Keyframe(1f, 1f)));
        go.Anim(true, clip);
    }
}
