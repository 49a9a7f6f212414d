// The MagicOrb scene: the player standing at the treasure box with its sword (Init moves the sword's
// front 64 ahead, into the box), the box with its opening clip, the orb, the text window, the fade,
// the event manager with its clip (orb shown at 1.5 s; the 11-letter text takes 0.5 + 1.1 + 2 + 0.5 s,
// so it ends at 6 s), the Controller and the AdManager.
using UnityEngine;

public static partial class Scenes
{
    static void MagicOrb()
    {
        var camera = MainCamera();
        Pad();
        Build.Obj("Ground", null, 320f, 168f).Add<BoxCollider>().Set("size", new Vector3(640f, 64f, 1f)).gameObject.layer = LayerName.Ground;

        var player = Build.Obj("Player", null, 200f, 232f);
        player.tag = TagName.Player;
        player.Add<Rigidbody>();
        Sprite(player, Sprites("魔王待機"), "魔王待機");
        player.Add<tk2dSpriteAnimator>();
        var front = Build.Obj("Front", player);
        var attack = Build.Obj("Attack", front);
        var sword = Build.Obj("Sword", attack);
        sword.tag = TagName.剣;
        Sprite(sword, Sprites("剣"), "剣");
        sword.Add<BoxCollider>().Set("size", new Vector3(48f, 48f, 1f)).isTrigger = true;
        sword.Add<Sword1>();
        var ep = player.Add<EventPlayer>();
        ep.attack = attack.Add<PlayerAttack>();
        ep.magic = Build.Obj("Magic", player).Add<PlayerMagic>();
        ep.front = front.transform;
        player.Add<BoxCollider>().Set("size", new Vector3(64f, 64f, 1f));
        ep.view_camera = camera;

        var box = Build.Obj("Box", null, 296f, 232f);
        Sprite(box, Sprites("宝箱"), "宝箱");
        box.Add<BoxCollider>().Set("size", new Vector3(64f, 64f, 1f));
        box.Anim(false, Build.Clip("開く", 1f));
        var window = Build.Inactive(Build.Obj("TextWindow", null, 320f, 160f));

        var manager = Build.Obj("EventGameManager").Add<EventGameManager>();
        manager.player = ep;
        manager.text_window = window.transform;
        manager.text_label = Label("Text", window);
        manager.box = box.GetComponent<tk2dSprite>();
        manager.orb = Sprite(Build.Obj("Orb", null, 296f, 320f), Sprites("オーブ(火)", "オーブ(氷)", "500G"), "500G");
        manager.fade = Fade();
        manager.gameObject.Anim(false, Build.Clip("オーブ", 6f, (1.5f, "OrbAnimationCompletesd"), (6f, "TextAnimationCompletesd")));
        box.Add<MagicOrbBox>().manager = manager;
        Ads(banner: true);
    }
}
