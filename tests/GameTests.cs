/*
 * Plays hand-built stages in the Game scene and checks movement, the camera, the sword and magic,
 * items and transformation, pausing, and how a stage ends. Stage builds the static Stages string
 * once from the Ids table, and NewRun writes it as StageData.txt into each run's data folder. Play
 * prepends the session values a stage needs, loads Game, waits one second and appends the test's
 * actions. Dumps then cuts the returned log into dump bodies for the assertions.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
    // Stages of 8 rows by 30 columns (rows given from the bottom, each padded with its last cell).
    const string Ids = ".0 #1 W3 S80 G19 h15 p16 M18 O21 o22 T23 I20 F25 H26 >29";
    /// <summary>
    /// Twelve stages joined by '&amp;'. Stage reads only the const table, so building this field at
    /// class load does not depend on field order.
    /// </summary>
    static readonly string Stages = string.Join("&",
        Stage("Stage01-1", "..S..hpoO.", "#"),
        Stage("Stage01-2", "........S.", "#"),
        Stage("Stage01-3", "..S.", "##>>>#"),
        Stage("Stage01-4", "..S.", "..F.", "#"),
        Stage("Stage02-1", "..S...I.", "#"),
        Stage("Stage02-2", "..SThpoOM......M.", "#"),
        Stage("Stage03-1", "..S.oG.", "#.#"),
        Stage("Stage03-4", "..S.oG.", "#.#"),
        Stage("Stage04-1", "..Sh.", "#"),
        Stage("Stage04-2", "..SM.p.", "#"),
        Stage("Stage04-3", ".......S.", ".......#", "..H.....", "#"),
        Stage("Stage04-4", ".......S.", ".......#", "..H..W..", "#"));

    static string Stage(string name, params string[] rows)
    {
        var id = Ids.Split(' ').ToDictionary(s => s[0], s => s.Substring(1));
        // Missing rows become all-'.' rows placed ahead of the given ones; for example,
        // Stage01-4's three rows follow five empty rows. Each row is padded to 30 with its own
        // last character, so "#" becomes thirty floor cells and "..S." becomes '.' to the end.
        // Each cell is written as its id plus "-0,0,0". A character missing from Ids makes the
        // dictionary lookup throw.
        var cells = Enumerable.Repeat(".", 8 - rows.Length).Concat(rows).SelectMany(r => r.PadRight(30, r[r.Length - 1]).Select(c => id[c] + "-0,0,0"));
        // The 8 × 30 = 240 cells are joined with '$' after "NAME=".
        return name + "=" + string.Join("$", cells);
    }

    static Run NewRun()
    {
        var run = new Run();
        // The file has to be in place before the first Host call; the caller owns the run and
        // disposes of it.
        File.WriteAllText(Path.Combine(run.Data, "StageData.txt"), Stages);
        return run;
    }

    // One run as StageSelect leaves the session: "STAGE [SET...]", then Game, a second, and the actions.
    static string Play(Run run, string stage, params string[] actions)
    {
        // The first token names the stage. The rest, such as "session:ステージLv=1", "str:..." or
        // "--app editor", are passed through unchanged.
        var set = stage.Split(' ');
        // The extra tokens come after the three defaults, so a STAGE string can set ステージLv or
        // マップ移動 again after them. The actions start after the added one-second wait.
        return run.Host(new[] { "session:プレイステージ=" + set[0], "session:ステージLv=0", "session:マップ移動=false" }
            .Concat(set.Skip(1)).Concat(new[] { "Game", "wait:1" }).Concat(actions).ToArray());
    }

    /// <summary>
    /// Drops the text before the first dump and cuts each section at the first "\n[", leaving only
    /// the dump body without the timestamped log lines that follow it.
    /// </summary>
    static string[] Dumps(string output) { return output.Split("--- dump").Skip(1).Select(d => d.Split("\n[")[0]).ToArray(); }

    [Fact]
    public void BuildsTheGridFromStageDataAndStartsWithHudAndMusic()
    {
        using (var run = NewRun())
        {
            var d = Play(run, "Stage01-1 session:ステージLv=1", "wait:1.5");
            Assert.Contains("music: 森", d);
            Assert.Contains("sprite BackGroundCamera/森 = 森", d);
            Assert.DoesNotContain("平野 = ", d);
            // The numbers fit 64-wide cells centred in their column: the S in column 2 gives 2 ×
            // 64 + 32 = 160, and Stage01-2's S in column 8 gives 544.
            Assert.Contains("position Player = (160, 416, 0)", d);
            Assert.Contains("sprite Frame/Block15_185 = ブロック15", d);
            Assert.Contains("sprite Frame/Block21_188 = ブロック21", d);
            // The time reads 00:02 because the one-second wait in Play and the 1.5 s here add up
            // to 2.5 s.
            Assert.Contains("label HUD/HP = \"5\"\nlabel HUD/MP = \"5\"\nlabel HUD/Coin = \"0\"\nlabel HUD/Time = \"00:02\"", d);
            Assert.Contains("uisprite HUD/Magic =  (hidden)", d);
            Assert.Contains("button Anchor/Controller/Magic off", d);
            Assert.Contains("button Anchor/Controller/Jump on", d);
            Assert.Contains("music: 谷", Play(run, "Stage01-2 session:ステージLv=2"));
        }
    }

    [Fact]
    public void WalksWithTheCameraUntilTheWallJumpsLandsAndRidesTheDirectionalFloor()
    {
        using (var run = NewRun())
        {
            var d = Dumps(Play(run, "Stage01-2", "dump", "send:Player/OnMove/Left", "wait:1", "dump", "wait:2.5", "dump",
                "send:Player/OffMove", "send:Player/Jump", "wait:0.43", "dump", "wait:1"));
            // Walking left covers 160 per second, 544 to 384 in the first second. The camera stays
            // 320 behind, at 224 and then 64, until it stops at 0 while the player halts at 37.3.
            Assert.Contains("position Player = (544, 416, 0)\n", d[0]);
            Assert.Contains("position Main Camera = (224, 0, 0)", d[0]);
            Assert.Contains("sprite Player = 魔王歩き\nposition Player = (384, 416, 0)\n", d[1]);
            Assert.Contains("position Main Camera = (64, 0, 0)", d[1]);
            Assert.Contains("position Player = (37.3, 416, 0)\n", d[2]);
            Assert.Contains("position Main Camera = (0, 0, 0)", d[2]);
            Assert.Contains("sprite Player = 魔王ジャンプ\nposition Player = (40, 478.5, 0)\n", d[3]);
            Assert.Contains("sprite Player = 魔王待機\nposition Player = (40, 416, 0)\n", d[4]);
            // Left pressed while Right is still held turns the player left
            Assert.Contains("position Player = (544, 416, 0)\n", Dumps(Play(run, "Stage01-2", "send:Player/OnMove/Right", "wait:0.5", "send:Player/OnMove/Left", "wait:0.5", "dump"))[0]);

            var floor = Dumps(Play(run, "Stage01-3", "dump", "wait:3"));
            // The directional floor has already carried the player from the spawn at 160 to 220
            // during Play's first second.
            Assert.Contains("position Player = (220, 416, 0)\n", floor[0]);
            Assert.Contains("position Player = (332.5, 416, 0)\n", floor[1]);
            // after a spell the foot is tagged again, so the floor still carries the player
            Assert.Contains("position Player = (286.7, 416, 0)\n", Dumps(Play(run, "Stage01-3 str:クリアステージ=01-4", "send:Player/OnMagic", "wait:1.5", "dump"))[0]);
            // the floor that moves sideways turns back after four cells
            Assert.Contains("position Player = (432, 480, 0)\n", Dumps(Play(run, "Stage04-3", "wait:3.5", "send:Player/OnMove/Left", "wait:0.3",
                "send:Player/OffMove", "wait:1", "dump"))[0]);
            // it turns back once at a wall and leaves it, so a player dropping there falls to the ground
            Assert.Contains("position Player = (304, 416, 0)\n", Dumps(Play(run, "Stage04-4", "wait:3", "send:Player/OnMove/Left", "wait:1.1",
                "send:Player/OffMove", "wait:1", "dump"))[0]);

            var lift = Dumps(Play(run, "Stage01-4", "dump", "wait:4.5", "dump", "wait:1"));
            Assert.Contains("position Player = (160, 502.5, 0)\n", lift[0]);
            Assert.Contains("position Player = (160, 727.5, 0)\n", lift[1]);
            Assert.Contains("position Player = (160, 696.5, 0)\n", lift[2]);
        }
    }

    [Fact]
    public void SwordOfTheBoughtLevelAndMagicWithItsSelectionAndMp()
    {
        using (var run = NewRun())
        {
            var o = Play(run, "Stage02-1 str:武器Lv2=解放 str:武器Lv3=解放 str:クリアステージ=01-4,03-4",
                "send:Player/OnAttack", "send:Player/OnMove/Right", "wait:0.15", "dump", "wait:0.3", "dump", "send:Player/OffMove",
                "send:Player/OnMagic", "wait:0.3", "dump", "wait:0.7",
                "send:Player/RightMagickSelect", "send:Player/OnMagic", "wait:0.5", "dump",
                "send:Player/LeftMagickSelect", "send:Player/OnMagic", "wait:0.5",
                "send:Player/OnMove/Left", "send:Player/OffMove", "send:Player/OnMagic", "wait:1.5",
                "send:Player/OnMagic", "wait:0.5", "send:Player/OnMagic");
            var d = Dumps(o);
            // The sword sprite shows while the player still stands at 160 and the Right button is
            // off. Once the swing ends, d[1] has the button back on and the player moved on to
            // 184.
            Assert.Contains("position Player = (160, 416, 0)\nsprite Player/Front/Attack/Sword2 = 剣2(白)", d[0]);
            Assert.Contains("button Anchor/Controller/Right off", d[0]);
            Assert.DoesNotContain("Sword", d[1]);
            Assert.Contains("position Player = (184, 416, 0)", d[1]);
            Assert.Contains("button Anchor/Controller/Right on", d[1]);
            // MP trace: each spell takes one of the 5 MP. Fire leaves 4, ice leaves 3, and the
            // next three spells leave 0, so the sixth OnMagic logs the cancel sound checked below.
            Assert.Contains("label HUD/MP = \"4\"", d[2]);
            Assert.Contains("sprite Fire(Clone) = 火球", d[2]);
            Assert.Equal(2, Regex.Matches(o, "sound stop: 火球消滅\n.*sound: 蒸発").Count);
            Assert.Contains("label HUD/MP = \"3\"\nlabel HUD/Coin = \"0\"\nlabel HUD/Time = \"00:02\"\nuisprite HUD/Magic = 魔法枠1", d[3]);
            Assert.Contains("sound: 氷の魔法", o);
            Assert.Contains("position Player = (152, 416, 0)", d[3]);
            Assert.Single(Regex.Matches(o, "\\] sound: 火球消滅"));
            Assert.Contains("label HUD/MP = \"0\"", d[4]);
            Assert.Contains("uisprite HUD/Magic = 魔法枠0", d[4]);
            // The log after the fourth requested dump must end on that cancel sound.
            Assert.EndsWith("sound: キャンセル", o.Split("\n--- dump")[4].Trim());

            Assert.Contains("sprite Player/Front/Attack/Sword4 = ", Play(run, "Stage02-1 str:武器Lv5=解放", "send:Player/OnAttack", "wait:0.1", "dump"));
            // Two spells are unlocked here, so selecting left from frame 0 shows frame 1.
            Assert.Contains("uisprite HUD/Magic = 魔法枠1", Play(run, "Stage04-1 str:クリアステージ=01-4,03-4", "send:Player/LeftMagickSelect"));

            // no ice on the cell an item still holds (its collider is off)
            Assert.DoesNotContain("氷の魔法", Play(run, "Stage04-1 str:クリアステージ=01-4,03-4", "send:Player/RightMagickSelect", "send:Player/OnMagic", "wait:0.5"));
        }
    }

    [Fact]
    public void ItemsHealToTheMaximaAddCoinsAndTheMagicCircleTransformsUntilTheTimerEnds()
    {
        using (var run = NewRun())
        {
            var o = Play(run, "Stage02-2 str:クリアステージ=01-4", "send:Player/EnemyDamage/4", "send:Player/OnMagic", "wait:0.5",
                "send:Player/OnAttack", "wait:1.2", "send:Player/OnMove/Right", "wait:2", "dump", "wait:2", "dump", "wait:0.5", "dump",
                "send:Player/OffMove", "send:Player/Jump", "wait:0.6", "dump", "wait:4", "send:Player/OnMove/Right", "wait:8");
            var d = Dumps(o);
            Assert.Single(Regex.Matches(o, "sound: 宝箱"));
            Assert.Equal(3, Regex.Matches(o, "sound: 回復").Count);
            // HP 1 after the damage of 4 and MP 4 after the spell both return to 5, and the coins
            // reach 60.
            Assert.Contains("label HUD/HP = \"5\"\nlabel HUD/MP = \"5\"\nlabel HUD/Coin = \"60\"", d[0]);
            Assert.Matches("sound: 変身\n.*music: 変身中", o);
            Assert.Contains("label HUD/HP = \"∞\"\nlabel HUD/MP = \"∞\"", d[1]);
            Assert.Contains("sprite Player = 変身魔王歩き\nposition Player = (568, 418.3, 0)", d[1]);
            Assert.Contains("position Player = (668, 416, 0)", d[2]);
            Assert.Contains("sprite Player = 変身魔王ジャンプ\nposition Player = (668, 541.5, 0)", d[3]);
            Assert.Matches("sound: 変身解除\n.*music: 平野", o);
            Assert.Contains("label HUD/HP = \"5\"\nlabel HUD/MP = \"5\"", d[4]);
            // Each of the stage's two M cells transforms the player once, so the revert sound
            // plays twice.
            Assert.Equal(2, Regex.Matches(o, "sound: 変身解除").Count);
            // transformed during the damage flash, the player can be hurt again after reverting
            Assert.Contains("[   7.50] sound: ダメージ", Play(run, "Stage04-2", "send:Player/EnemyDamage/1", "send:Player/OnMove/Right", "wait:0.5",
                "send:Player/OffMove", "wait:6", "send:Player/EnemyDamage/1"));

            Assert.Contains("label HUD/MP = \"5\"", Dumps(Play(run, "Stage01-1 str:クリアステージ=01-4", "send:Player/OnMagic", "wait:0.6",
                "send:Player/OnMagic", "wait:0.6", "send:Player/OnMove/Right", "wait:2", "dump"))[0]);
            // the item jumps out of the opened chest before it is taken
            Assert.Contains("[   1.87] sound: 回復\n[   1.90] sound: 回復", Play(run, "Stage02-2", "send:Player/OnAttack", "wait:0.35", "send:Player/OnMove/Right", "wait:0.6"));

            // an MP orb taken while transformed shows the MP it gives, the HP stays ∞
            Assert.Contains("label HUD/HP = \"∞\"\nlabel HUD/MP = \"5\"", Dumps(Play(run, "Stage04-2", "send:Player/OnMove/Right", "wait:3", "dump"))[0]);
        }
    }

    [Fact]
    public void PauseStopsTimeAndButtonsAndAppPauseNeverUndoesIt()
    {
        using (var run = NewRun())
        {
            var o = Play(run, "Stage01-2", "send:Player/OnMove/Left", "wait:0.5", "send:GameManager/Pause", "wait:1", "dump",
                "app:pause", "app:resume", "wait:1", "dump", "send:GameManager/Pause", "wait:0.5", "dump",
                "app:pause", "wait:0.5", "app:resume", "wait:0.5", "dump",
                "send:Sound/OffActiveSprite", "dump", "send:Sound/OnActiveSprite", "dump", "send:Option/OnButtonEnter/CloseBtn", "dump", "send:GameManager/OnStageSelect", "wait:1");
            var d = Dumps(o);
            // Pause is sent at 1.5 s. The dump header still reads 1.50 after the wait of one more
            // second, and the player has stopped at 544 − 80 = 464.
            Assert.StartsWith(" at 1.50 ", d[0]);
            Assert.Contains("label HUD/Time = \"00:01\"", d[0]);
            Assert.Contains("position Player = (464, 416, 0)", d[0]);
            Assert.Contains("button PausePanel/Resume on", d[0]);
            Assert.Contains("button Anchor/Controller/Left off", d[0]);
            Assert.Contains("button Anchor/Controller/Pause off", d[0]);
            // App pause and resume while already paused leave the dump unchanged.
            Assert.Equal(d[0], d[1]);
            Assert.Contains("position Player = (384, 416, 0)", d[2]);
            Assert.Contains("button Anchor/Controller/Left on", d[2]);
            Assert.DoesNotContain("PausePanel", d[2]);
            // After unpausing, 0.5 s of walking brings the player to 384 at 2.00 s. App pause then
            // opens the pause panel, and app resume leaves it open, so a further second of waiting
            // still reads 2.00.
            Assert.StartsWith(" at 2.00 ", d[3]);
            Assert.Contains("button PausePanel/Resume on", d[3]);
            Assert.Contains("uisprite PausePanel/Option/Window/Sound/Check = チェック alpha 0\n", d[4]);
            Assert.Contains("uisprite PausePanel/Option/Window/Sound/Check = チェック\n", d[5]);
            Assert.DoesNotContain("Option/Window", d[6]);
            // Both the Pause message and the app pause play the pause sound and show the
            // interstitial two lines later.
            Assert.Equal(2, Regex.Matches(o, "sound: ポーズ\n.*\n.*ad shown: ImobileInterstitial").Count);
            Assert.Single(Regex.Matches(o, "sound: 決定"));
            Assert.Contains("scene loaded: StageSelect", o);
            Assert.Contains("audio pause all", o);
            Assert.Contains("audio unpause all", o);
            Assert.Contains("ad hidden: AdNendIcon", Play(run, "Stage01-2 str:adEnable=adon str:IconadMode=nend", "send:GameManager/Pause", "send:GameManager/Pause"));
        }
    }

    [Fact]
    public void GoalClearsWithScoreAndRankAndFallOrHpZeroEndsTheGame()
    {
        using (var run = NewRun())
        {
            var clear = Play(run, "Stage03-1", "send:Player/EnemyDamage/1", "send:Player/OnMove/Right", "wait:3");
            Assert.Matches("sound: ゴール(.|\n)*scene loaded: Result", clear);
            // One damage point and a one-second clear give score 1890 and rank A.
            Assert.Contains("session クリアタイム = 1\nsession スコア = 1890\n", clear);
            Assert.Contains("session ステージクリア = True\nsession ダメージカウント = 1\n", clear);
            Assert.Contains("session ランク = A\n", clear);
            Assert.Contains("session 取得コイン = 10\n", clear);
            Assert.Contains("session ランク = B\n", Play(run, "Stage03-1", "wait:84", "send:Player/OnMove/Right", "wait:3")); // score 1140

            // Stage03-1's floor "#.#" leaves a hole at column 1, left of the spawn, so walking
            // left falls in. The game-over sound plays at 1.87 s, and the preset damage count of 3
            // comes back as 0.
            var fall = Play(run, "Stage03-1 session:ダメージカウント=3", "send:Player/OnMove/Left", "wait:3");
            Assert.Matches("sound: ゲームオーバー(.|\n)*scene loaded: Result", fall);
            Assert.Contains("[   1.87] sound: ゲームオーバー", fall);
            Assert.Contains("session ステージクリア = False\nsession ダメージカウント = 0\n", fall);

            var hp = Play(run, "Stage03-1", "send:Player/EnemyDamage/5", "wait:0.1", "dump", "wait:2");
            Assert.Matches("label HUD/HP = \"0\"(.|\n)*sprite Player = 魔王ゲームオーバー(.|\n)*scene loaded: Result", hp);

            // The goal of Stage03-4 loads MagicOrb only while 03-4 is not among the cleared
            // stages; with the editor app, it loads MapEditor instead.
            Assert.Contains("scene loaded: MagicOrb", Play(run, "Stage03-4", "send:Player/OnMove/Right", "wait:3"));
            Assert.DoesNotContain("MagicOrb", Play(run, "Stage03-4 str:クリアステージ=03-4", "send:Player/OnMove/Right", "wait:3"));
            Assert.Contains("scene loaded: MapEditor", Play(run, "Stage03-4 --app editor", "send:Player/OnMove/Right", "wait:3"));
        }
    }
}
