// The Game scene: the stage StageGenerator builds from StageData.txt with the prefabs of the block
// table, the player (swords, canes, checks, effects, clips), the camera between the walls with the
// backgrounds, the HUD, the Controller, the pause panel, the fade, the object pool and the AdManager.
// Cells are 64 units, the frame (top-left cell) at (32, 800): the 8 rows lie between y 320 and 832,
// above the 300-pixel falling line of the camera at y 0.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The block ids (BlockStorage.ブロックの種類[0].Block[id]; the map editor's sprite ブロックNN is the
    /// same id) and how each prefab is made; the enemies add theirs here. Gimmick ids are listed in
    /// src/Settings/StageSetting.json.</summary>
    static readonly Dictionary<int, Action<GameObject>> Blocks = WithEnemies(new Dictionary<int, Action<GameObject>>
    {
        [0] = g => Empty(g, BlockEmpty.Type.空),
        [80] = g => Empty(g, BlockEmpty.Type.空),
        [20] = g => Empty(g, BlockEmpty.Type.氷),
        [1] = g => Solid<GroundBlock>(g, LayerName.Ground, TagName.Ground),
        [2] = g => Solid<GroundBlock>(g, LayerName.Ground, TagName.Soil),
        [3] = g => Solid<GroundBlock>(g, LayerName.Wall, TagName.Wall),
        [29] = g => Solid<DirMovingFloor>(g, LayerName.Ground, TagName.Ground),
        [15] = g => Pickup(g, ItemType.HP回復),
        [16] = g => Pickup(g, ItemType.MP回復),
        [17] = g => Pickup(g, ItemType.HP_MP全回復),
        [18] = g => Pickup(g, ItemType.魔法陣),
        [21] = g => Pickup(g, ItemType.コイン大),
        [22] = g => Pickup(g, ItemType.コイン小),
        [23] = g => Chest(g, ItemType.HP回復),
        [27] = g => Chest(g, ItemType.MP回復),
        [28] = g => Chest(g, ItemType.HP_MP全回復),
        [19] = GoalCell,
        [24] = GoalCell,
        [25] = g => Floor(g, MovingFloor.MoveDir.上下),
        [26] = g => Floor(g, MovingFloor.MoveDir.左右),
    });

    /// <summary>
    /// Game assigns this before any Blocks builder runs; Look, Empty and Chest read it, so it must
    /// be set before the prefabs are made.
    /// </summary>
    static tk2dSpriteCollectionData blockSprites;

    static void Game()
    {
        var prefabs = Build.Prefabs();
        // Each id contributes two sprite names, padded to two digits: id 1 gives "ブロック01" and
        // "ブロック01_0".
        blockSprites = Sprites(Blocks.Keys.SelectMany(k => new[] { "ブロック" + k.ToString("d2"), "ブロック" + k.ToString("d2") + "_0" }).ToArray());
        // The array is indexed by block id, sized to the largest id plus one (81 entries for id
        // 80). Ids missing from Blocks stay null.
        var block = new GameObject[Blocks.Keys.Max() + 1];
        // Each prefab is named BlockNN under the inactive holder, which is where Look reads NN
        // from. The builder then runs on the new object.
        foreach (var kv in Blocks) kv.Value(block[kv.Key] = Build.Obj("Block" + kv.Key.ToString("d2"), prefabs));
        var storage = ScriptableObject.CreateInstance<BlockStorage>();
        // The array goes into the first block type's "block" field through Set, which also reaches
        // non-public fields.
        storage.ブロックの種類 = new[] { new BlockStorage.BlockType().Set("block", block) };

        var stage = Build.Obj("StageManager");
        var generator = stage.Add<StageGenerator>().Set("setting", Build.Settings<StageSetting>("StageSetting.json")).Set("blocks", storage);
        stage.Add<StageManager>();
        generator.frame = Build.Obj("Frame", null, 32f, 800f).transform;
        generator.leftwall = Wall("LeftWall", -32f);
        // Wall places its object at the origin and offsets only the collider: each wall is 64
        // wide, 1200 tall and centred at y 600, so it spans y 0 to 1200.
        generator.rightwall = Wall("RightWall", 32f);

        var hud = Build.Obj("HUD");
        hud.Add<NGUIManager>().game_ui = new NGUIManager.GameUI
        {
            hp = Label("HP", hud), mp = Label("MP", hud), coin = Label("Coin", hud), clear_time = Label("Time", hud),
            magick = Build.Obj("Magic", hud).Add<UISprite>(),
        };

        var player = GamePlayer(prefabs);
        var bg = Build.Obj("BackGroundCamera").Add<BackGroundCamera>();
        bg.gameObject.Add<Camera>();
        // The backgrounds sit at z 10 under the background camera, one child per name.
        bg.backgrounds = new[] { "平野", "森", "谷", "ダンジョン" }
            .Select(n => Sprite(Build.Obj(n, bg.gameObject, 320f, 480f, 10f), Sprites(n), n).gameObject).ToArray();
        var camera = MainCamera().gameObject.Add<MainCamera>();
        camera.bg_camera = bg;
        camera.player = player.transform;
        camera.leftwall = generator.leftwall;
        camera.rightwall = generator.rightwall;
        // The camera's and player's positions appear in every dump.
        Build.Tracked.Add(camera.gameObject);
        Build.Tracked.Add(player.gameObject);

        var manager = Build.Obj("GameManager");
        // The pause panel starts inactive; PauseManager holds it in its "pause" field.
        var panel = Build.Inactive(Build.Obj("PausePanel"));
        manager.Add<PauseManager>().Set("pause", panel);
        Button("Resume", panel);
        Button("StageSelect", panel);
        OptionWindow(panel);
        var game = manager.Add<GameManager>();
        game.アプリ種類 = Host.App;
        game.fade = Fade();
        game.player = player;
        Pad();
        Build.Obj("ObjectPool").Add<ObjectPool>();
        // Ads must run before Layout, which looks up IconBase; Ads(icon: true) creates IconBase.
        // No BigBannerBase is made here, so Layout's bigbannerpos stays null.
        Ads(banner: true, icon: true);
        Layout();
    }

    /// <summary>The player: body box, foot, checks, view camera, effects, ten swords and two canes, clips.</summary>
    static Player GamePlayer(GameObject prefabs)
    {
        // The two fixed clips are followed by six per form, 14 clips in all. Names are form + "魔王"
        // + n, so the sixth entry, with an empty n, gives "魔王" and "変身魔王" of 5 frames. Only the
        // untransformed "魔王アクション" clip gets the "終了" event.
        var clips = new List<tk2dSpriteAnimationClip> { Frames("魔王ダメージ", 4, true), Frames("魔王ゲームオーバー", 4, true) };
        foreach (var form in new[] { "", "変身" })
            foreach (var (n, count, once) in new[] { ("待機", 2, false), ("歩き", 4, false), ("ジャンプ", 4, true), ("落下", 2, false), ("アクション", 3, true), ("", 5, true) })
                clips.Add(Frames(form + "魔王" + n, count, once, form == "" && n == "アクション" ? "終了" : null));
        var go = Build.Obj("Player", null, 32f, 900f);
        go.tag = TagName.Player;
        go.layer = LayerName.Player;
        // The collection has one sprite per clip name, and the player starts on "魔王待機".
        Sprite(go, Sprites(clips.Select(c => c.name).ToArray()), "魔王待機");
        go.Add<tk2dSpriteAnimator>().Library = new tk2dSpriteAnimation { clips = clips.ToArray() };
        go.Add<Rigidbody>();
        var p = go.Add<Player>();
        p.body = Box(go, 40f, 60f, true);
        // The foot sphere sits 20 units below the body's centre with radius 12, reaching 32 below
        // it; the body box is 60 tall and reaches 30 below.
        var foot = Build.Obj("Foot", go, 0f, -20f);
        foot.tag = TagName.PlayerFoot;
        foot.layer = LayerName.Player;
        p.foot = foot.Add<SphereCollider>();
        p.foot.radius = 12f;
        p.front = Build.Obj("Front", go).transform;
        p.ground_check = Build.Obj("GroundCheck", go, 0f, -40f).transform;
        p.wall_check = Build.Obj("WallCheck", go, 40f, 0f).transform;
        p.view_camera = Build.Obj("ViewCamera", go).Add<Camera>();
        var effect = Build.Inactive(Build.Obj("ChangeEffect", go));
        Sprite(effect, Sprites("魔王変身"), "魔王変身");
        p.change_effect = effect.Add<tk2dSpriteAnimator>();
        p.change_effect.Library = new tk2dSpriteAnimation { clips = new[] { Frames("魔王変身", 6, true, "魔王変身") } };
        p.damage_effect = Sprite(Build.Obj("DamageEffect", go), Sprites("ダメージ"), "ダメージ");
        // The damage effect is red but fully transparent at start.
        p.damage_effect.color = new Color(1f, 0f, 0f, 0f);
        p.layer = LayerName.GroundMask | LayerName.WallMask | LayerName.MovingFloorMask;
        p.gravity_rate = p.changed_gravity_rate = 70f;   // a 65-unit jump starts at ~300/s, a stomp's bounce
        p.hp = p.mp = 5;
        p.change_time = 3f;
        p.gameovertag = TagMask.GameOver;

        var attack = Build.Obj("Attack", p.front.gameObject);
        p.attack = attack.Add<PlayerAttack>();
        var swords = Sprites(Enumerable.Range(0, 10).SelectMany(i => new[] { "剣" + i, "剣" + i + "(白)" }).ToArray());
        for (int i = 0; i < 10; i++)
        {
            // Each sword gets a fresh clip, since Weapon writes curves into it. The events fire at
            // 0.1 and 0.2 (SetTexture) and 0.3 (OffEnable).
            var sword = Weapon("Sword" + i, attack, swords, "剣" + i, Build.Clip("攻撃", 0.3f, (0.1f, "SetTexture"), (0.2f, "SetTexture"), (0.3f, "OffEnable")));
            sword.tag = TagName.剣;
            // The hit box starts disabled; the clip's collider curve enables it while the swing
            // plays.
            Box(sword, 48f, 48f, true).enabled = false;
            // Swords 0 to 9 get power 1 to 10.
            sword.Add<Sword1>().Set("power", i + 1);
        }
        var magic = Build.Obj("Magic", go);
        p.magic = magic.Add<PlayerMagic>();
        var canes = Sprites("火杖", "火杖(白)", "氷杖", "氷杖(白)");
        var magicClip = new[] { (0.1f, "Set"), (0.2f, "OnMagic"), (0.3f, "Set"), (0.4f, "OffEnable") };
        // The fireball lives under the inactive Prefabs holder with a kinematic body, power 2 and
        // speed 320, and CaneFire references it.
        var fire = Build.Obj("Fire", prefabs);
        fire.tag = TagName.火;
        fire.layer = LayerName.MagickFire;
        Sprite(fire, Sprites("火球"), "火球");
        Box(fire, 64f, 32f, true);
        fire.Add<Rigidbody>().isKinematic = true;
        fire.Add<MagicFire>().Set("power", 2).speed = 320f;
        var caneFire = Weapon("Cane0", magic, canes, "火杖", Build.Clip("魔法", 0.4f, magicClip)).Add<CaneFire>();
        caneFire.fire = fire;
        var caneIce = Weapon("Cane1", magic, canes, "氷杖", Build.Clip("魔法", 0.4f, magicClip)).Add<CaneIce>();
        caneIce.player = go;
        caneIce.point = p.front;
        // The array order matches the object names: Cane0 is fire and Cane1 is ice.
        p.magic.cane = new Cane[] { caneFire, caneIce };
        return p;
    }

    /// <summary>A sword or cane: its sprite, and its clip, which shows it (and its hit box) while it plays.</summary>
    static GameObject Weapon(string name, GameObject parent, tk2dSpriteCollectionData sprites, string sprite, AnimationClip clip)
    {
        var go = Build.Obj(name, parent);
        go.layer = LayerName.Player;
        Sprite(go, sprites, sprite);
        go.renderer.enabled = false;
        // The curve holds 1 until 0.01 before the end, then drops to 0. For a 0.3 s sword clip,
        // the sprite and box are on from 0 to 0.29 and off at 0.3.
        var shown = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(clip.length - 0.01f, 1f), new Keyframe(clip.length, 0f));
        clip.SetCurve(string.Empty, typeof(Renderer), "m_Enabled", shown);
        clip.SetCurve(string.Empty, typeof(Collider), "m_Enabled", shown);
        // playAutomatically is false, so a weapon shows only while its clip is played.
        go.Anim(false, clip);
        return go;
    }

    static tk2dSpriteAnimationClip Frames(string name, int count, bool once, string eventInfo = null)
    {
        // Every frame repeats the clip's own sprite, so count only sets the duration: at 10 fps, 4
        // frames last 0.4 s.
        var frames = Enumerable.Range(0, count).Select(i => new tk2dSpriteAnimationFrame { spriteName = name }).ToArray();
        // The event sits on the last frame, so it fires as the clip ends.
        if (eventInfo != null) frames[count - 1].eventInfo = eventInfo;
        return new tk2dSpriteAnimationClip
        {
            name = name, frames = frames, fps = 10f,
            wrapMode = once ? tk2dSpriteAnimationClipWrapMode.Once : tk2dSpriteAnimationClipWrapMode.Loop,
        };
    }

    static BoxCollider Box(GameObject go, float width, float height, bool trigger, float y = 0f)
    {
        var box = go.Add<BoxCollider>();
        // The depth is always 64, and y shifts the box's centre vertically.
        box.size = new Vector3(width, height, 64f);
        box.center = new Vector3(0f, y, 0f);
        box.isTrigger = trigger;
        return box;
    }

    static Transform Wall(string name, float x)
    {
        var wall = Build.Obj(name);
        wall.tag = TagName.Wall;
        wall.layer = LayerName.Wall;
        wall.Add<BoxCollider>().Set("center", new Vector3(x, 600f, 0f)).size = new Vector3(64f, 1200f, 64f);
        return wall.transform;
    }

    /// <summary>The block's sprite ブロックNN (NN from the prefab's name BlockNN).</summary>
    static GameObject Look(GameObject g)
    {
        // Substring(5) drops "Block", so the prefab "Block07" shows "ブロック07".
        Sprite(g, blockSprites, "ブロック" + g.name.Substring(5));
        return g;
    }

    static void Empty(GameObject g, BlockEmpty.Type type)
    {
        Box(g, 64f, 64f, true);
        var cell = g.Add<BlockEmpty>();
        cell.type = type;
        cell.emptyblock = Build.Obj("Empty", g);
        cell.iceblock = Build.Obj("Ice", g);
        Sprite(cell.iceblock, blockSprites, "ブロック20");
        // The ice child uses the id-20 sprite but stays hidden; its animator holds the two ice
        // clips, each ending in an event of its own name.
        cell.iceblock.renderer.enabled = false;
        cell.iceblock.Add<tk2dSpriteAnimator>().Library = new tk2dSpriteAnimation { clips = new[] { Frames("氷生成", 3, true, "氷生成"), Frames("氷溶ける", 3, true, "氷溶ける") } };
    }

    static void Solid<T>(GameObject g, int layer, string tag) where T : BaseCell
    {
        // Solid blocks get a non-trigger 64x64 box, then the given cell component, layer and tag.
        Box(Look(g), 64f, 64f, false).gameObject.Add<T>();
        g.layer = layer;
        g.tag = tag;
    }

    static void GoalCell(GameObject g)
    {
        Box(Look(g), 64f, 64f, true).gameObject.Add<Goal>();
        g.tag = TagName.Goal;
    }

    static void Pickup(GameObject g, ItemType type)
    {
        Box(Look(g), 48f, 48f, true).gameObject.Add<Item>().アイテム = type;
    }

    static void Chest(GameObject g, ItemType type)
    {
        Box(Look(g), 64f, 64f, true);
        g.Add<TreasureChest>().sprite = g.GetComponent<tk2dSprite>();
        var item = Build.Inactive(Build.Obj("Item", g));
        // The item's sprite id is 15 plus the item type's numeric value.
        Sprite(item, blockSprites, "ブロック" + (15 + (int)type));
        Box(item, 32f, 32f, false);
        item.Add<Rigidbody>();
        item.Add<ItemBox>().アイテム = type;
    }

    /// <summary>A moving floor: a plate at the top of its cell, a body that only the floor's code moves.</summary>
    static void Floor(GameObject g, MovingFloor.MoveDir dir)
    {
        // The plate is 64x16 with its centre 24 up, so it spans y 16 to 32, and its top edge meets
        // the top of the 64-unit cell.
        Box(Look(g), 64f, 16f, false, 24f);
        g.layer = LayerName.MovingFloor;
        g.Add<MovingFloor>().移動方向 = dir;
        var body = g.Add<Rigidbody>();
        body.useGravity = false;
        // With gravity off and every axis frozen, physics never moves the body.
        body.constraints = RigidbodyConstraints.FreezeAll;
    }
}
