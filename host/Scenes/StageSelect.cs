// The StageSelect scene: the map (two pages of stages with their arrow buttons, unlock sprites and
// appear effects, the level panel - Level1 always open, Level2.. by the cleared level - the player
// marker, the map fade, the update window), the weapon shop, the ranking
// rows and name entry, the review, tutorial and hint panels, the seas, the total coins, the fade,
// the data transmission for the counts and the ads.
using System.Linq;
using UnityEngine;
using S = StageSelect;

public static partial class Scenes
{
    /// <summary>
    /// Builds every object the StageSelect component reads, then fills its groups (common, map,
    /// shop, hint, ranking, review) in that order.
    /// </summary>
    static void StageSelect()
    {
        // Six stages fill two pages of three; four levels give Level1 plus the buttons Level2 to
        // Level4; five rows set both the ranking URL's suffix and the row count.
        const int stages = 6, levels = 4, rows = 5;
        // Each weapon's name becomes its shop button's name, and the number is its coin price.
        var weapons = new[] { ("Lv2", 1000), ("Lv3", 3000), ("Lv4", 6000), ("Lv5", 10000) };
        // One collection serves every tk2d sprite in the scene, including those made by Animator.
        var c = Sprites("ステージ", "出現", "黒", "プレイヤー");
        UISprite Widget(string name, GameObject parent) { return Build.Obj(name, parent).Add<UISprite>(); }
        GameObject Panel(string name) { return Build.Inactive(Build.Obj(name)); }
        // Plays automatically once; the frames carry no sprite name. A clip lasts frames / fps, so
        // the map fade (10 at 20) and each stage effect (6 at 12) both run 0.5 s.
        tk2dSpriteAnimator Animator(GameObject go, string sprite, string clip, int frames, float fps)
        {
            Sprite(go, c, sprite);
            var a = go.Add<tk2dSpriteAnimator>();
            a.playAutomatically = true;
            a.Library = new tk2dSpriteAnimation { clips = new[] { new tk2dSpriteAnimationClip { name = clip, fps = fps,
                wrapMode = tk2dSpriteAnimationClipWrapMode.Once, frames = Enumerable.Range(0, frames).Select(i => new tk2dSpriteAnimationFrame()).ToArray() } } };
            return a;
        }

        MainCamera();
        Ads(banner: true, icon: true);
        Layout();
        Transmission();
        var s = Build.Obj("StageSelect").Add<S>();
        // With rows = 5 this gives the server address followed by "/ranking/5".
        s.RankingURL = Host.Server + "/ranking/" + rows;
        var tutorial = Panel("TutorialPanel");
        Button("TutorialClose", tutorial);
        s.common = new S.Common
        {
            totalcoin = Label("TotalCoin"), fade = Fade(), tutorial = tutorial,
            seas = new[] { "Sea1", "Sea2" }.Select(n => { var o = Build.Obj(n); o.Add<Renderer>(); var t = o.Add<TextureOffset>(); t.speed = new Vector2(0.05f, 0f); return t; }).ToArray(),
            right_ui = new[] { Button("ShopButton"), Button("HintButton") },
            icon_frame = new[] { Widget("IconFrame1", null), Widget("IconFrame2", null) },
        };

        // map: stage 1 is always open (arrow only); the others start locked under their disable sprite
        var view = Build.Obj("MapView", null, 320, 480);
        var content = Build.Obj("MapContents", view);
        var pages = new[] { Build.Obj("Page1", content), Build.Obj("Page2", content, 640) };
        // (-200, -150) on Page1 is stage 1's arrow position, so the marker starts on stage 1; z
        // -0.5 sets it apart from the arrows.
        var player = Sprite(Build.Obj("Player", pages[0], -200, -150, -0.5f), c, "プレイヤー").gameObject;
        Build.Tracked.Add(player);
        var stage = Enumerable.Range(1, stages).Select(n =>
        {
            // Integer division puts stages 1-3 on Page1 and 4-6 on Page2, which sits 640 to the
            // right.
            GameObject page = pages[(n - 1) / 3];
            // Both coordinates follow (n - 1) % 3: stage 2 is at (0, 0), stage 3 at (200, 150),
            // and stage 4 restarts at (-200, -150) on Page2.
            float x = (n - 1) % 3 * 200 - 200, y = (n - 1) % 3 * 150 - 150;
            var arrow = Build.Obj("Stage" + n.ToString("d2"), page, x, y).Add<UIButton>();
            if (n == 1) return new S.Map.Stage { arrow = arrow };
            // Locked stages hide their arrow; the disable sprite at the same spot carries the 0.5
            // s 解放 clip, and its inactive Effect child plays ステージ出現.
            arrow.gameObject.SetActive(false);
            var disable = Sprite(Build.Obj("Disable" + n.ToString("d2"), page, x, y), c, "ステージ").gameObject;
            disable.Anim(false, Build.Clip("解放", 0.5f));
            return new S.Map.Stage { arrow = arrow, disable = disable, effect = Animator(Build.Inactive(Build.Obj("Effect", disable)), "出現", "ステージ出現", 6, 12f) };
        }).ToArray();
        var panel = Panel("StagePanel");
        // Level1 gets no entry in map.button, which holds only levels 2 to 4.
        Button("Level1", panel);
        s.map = new S.Map
        {
            panel = view.Add<UIPanel>(), center = content.Add<UICenterOnChild>(), contents = pages.Select(p => p.transform).ToArray(),
            fade = Animator(Build.Inactive(Build.Obj("MapFade", null, 320, 480, -5f)), "黒", "フェード", 10, 20f),
            stage_contents = panel, arrow = stage.Select(x => x.arrow).ToArray(), stage = stage, player = player.transform,
            map_name = Label("MapName", panel), 名前 = Enumerable.Range(1, stages).Select(n => "ステージ" + n).ToArray(),
            startanimation = new[] { Build.Obj("MapStart").Anim(false, Build.Clip("スタート", 1f)) },
            update_window = Build.Inactive(Widget("UpdateWindow", Build.Obj("UpdateText").Anim(false, Build.Clip("更新", 0.5f)).gameObject).gameObject),
            button = Enumerable.Range(2, levels - 1).Select(i =>
            {
                // Each level button gets an Arrow widget and a label reading "Lv2", "Lv3" or
                // "Lv4".
                var b = Button("Level" + i, panel);
                return new S.Map.Button { button = b, arrow = Widget("Arrow", b.gameObject), label = Label("Label", b.gameObject, "Lv" + i) };
            }).ToArray(),
        };

        // shop: the weapons Lv2..Lv5 in the grid sorted by name (武器 + name is the PlayerPrefs key), so the
        // buy-stop, renamed after the weapon, sits beside it
        var shop = Panel("ShopPanel");
        var grid = Build.Obj("Weapons", shop).Add<UIGrid>();
        grid.sorted = true;
        var buystop = Build.Inactive(Build.Obj("BuyStop", shop));
        Build.Tracked.Add(buystop);
        var buy = Button("Buy", buystop);
        buystop.Add<WeaponBuyStop>();
        Button("Stop", buystop);
        // coins keeps the order of weapons, whatever order the sorted grid shows them in.
        var coins = weapons.Select(w => new S.ShopContents.Coins { name = w.Item1, coin = w.Item2, coin_label = Label("Coin", Button(w.Item1, grid.gameObject).gameObject) }).ToArray();
        // At this point the grid's only children are the four weapon buttons, so there is one
        // NotSelect widget per weapon, named after it.
        var notselect = grid.transform.Cast<Transform>().Select(t => Widget("NotSelect" + t.name, t.gameObject)).ToArray();
        // These widgets start disabled and are only present to be switched on.
        foreach (var n in notselect) n.enabled = false;
        s.shop_contents = new S.ShopContents
        {
            obj = shop, contents = grid, buystop = buystop.transform, label = Label("Clerk", shop),
            coins = coins, not_select = notselect, buy_active = Widget("BuyActive", buy.gameObject),
        };

        var hint = Panel("HintPanel");
        var t2 = Button("Tutorial2Button", hint);
        s.hint_contents = hint;
        s.hint = new S.Hint { tutorial2 = new S.Hint.HintButton { obj = t2, label = Label("Label", t2.gameObject, "チュートリアル2"), arrow = Widget("Arrow", t2.gameObject) } };

        // ranking: rows Rank01.. (read in name order) under an inactive holder, shown once loaded
        var ranking = Panel("RankingPanel");
        var list = Build.Inactive(Build.Obj("Rows", ranking));
        for (int i = 1; i <= rows; i++)
        {
            // Rows are spaced 60 apart downward, Rank01 at -60 through Rank05 at -300; the
            // two-digit names keep name order equal to rank order.
            var r = Build.Obj("Rank" + i.ToString("d2"), list, 0, -60 * i).Add<RankData>();
            r.name = Label("Name", r.gameObject);
            r.clear_time = Label("Time", r.gameObject);
            r.rank = Label("Rank", r.gameObject);
        }
        var entry = Panel("NameEntry");
        var input = Build.Obj("NameInput", entry);
        input.Add<UIInput>();
        Button("EntryOK", entry);
        // NameShow starts inactive inside the entry panel, separate from the input field.
        s.ranking = new S.Ranking { obj = ranking, ranking_obj = list.transform, entry_obj = entry, entry_input = input, entry_show = Build.Inactive(Build.Obj("NameShow", entry)) };

        var review = Panel("Review");
        // The button array holds ReviewYes first, then ReviewNo.
        s.review = new S.Review { obj = review, button = new[] { Button("ReviewYes", review), Button("ReviewNo", review) } };
    }
}
