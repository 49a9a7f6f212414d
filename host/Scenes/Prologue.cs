// The Prologue scene: OP1 (the hero's attack, the enemy, the mask), the brave sphere, OP2 (the devil,
// attention, magic, minister, blow-off), the text window with its name box, the fades, the skip
// button, a Devil on its own object and the AdManager. Legacy clips end in StartEvent, which each
// object's AddEventDelegate hands to OP (OP.Start adds it to the enemy's and the mask's clips).
using System.Linq;
using UnityEngine;
using W = tk2dSpriteAnimationClipWrapMode;

public static partial class Scenes
{
    static void Prologue()
    {
        MainCamera();
        var op = Build.Obj("OP").Add<OP>();
        var fx = Fade("EffectFade");
        fx.color = Color.clear;
        var window = Build.Inactive(Build.Obj("TextWindow", null, 320, 200));
        var name = Label("NameLabel", Build.Obj("NameBox", window));
        var op1 = Build.Obj("OP1");
        var brave = CutActor(Build.Obj("Brave", op1), true, ("勇者", 24, 12f, true));
        brave.Library.clips[0].frames[16].eventInfo = "サンダー";
        var enemy = Sprite(Build.Obj("Enemy", op1), Sprites("敵"), "敵").gameObject;
        CutEvents(enemy, false, op, "SetOP1Text", Build.Clip("敵撃破", 1.5f));
        var mask = Sprite(Build.Inactive(Build.Obj("FadeMask", op1)), Sprites("マスク"), "マスク");
        CutEvents(mask.gameObject, true, op, "OnOP1BraveSphere", Build.Clip("マスク", 1.5f));
        var sphere = Sprite(Build.Inactive(Build.Obj("BraveSphere")), Sprites("勇者球"), "勇者球").gameObject;
        sphere.Anim(false, Build.Clip("勇者球", 1f));
        var op2 = Build.Inactive(Build.Obj("OP2"));
        op2.Anim(false, Build.Clip("地震", 1f));
        var devil = CutActor(Build.Obj("DevilSprite", op2), false, ("魔王後ろ", 4, 8f, false), ("魔王正面", 4, 8f, false), ("魔王魔法", 4, 8f, false), ("魔王縮小", 8, 8f, true));
        CutEvents(devil.gameObject, false, op, "OnDevilFront", CutEnd("魔王登場", 4f), Build.Clip("小魔王下移動", 0.5f), Build.Clip("小魔王1マス下移動", 0.5f), Build.Clip("小魔王吹き飛ばし", 1f));
        var magic = CutActor(Build.Inactive(Build.Obj("Magic", op2)), true, ("魔法", 4, 12f, false));
        CutEvents(magic.gameObject, false, op, "OnMaigicAction", CutEnd("魔法下移動", 1.5f), CutEnd("魔法上移動", 2.5f));
        var minister = CutActor(Build.Obj("Minister", Build.Inactive(Build.Obj("MinisterRoom", op2))), true,
            ("大臣待機", 4, 8f, false), ("大臣右移動", 4, 8f, false), ("大臣奥を見る", 4, 8f, false), ("大臣魔法", 4, 8f, false), ("大臣後ろを向く", 4, 8f, false), ("大臣下移動", 4, 8f, false));
        minister.gameObject.Add<Minister>();
        minister.gameObject.Anim(false, Build.Clip("大臣右移動", 1f), Build.Clip("大臣下移動", 1f));
        op.Set("op_fade", Fade()).Set("fade", fx).Set("text_window", window.transform).Set("name_label", name)
            .Set("text_label", Label("TextLabel", window)).Set("op1", op1).Set("op2", op2).Set("brave_sphere", sphere).Set("brave", brave)
            .Set("attack_effect", CutActor(Build.Inactive(Build.Obj("AttackEffect", op1)), true, ("勇者攻撃エフェクト", 10, 15f, true)))
            .Set("enemy", enemy).Set("fade_mask", mask).Set("devil", devil).Set("magic", magic).Set("minister", minister)
            .Set("attention", Sprite(Build.Inactive(Build.Obj("Attention", op2)), Sprites("速報"), "速報").gameObject)
            .Set("blowoff_magick", Sprite(Build.Inactive(Build.Obj("Blowoff", op2)), Sprites("カエレポート"), "カエレポート").gameObject)
            .Set("window_pos", new[] { Build.Obj("WindowPos0", null, 320, 200).transform, Build.Obj("WindowPos1", null, 320, 760).transform });
        Build.Tracked.Add(window);
        Blink(op.attention);
        Button("SkipButton");
        Build.Obj("Devil").Add<Devil>().Set("devil", devil).Set("attention", op.attention).Set("text_window", op.text_window)
            .Set("name_label", name).Set("text_label", op.text_label);
        Ads(banner: true);
        BannerUp("SkipButton");
    }

    /// <summary>A sprite with a frame animator; each clip (name, frames, fps, once) shows the sprite of its name.</summary>
    static tk2dSpriteAnimator CutActor(GameObject go, bool auto, params (string name, int frames, float fps, bool once)[] clips)
    {
        Sprite(go, Sprites(clips.Select(c => c.name).ToArray()), clips[0].name);
        var a = go.Add<tk2dSpriteAnimator>();
        a.playAutomatically = auto;
        a.Library = new tk2dSpriteAnimation { clips = clips.Select(c => new tk2dSpriteAnimationClip { name = c.name, fps = c.fps, wrapMode = c.once ? W.Once : W.Loop,
            frames = Enumerable.Range(0, c.frames).Select(i => new tk2dSpriteAnimationFrame { spriteName = c.name }).ToArray() }).ToArray() };
        return a;
    }

    /// <summary>Legacy clips on go whose StartEvent its AddEventDelegate hands to target.method.</summary>
    static Animation CutEvents(GameObject go, bool auto, MonoBehaviour target, string method, params AnimationClip[] clips)
    {
        go.Add<AddEventDelegate>()._event.Add(new EventDelegate(target, method));
        return go.Anim(auto, clips);
    }

    static AnimationClip CutEnd(string name, float length) { return Build.Clip(name, length, (length, "StartEvent")); }
}
