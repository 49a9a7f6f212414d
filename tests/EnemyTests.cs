using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class EnemyTests
{
    // A stage of 8 rows by 30 columns (top row first, missing top rows empty, each row padded with its
    // last cell); the letters a-t are the enemies' blocks 51-70 in EnemyType's order, "<" turns one left.
    static string Stage(string rows)
    {
        var id = new Dictionary<char, string> { ['.'] = "0", ['#'] = "1", ['W'] = "3", ['S'] = "80", ['G'] = "19", ['M'] = "18" };
        var all = rows.Split('/');
        return "Stage01-1=" + string.Join("$", Enumerable.Repeat(".", 8 - all.Length).Concat(all).SelectMany(r =>
        {
            var cells = Regex.Matches(r, ".<?").Select(m => (id.TryGetValue(m.Value[0], out var v) ? v : (m.Value[0] - 'a' + 51).ToString())
                + (m.Value.Length > 1 ? "-0,180,0" : "-0,0,0")).ToList();
            return cells.Concat(Enumerable.Repeat(cells.Last(), 30 - cells.Count));
        }));
    }

    // One run of the stage: settings (KEY=V actions) before the scene, then Game and the actions.
    static string Play(string rows, params string[] actions)
    {
        using (var run = new Run())
        {
            File.WriteAllText(Path.Combine(run.Data, "StageData.txt"), Stage(rows));
            var set = actions.TakeWhile(a => a.Contains("=")).ToArray();
            return run.Host(new[] { "session:プレイステージ=Stage01-1" }.Concat(set).Append("Game").Concat(actions.Skip(set.Length)).ToArray());
        }
    }

    static string[] Dumps(string output) { return output.Split("--- dump").Skip(1).Select(d => d.Split("\n[")[0]).ToArray(); }

    [Fact]
    public void StompSwordAndFireHitsContactAndDeathWithScoreAndCoins()
    {
        // a mushroom (stomp allowed) stomped: bounce, fade, score at the goal, a coin that lands and is picked up
        var o = Play("S.i....G./#", "wait:1", "send:Player/Jump", "send:Player/OnMove/Right", "wait:0.65", "dump", "wait:0.25",
            "send:Player/OffMove", "send:Player/OnMove/Left", "dump", "wait:0.6", "dump", "send:Player/OffMove", "send:Player/OnMove/Right", "wait:3.5");
        var d = Dumps(o);
        Assert.Contains("[   1.63] sound: 敵ダメージ\n[   1.65] sound: コイン出現", o);
        Assert.Contains("sprite Frame/Block59_182 = 黄キノコ移動 alpha 0.83", d[0]);
        Assert.Contains("position Player = (176, 518.1, 0)", d[1]);
        Assert.DoesNotContain("Block59", d[1]);
        Assert.Matches(@"position SmoleCoin\(Clone\) = \(\d+(\.\d)?, 396, 0\)", d[2]);
        Assert.Single(Regex.Matches(o, "コイン取得"));
        Assert.Contains("session クリアタイム = 4\nsession スコア = 2060\n", o);
        Assert.Contains("session ランク = S\n", o);
        Assert.Contains("session 取得コイン = 10\n", o);

        // walking into a mushroom costs its contact damage; a stomp takes one HP (a fire mage with 2 survives it)
        Assert.Contains("label HUD/HP = \"4\"", Play("S..i......./#", "wait:1", "send:Player/OnMove/Right", "wait:1", "dump"));
        Assert.Contains("sprite Frame/Block56_182 = 火の魔導士移動", Play("S.f......./#", "wait:1", "send:Player/Jump", "send:Player/OnMove/Right",
            "wait:0.65", "send:Player/OffMove", "wait:1.5", "dump"));

        // a coin back in the pool falls free again: the next death throws it sideways too, shown though a pause ended its blink hidden
        o = Play(".i.S.....i/#", "str:クリアステージ=01-4", "wait:0.6", "send:Player/OnMove/Left", "send:Player/OffMove", "send:Player/OnMagic",
            "wait:8.5", "send:GameManager/Pause", "wait:0.02", "send:GameManager/Pause", "wait:3", "send:Player/OnMove/Right", "send:Player/OffMove",
            "send:Player/OnMagic", "wait:1.8");
        Assert.Equal(2, Regex.Matches(o, "sound: コイン出現").Count);
        Assert.DoesNotContain("position SmoleCoin(Clone) = (608, 396, 0)", o);
        Assert.Contains("sprite SmoleCoin(Clone) = コイン\n", o);

        // a dragon (no stomp): 無効 and bounce; its contact (2) with knock-back; the sword's power 1
        o = Play("S.l......./#", "wait:1", "send:Player/Jump", "send:Player/OnMove/Right", "wait:0.9", "send:Player/OffMove", "dump",
            "wait:0.5", "send:Player/OnMove/Right", "wait:0.5", "dump", "send:Player/OffMove", "send:Player/OnAttack", "wait:0.1");
        d = Dumps(o);
        Assert.Contains("[   1.63] sound: 無効", o);
        Assert.Contains("position Player = (176, 518.1, 0)", d[0]);
        Assert.Contains("[   2.55] sound: ダメージ", o);
        Assert.Contains("label HUD/HP = \"3\"", d[1]);
        Assert.Contains("position Player = (206.5, 450.7, 0)", d[1]);
        Assert.Matches("sound: 剣\n.*sound: 敵ダメージ", o);
        Assert.Contains("sprite Frame/Block62_182 = 縦ドラゴン移動", d[2]);

        // fire (power 2): 無効 on a spark ball (the ball vanishes), kills a mushroom whose coin blinks out after 7 s
        o = Play(".i.S..r....../#", "str:クリアステージ=01-4", "wait:0.6", "send:Player/OnMagic", "wait:0.8", "send:Player/OnMove/Left",
            "send:Player/OffMove", "send:Player/OnMagic", "wait:1", "dump", "wait:6.5", "dump", "wait:1", "dump", "wait:0.02", "dump", "wait:3.5");
        d = Dumps(o);
        Assert.Contains("[   1.15] sound: 火球消滅\n[   1.40]", o);
        Assert.Contains("[   1.75] sound: 敵ダメージ\n[   1.77] sound: コイン出現", o);
        Assert.Contains("sprite Frame/Block68_186 = スパークボール移動", d[4]);
        Assert.DoesNotContain("Fire(Clone)", d[0]);
        Assert.Matches(@"sprite SmoleCoin\(Clone\) = コイン\nposition SmoleCoin\(Clone\) = \(\d+(\.\d)?, 396, 0\)", d[1]);
        Assert.Contains("コイン alpha 0", d[2] + d[3]);
        Assert.DoesNotContain("SmoleCoin", d[4]);
        Assert.Contains("label HUD/Coin = \"0\"", d[4]);

        // transformed: no contact damage, the dragon is blown away
        o = Play("SM...l......./#", "wait:1", "send:Player/OnMove/Right", "wait:3");
        Assert.DoesNotContain("sound: ダメージ", o);
        Assert.Contains("label HUD/HP = \"∞\"", o);
        Assert.Contains("position Frame/Block62_185 = (359.1, 414.7, 0)", o);

        // a zombie (HP 3) hit by the level sword (1), then by the transformed one (6), dies
        o = Play("M.S..d<......./#", "wait:4", "send:Player/OnAttack", "wait:0.5", "send:Player/OnMove/Left", "wait:1", "send:Player/OffMove",
            "wait:1.5", "send:Player/OnMove/Right", "wait:0.7", "send:Player/OffMove", "send:Player/OnAttack", "wait:0.1");
        Assert.Contains("[   7.72] sound: 敵ダメージ\n[   7.73] sound: コイン出現", o);
    }

    [Fact]
    public void SlimesWalkAndTurnAtWallsTheGoldOnesAtCliffsAndFleeWhenHit()
    {
        // the second slime lies beyond the screen's width from the player and does not update
        var d = Dumps(Play("S...a..W...a./#", "wait:1", "dump", "wait:3", "dump", "wait:1"));
        Assert.Contains("position Frame/Block51_184 = (306, 408, 0)", d[0]);
        Assert.Contains("position Frame/Block51_184 = (422.7, 408, 0)", d[1]);
        Assert.Contains("position Frame/Block51_184 = (382.7, 408, 0)", d[2]);
        Assert.Contains("position Frame/Block51_191 = (736, 408, 0)", d[2]);

        d = Dumps(Play("S...a<...../#.##########", "str:ゴールドタイム=オン", "wait:3", "dump", "wait:2"));
        Assert.Contains("sprite Frame/Block51_184 = ゴールドスライム移動\nposition Frame/Block51_184 = (190, 408, 0)", d[0]);
        Assert.Contains("position Frame/Block51_184 = (194, 408, 0)", d[1]);

        // hit, it runs at 120 through the player (layer 21) half transparent, opaque again after 2 s
        var o = Play("S.b<......../#", "wait:1", "send:Player/OnAttack", "wait:0.4", "send:Player/OnMove/Right", "wait:0.5", "dump",
            "wait:0.5", "dump", "wait:0.7");
        d = Dumps(o);
        Assert.Contains("[   1.02] sound: 敵ダメージ", o);
        Assert.Contains("sprite Frame/Block52_182 = ゴールドスライム移動 alpha 0.7\nposition Frame/Block52_182 = (145.7, 408, 0)", d[0]);
        Assert.Contains("position Player = (112, 416, 0)", d[0]);
        Assert.Contains("position Frame/Block52_182 = (85.7, 408, 0)", d[1]);
        Assert.Contains("sprite Frame/Block52_182 = ゴールドスライム移動\nposition Frame/Block52_182 = (46, 408, 0)", d[2]);
        Assert.DoesNotContain("sound: ダメージ", o);
    }

    [Fact]
    public void GoblinsTurnAndFollowPastACliffSkullSoldiersThrowBonesAndRiseAgain()
    {
        // turns at the wall, then at the cliff, and stays at it while the player is below beyond it
        var d = Dumps(Play("W.c<....../####.....S./#", "wait:1.7", "dump", "wait:2.5", "dump", "wait:2"));
        Assert.Contains("position Frame/Block53_152 = (91, 472, 0)", d[0]);
        Assert.Contains("position Frame/Block53_152 = (233, 471.9, 0)", d[1]);
        Assert.Contains("position Frame/Block53_152 = (232.3, 471.9, 0)", d[2]);

        // a bone every 5 s: one hits the player, the other flies 7 s
        var o = Play("S....e<e......../#", "wait:6", "dump", "wait:6.4", "dump", "wait:0.2");
        d = Dumps(o);
        Assert.Contains("[   5.55] sound: 骨\n[   5.55] sound: 骨", o);
        Assert.Equal(2, Regex.Matches(d[0], "sprite Bone").Count);
        Assert.Contains("[   6.47] sound: ダメージ", o);
        Assert.Single(Regex.Matches(d[1], "sprite Bone"));
        Assert.DoesNotContain("Bone", d[2]);
        // a bone that flew its 7 s is thrown again from the pool
        Assert.Equal(2, Regex.Matches(Dumps(Play("S....e......./#", "wait:7", "send:Player/OnMove/Right", "wait:3", "send:Player/OffMove", "wait:7.5", "dump"))[0],
            "sprite Bone").Count);

        // at 0 HP it lies as bones 6 s, without score or coins, then walks again
        d = Dumps(o = Play("S.e<......./#", "str:武器Lv2=解放", "wait:1", "send:Player/OnAttack", "wait:0.5", "dump", "wait:5.5", "dump", "wait:0.3"));
        Assert.Contains("sprite Frame/Block55_182 = スカルソルジャー骨\nposition Frame/Block55_182 = (142, 408, 0)", d[0]);
        Assert.Contains("sprite Frame/Block55_182 = スカルソルジャー骨\nposition Frame/Block55_182 = (142, 408, 0)", d[1]);
        Assert.Contains("sprite Frame/Block55_182 = スカルソルジャー移動\nposition Frame/Block55_182 = (131.3, 408, 0)", d[2]);
        Assert.DoesNotContain("コイン出現", o);
    }

    [Fact]
    public void ZombiesWalkOnlyOnGroundMimicsSleepUntilTheSwordThenHop()
    {
        var d = Dumps(Play("...d<..../......./......./......./......./S....../#", "wait:0.9", "dump", "wait:0.5", "dump", "wait:1"));
        Assert.Contains("position Frame/Block54_33 = (224, 463, 0)", d[0]);
        Assert.Contains("position Frame/Block54_33 = (211, 408, 0)", d[1]);
        Assert.Contains("position Frame/Block54_33 = (181, 408, 0)", d[2]);

        var o = Play("St......../#", "wait:1", "dump", "send:Player/OnAttack", "wait:0.5", "dump", "wait:0.6", "dump", "wait:1");
        d = Dumps(o);
        Assert.Contains("sprite Frame/Block70_181 = ミミック移動\nposition Frame/Block70_181 = (96, 408, 0)", d[0]);
        Assert.DoesNotContain("敵ダメージ", o);
        Assert.Contains("sprite Frame/Block70_181 = ミミック着地\nposition Frame/Block70_181 = (126, 408, 0)", d[1]);
        Assert.Contains("position Frame/Block70_181 = (162, 423.2, 0)", d[2]);
        Assert.Contains("position Frame/Block70_181 = (110, 423.2, 0)", d[3]);
    }

    [Fact]
    public void BombsWalkAtThePlayerFlashAndExplodeOnce()
    {
        var o = Play("S.k<......./#", "wait:1", "dump", "send:Player/OnMove/Right", "wait:0.5", "dump", "wait:0.5", "dump", "wait:0.5");
        var d = Dumps(o);
        Assert.Contains("sprite Frame/Block61_182 = ボム移動\nposition Frame/Block61_182 = (137.6, 408.1, 0)", d[0]);
        Assert.Contains("sprite Frame/Block61_182 = ボム点滅", d[1]);
        Assert.Contains("[   1.70] sound: 爆発\n[   1.72] sound: ダメージ", o);
        Assert.Single(Regex.Matches(o, "sound: (爆発|ダメージ)\n").Cast<Match>().Where(m => m.Value.Contains("ダメージ")));
        Assert.Contains("sprite Frame/Block61_182 = ボム爆発", d[2]);
        Assert.Contains("label HUD/HP = \"3\"", d[3]);
        Assert.DoesNotContain("Block61", d[3]);
    }

    [Fact]
    public void CarbunclesTurnFireBackEvilEyesChaseAndAreHurtOnlyWhileStill()
    {
        // the fire ball turned back kills the mushroom behind the player
        var o = Play("i.S...h...../#", "str:クリアステージ=01-4", "wait:0.6", "send:Player/OnMagic", "wait:2");
        Assert.Contains("[   2.22] sound: 敵ダメージ\n[   2.23] sound: コイン出現", o);
        Assert.DoesNotContain("Block59", Dumps(o)[0]);
        Assert.Contains("sprite Frame/Block58_186 = カーバンクル移動", o);

        // within 256 it chases (stopping 0.2 s at each hit), fire and sword do nothing, its contact hurts
        o = Play("S...n......../#", "str:クリアステージ=01-4", "wait:0.6", "send:Player/OnMagic", "wait:0.5", "dump", "wait:1", "dump",
            "wait:1", "send:Player/OnAttack", "wait:1.5");
        var d = Dumps(o);
        Assert.Contains("[   1.23] sound: 火球消滅", o);
        Assert.Contains("sprite Frame/Block64_184 = イビルアイ移動\nposition Frame/Block64_184 = (255, 416, 0)", d[0]);
        Assert.Contains("position Frame/Block64_184 = (206, 416, 0)", d[1]);
        Assert.Contains("[   3.10] sound: 剣\n[   3.15] sound: 無効", o);
        Assert.Contains("label HUD/HP = \"4\"", d[2]);
        Assert.DoesNotContain("敵ダメージ", o);

        // farther it stays still, and fire hurts it
        o = Play("S....n......./#", "str:クリアステージ=01-4", "wait:0.6", "dump", "send:Player/OnMagic", "wait:1.5");
        Assert.Contains("sprite Frame/Block64_185 = イビルアイ停止\nposition Frame/Block64_185 = (352, 416, 0)", Dumps(o)[0]);
        Assert.Contains("[   1.55] sound: 敵ダメージ\n[   1.57] sound: コイン出現", o);
    }

    [Fact]
    public void EvilHandsAttackOnTheirIntervalAndHelmetCrabsHurtTheFootOnThem()
    {
        // the hand's box is up at its first attack (the sword is 無効), down after; it rises again 2 s later
        var o = Play("So......../#", "wait:0.7", "send:Player/OnAttack", "wait:0.5", "send:Player/OnMove/Right", "wait:0.5",
            "send:Player/OffMove", "dump", "wait:2");
        var d = Dumps(o);
        Assert.Contains("[   0.72] sound: 無効", o);
        Assert.Contains("label HUD/HP = \"5\"", d[0]);
        Assert.Contains("position Player = (112, 416, 0)", d[0]);
        Assert.Contains("[   3.02] sound: ダメージ", o);
        Assert.Contains("position Player = (208.6, 421.8, 0)", d[1]);
        Assert.DoesNotContain("敵ダメージ", o);
        Assert.DoesNotContain("has no receiver", o); // the foot's contact hurts the player, not the foot

        o = Play(".S./###s....W/#", "wait:1", "send:Player/OnMove/Right", "wait:1.5", "dump", "wait:1");
        Assert.Contains("[   1.83] sound: ダメージ", o);
        Assert.Contains("label HUD/HP = \"4\"", Dumps(o)[0]);
        Assert.Single(Regex.Matches(o, "sound: ダメージ"));

        // four rows above the hand the player is out of its reach
        Assert.DoesNotContain("sound: ダメージ", Play("S./##./../../o./#", "wait:3"));
    }

    [Fact]
    public void GhostsFlyStraightAndVanishOffScreenSpidersDropWaitAndClimb()
    {
        var o = Play(".....S.q.q<......./#", "wait:3", "dump", "wait:1", "dump", "wait:0.2");
        var d = Dumps(o);
        Assert.Contains("position Frame/Block67_187 = (676, 416, 0)", d[0]);
        Assert.Contains("position Frame/Block67_189 = (412, 416, 0)", d[0]);
        Assert.Contains("[   3.23] sound: ダメージ", o);
        Assert.Contains("position Frame/Block67_187 = (756, 416, 0)", d[1]);
        Assert.DoesNotContain("Block67_187", d[2]);
        Assert.Contains("position Frame/Block67_189 = (316, 416, 0)", d[2]);

        // to the ground (33 above it) or the stage floor, 3 s there, back up; the dead one's thread goes
        o = Play("...p..p./......./......./......./S......./######.#", "str:クリアステージ=01-4", "wait:3.2", "dump", "send:Player/OnMagic",
            "wait:0.8", "dump", "wait:3.5", "dump", "wait:1.5");
        d = Dumps(o);
        Assert.Contains("position Frame/Block66_63 = (224, 417, -0.1)", d[0]);
        Assert.Equal(2, Regex.Matches(d[0], "sprite Frame/Yarn = 糸").Count);
        Assert.Contains("[   3.75] sound: 敵ダメージ", o);
        Assert.DoesNotContain("Block66_63", d[1]);
        Assert.Single(Regex.Matches(d[1], "sprite Frame/Yarn = 糸"));
        Assert.Contains("position Frame/Block66_66 = (416, 352, -0.1)", d[1]);
        Assert.Contains("position Frame/Block66_66 = (416, 538.9, -0.1)", d[2]);
        Assert.Contains("position Frame/Block66_66 = (416, 672.1, -0.1)", d[3]);
    }
}
