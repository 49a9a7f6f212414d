// The enemies of the Game scene: block 51 + EnemyType (51 slime, 52 gold slime ... 70 mimic), each a
// prefab of its class (EnemyBase for the types whose classes are empty) with the parameters of
// src/Settings/EnemySetting.json and its SmoleCoin, a 48-unit body box (the hand's a trigger, the crab's
// with a trigger on top), a rigidbody (kinematic for the flying ones), the animator clips its code plays
// (named after the type, as Params.name), the damage sprite, the slimes' hit clips calling
// AttackEffectCompleted, the skull soldier's bone and the spider's yarn. A slime on layer 21 (fleeing)
// passes through the player.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using E = EnemyBase.EnemyType;

public static partial class Scenes
{
    /// <summary>Class, speed, interval and clips (@: the type's name; Once clips end in "!", an event frame after ":").</summary>
    static readonly Dictionary<E, (Type type, object speed, float interval, string clips)> EnemyKinds =
        new Dictionary<E, (Type, object, float, string)>
    {
        [E.スライム] = (typeof(Slime), new[] { 40, 120 }, 0f, "スライム移動 ゴールドスライム移動"),
        [E.ゴールドスライム] = (typeof(Slime), new[] { 40, 120 }, 0f, "ゴールドスライム移動 スライム移動"),
        [E.ゴブリン] = (typeof(Goblin), 60, 0f, "@移動"),
        [E.ゾンビ] = (typeof(Zombie), 30, 0f, "@移動"),
        [E.スカルソルジャー] = (typeof(SkullSoldier), 40, 0f, "@移動 @攻撃! @骨"),
        [E.カーバンクル] = (typeof(Carbuncle), 0, 0f, "@移動"),
        [E.ボム] = (typeof(Bomb), 50, 0f, "@移動 @点滅! @爆発!"),
        [E.イビルアイ] = (typeof(EvilEye), 60, 0f, "@移動 @停止"),
        [E.イビルハンド] = (typeof(EvilHand), 0, 2f, "@攻撃!:攻撃 @準備"),
        [E.毒グモ] = (typeof(PoisonSpider), 100, 2f, "@移動"),
        [E.ゴースト] = (typeof(Ghost), 80, 0f, "@移動"),
        [E.兜ガニ] = (typeof(HelmetCrab), 0, 0f, "@移動"),
        [E.ミミック] = (typeof(Mimic), 60, 60f, "@移動 @着地"),
    };

    static readonly E[] Flying = { E.イビルアイ, E.イビルハンド, E.毒グモ, E.ゴースト };

    static EnemySetting enemySetting;

    /// <summary>The block table with the enemies' ids added.</summary>
    static Dictionary<int, Action<GameObject>> WithEnemies(Dictionary<int, Action<GameObject>> blocks)
    {
        foreach (E t in Enum.GetValues(typeof(E))) blocks[51 + (int)t] = g => Enemy(g, t);
        return blocks;
    }

    static void Enemy(GameObject g, E t)
    {
        if (enemySetting == null || enemySetting.Coin == null)
            enemySetting = Build.Settings<EnemySetting>("EnemySetting.json").Set("コイン", EnemyCoin());
        Physics.IgnoreLayerCollision(LayerName.GoldSlime, LayerName.Player);
        var kind = EnemyKinds.TryGetValue(t, out var k) ? k : (type: typeof(EnemyBase), speed: (object)0, interval: 0f, clips: "@移動");
        var clips = kind.clips.Split(' ').Select(c =>
        {
            var p = c.Split(':');
            var clip = Frames(p[0].Replace("@", t.ToString()).TrimEnd('!'), 4, p[0].EndsWith("!"));
            if (p.Length > 1) clip.frames[0].eventInfo = p[1];
            return clip;
        }).ToArray();
        g.tag = TagName.Enemy;
        g.layer = t == E.カーバンクル ? LayerName.Carbuncle : LayerName.Enemy;
        Sprite(g, Sprites(clips.Select(c => c.name).ToArray()), clips[0].name);
        var anima = g.Add<tk2dSpriteAnimator>();
        anima.Library = new tk2dSpriteAnimation { clips = clips };
        Box(g, 48f, 48f, t == E.イビルハンド);
        if (t == E.兜ガニ)
            g.AddComponent<BoxCollider>().Set("size", new Vector3(48f, 16f, 64f)).Set("center", new Vector3(0f, 24f, 0f)).isTrigger = true;
        var body = g.Add<Rigidbody>();
        body.isKinematic = Flying.Contains(t);
        body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

        var enemy = (EnemyBase)g.AddComponent(kind.type);
        enemy.パラメータ種類 = t;
        enemy.設定ファイル = enemySetting;
        enemy.anima = anima;
        enemy.damage_effect = Sprite(Build.Obj("DamageEffect", g), Sprites("ダメージ"), "ダメージ");
        enemy.damage_effect.color = new Color(1f, 0f, 0f, 0f);
        var fields = new (string, object)[] { ("speed", kind.speed), ("interval", kind.interval), ("reflect", LayerName.GroundMask | LayerName.WallMask) };
        foreach (var (name, value) in fields)
            if (kind.type.GetField(name) != null) enemy.Set(name, value);
        if (enemy is Slime slime)
        {
            slime.種類 = t == E.スライム ? Slime.Type.スライム : Slime.Type.ゴールドスライム;
            g.Anim(false, new[] { "敵攻撃_剣", "敵攻撃_踏み" }.Select(n => Build.Clip(n, 0.3f, (0.3f, "AttackEffectCompleted"))).ToArray());
        }
        if (enemy is SkullSoldier skull)
        {
            g.Anim(false);
            var bone = Build.Obj("Bone", Build.Prefabs());
            Sprite(bone, Sprites("骨"), "骨");
            Box(bone, 24f, 16f, true);
            bone.Add<Rigidbody>().isKinematic = true;
            skull.bone = bone.Add<EnemyAttack>();
            skull.bone.speed = 100;
        }
        if (enemy is PoisonSpider spider)
            spider.yarn = Sprite(Build.Obj("Yarn", g, 0f, 48f), Sprites("糸"), "糸");
    }

    /// <summary>The SmoleCoin prefab the enemies drop (the scene's own when it has one).</summary>
    static GameObject EnemyCoin()
    {
        var found = Build.Prefabs().GetComponentsInChildren<SmoleCoin>(true).FirstOrDefault();
        if (found != null) return found.gameObject;
        var coin = Build.Obj("SmoleCoin", Build.Prefabs());
        coin.layer = LayerName.SmoleCoin;
        coin.Add<SmoleCoin>().coin = Sprite(coin, Sprites("コイン"), "コイン");
        Box(coin, 24f, 24f, false);
        coin.Add<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        return coin;
    }
}
