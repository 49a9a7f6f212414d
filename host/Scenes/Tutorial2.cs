// The Tutorial2 scene: the devil, the antique shop (arrival and 骨董屋左移動 clips), the weapon and
// its window with the window's place, the text window and its two places, the fade, the skip button
// and the AdManager. Each legacy clip ends in StartEvent, handed by AddEventDelegate to Tutorial2.
using UnityEngine;

public static partial class Scenes
{
    static void Tutorial2()
    {
        MainCamera();
        var t = Build.Obj("Tutorial2").Add<Tutorial2>();
        var window = Build.Inactive(Build.Obj("TextWindow"));
        var shop = CutActor(Build.Obj("AntiqueShop"), true, ("骨董屋移動", 4, 8f, false), ("骨董屋通常", 4, 8f, false), ("骨董屋渡し", 4, 8f, false), ("骨董屋説明", 4, 8f, false));
        CutEvents(shop.gameObject, false, t, "AntiqueShopMoveCompleted", CutEnd("骨董屋登場", 3f), CutEnd("骨董屋左移動", 3f));
        var weapon = Sprite(Build.Inactive(Build.Obj("Weapon")), Sprites("杖"), "杖").gameObject;
        CutEvents(weapon, true, t, "WeaponGetCompleted", CutEnd("武器ゲット", 1.5f));
        var weaponWindow = Build.Obj("WeaponWindow");
        CutEvents(weaponWindow, false, t, "WeaponWindowCompleted", CutEnd("武器ウィンドウ", 2f));
        Build.Tracked.Add(window);
        Build.Tracked.Add(weaponWindow);
        t.Set("text_window", window.transform).Set("text_label", Label("TextLabel", window)).Set("fade", Fade())
            .Set("window_pos", new[] { Build.Obj("WindowPos0", null, 320, 200).transform, Build.Obj("WindowPos1", null, 320, 760).transform })
            .Set("devil", CutActor(Build.Obj("DevilSprite"), true, ("魔王待機", 4, 8f, false), ("笑み", 4, 8f, false), ("怒り", 4, 8f, false)))
            .Set("antique_shop", shop).Set("weapon", weapon).Set("weapon_window", weaponWindow)
            .Set("weapon_window_pos", Build.Obj("WeaponWindowPos", null, 320, 480).transform);
        Button("SkipButton");
        Ads(banner: true);
    }
}
