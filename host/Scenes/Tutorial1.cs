// The Tutorial1 scene: the devil, the slime, the spear, the antique shop, the weapon and its window,
// the item orb, the text window and its three places, the fade, the skip button and the AdManager.
// Each legacy clip ends in StartEvent, handed by the object's AddEventDelegate to Tutorial1.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The Tutorial1 component is made before the actors because every CutEvents call below names
    /// it as the receiver of that actor's completion message.
    /// </summary>
    static void Tutorial1()
    {
        MainCamera();
        var t = Build.Obj("Tutorial1").Add<Tutorial1>();
        // The text window starts inactive; it is kept in Build.Tracked and handed to the component
        // as text_window, and its label is made with the window as its second argument.
        var window = Build.Inactive(Build.Obj("TextWindow"));
        // Every CutActor tuple here is 4, 8f and false; only the flag before the tuples differs:
        // false for the devil, true for the slime and the shop.
        var devil = CutActor(Build.Obj("DevilSprite"), false, ("怒り", 4, 8f, false), ("魔王待機", 4, 8f, false), ("魔王ダメージ", 4, 8f, false), ("笑み", 4, 8f, false), ("構え", 4, 8f, false), ("歩き", 4, 8f, false));
        CutEvents(devil.gameObject, false, t, "DevilMoveCompleted", CutEnd("魔王移動", 3f));
        var slime = CutActor(Build.Obj("Slime"), true, ("スライム", 4, 8f, false));
        CutEvents(slime.gameObject, false, t, "SlimeMoveCompleted", CutEnd("スライム移動", 4.5f));
        var shop = CutActor(Build.Obj("AntiqueShop"), true, ("骨董屋移動", 4, 8f, false), ("骨董屋通常", 4, 8f, false), ("骨董屋渡し", 4, 8f, false), ("骨董屋説明", 4, 8f, false), ("骨董屋呆れ", 4, 8f, false));
        CutEvents(shop.gameObject, false, t, "AntiqueShopMoveCompleted", CutEnd("骨董屋登場", 3f));
        // The weapon starts inactive and shows 武器; it is the only CutEvents call in this scene
        // passed true, while the other five pass false.
        var weapon = Sprite(Build.Inactive(Build.Obj("Weapon")), Sprites("武器"), "武器").gameObject;
        CutEvents(weapon, true, t, "WeaponGetCompleted", CutEnd("武器ゲット", 1.5f));
        var weaponWindow = Build.Obj("WeaponWindow");
        CutEvents(weaponWindow, false, t, "WeaponWindowCompleted", CutEnd("武器ウィンドウ", 2f));
        Build.Tracked.Add(window);
        Build.Tracked.Add(weaponWindow);
        // The three window_pos transforms share x 320 and differ only in y (200, 760, 480), so
        // indices 0, 1 and 2 pick the text window's three places. Both damage sprites use the ダメージ
        // sprite, and the item starts on ブロック14 out of its three names.
        t.Set("text_window", window.transform).Set("text_label", Label("TextLabel", window)).Set("fade", Fade())
            .Set("window_pos", new[] { Build.Obj("WindowPos0", null, 320, 200).transform, Build.Obj("WindowPos1", null, 320, 760).transform, Build.Obj("WindowPos2", null, 320, 480).transform })
            .Set("devil", devil).Set("slime", slime).Set("antique_shop", shop).Set("weapon", weapon).Set("weapon_window", weaponWindow)
            .Set("spear", CutEvents(Sprite(Build.Obj("Spear"), Sprites("槍"), "槍").gameObject, false, t, "SpearMoveCompleted", CutEnd("槍", 1f)))
            .Set("devil_damage", Sprite(Build.Inactive(Build.Obj("DevilDamage", devil.gameObject)), Sprites("ダメージ"), "ダメージ"))
            .Set("slime_damage", Sprite(Build.Inactive(Build.Obj("SlimeDamage", slime.gameObject)), Sprites("ダメージ"), "ダメージ"))
            .Set("item", Sprite(Build.Inactive(Build.Obj("Item")), Sprites("ブロック14", "ブロック15", "ブロック16"), "ブロック14"));
        // The skip button's result is not kept; the button and the banner ads are the last things
        // made.
        Button("SkipButton");
        Ads(banner: true);
    }
}
