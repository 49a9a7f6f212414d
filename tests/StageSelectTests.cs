/*
 * Plays the stage map through host runs: opening stages and levels, starting a level, the review,
 * hint and tutorial panels, the weapon shop, and the ranking with its name entry. Runs in a test
 * share one data folder, so prefs set by one run, such as cleared stages, coins or the player
 * name, shape what later runs show. Reordering runs changes the expected output. The ranking test
 * also posts clears through Result and plays a level to the end so the server has rows to return.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class StageSelectTests
{
    [Fact]
    public void MapOpensStagesAndLevelsPlaysTheChosenLevelAndPanelsWork()
    {
        using (var run = new Run())
        {
            // First visit with no saved progress: the tutorial panel is open and the Tutorial2
            // button on the hint panel is off.
            var first = run.Host("StageSelect", "wait:1", "dump", "send:StageSelect/OnBridgeArrow", "wait:0.2", "dump", "wait:1", "send:StageSelect/OnHint");
            // the sea stops while the map moves and scrolls on after it
            Assert.Equal(2, Regex.Matches(first, "offset Sea1 = 0.05\n").Count);
            Assert.Contains("offset Sea1 = 0.094\n", first);
            Assert.Contains("music: マップ", first);
            Assert.Contains("button TutorialPanel/TutorialClose on", first);
            Assert.Contains("button HintPanel/Tutorial2Button off", first);

            // With 01-4 and 02-1 cleared, entering the map loads Tutorial2 at once.
            var tutorial = run.Host("str:クリアステージ=01-4,02-1", "StageSelect", "wait:0.05");
            Assert.Contains("scene loaded: Tutorial2", tutorial);

            // The clears from the previous run are still saved, so Stage02 has its second level
            // open, and this time Tutorial2 is not loaded. The session stage Stage04-1 puts the
            // player marker on Page2.
            var map = run.Host("session:プレイステージ=Stage04-1", "StageSelect", "wait:1.5", "send:StageSelect/OnStage/Stage02", "dump",
                "send:StageSelect/OnStageLv/1", "wait:0.9", "dump", "wait:0.2");
            var dumps = map.Split("--- dump");
            Assert.DoesNotContain("Tutorial2", map);
            // The unlock sound plays once here; the next run, with nothing new opened, has none.
            Assert.Single(Regex.Matches(map, "sound: 解放"));
            Assert.Contains("ui: centre on Page2", map);
            Assert.Contains("prefs クリアマップ番号_01 = 1\n", dumps[1]);
            Assert.DoesNotContain("Review/", dumps[1]);
            Assert.DoesNotContain("TutorialPanel", dumps[1]);
            Assert.Contains("button MapView/MapContents/Page1/Stage02 on", dumps[1]);
            Assert.DoesNotContain("Stage03", dumps[1]);
            // Stage03 has no button yet and shows through its Disable03 sprite.
            Assert.Contains("sprite MapView/MapContents/Page1/Disable03 = ステージ", dumps[1]);
            Assert.Contains("position MapView/MapContents/Page2/Disable04/Player = (120, 330, -0.5)", dumps[1]);
            Assert.Contains("label StagePanel/MapName = \"ステージ2\"", dumps[1]);
            Assert.Contains("button StagePanel/Level2 on\n", dumps[1]);
            Assert.Contains("button StagePanel/Level3 off\n", dumps[1]);
            Assert.Contains("sound: ステージ突入", dumps[1]);
            // Level 1 is stored as ステージLv 0 together with the stage name Stage02-1.
            Assert.Contains("session プレイステージ = Stage02-1\n", dumps[2]);
            Assert.Contains("session ステージLv = 0\n", dumps[2]);
            // The Game scene must not start before the 0.9 s wait ends; it loads during the last
            // 0.2 s.
            Assert.DoesNotMatch("(scene loaded: |Level ')Game", dumps[1]);
            Assert.Contains("scene loaded: Game", dumps[2]);
            Assert.Matches("count type=ステージ別プレイカウント .*stage=Stage02-1", run.ServerLog.ToString());

            // Uses the review prompt with its URL pointing at the test server.
            var again = run.Host("str:reviewurl=" + run.Server.Url + "/review", "session:ステージセレクト表示=4", "StageSelect", "wait:1",
                "send:StageSelect/OnReview", "dump", "send:StageSelect/OnReviewQuit", "send:StageSelect/OnHint", "send:StageSelect/OnUpDateTextWindow", "dump",
                "send:StageSelect/OnPrologue", "wait:0.6");
            dumps = again.Split("--- dump");
            Assert.DoesNotContain("sound: 解放", again);
            // OnReview opens the URL before the first dump.
            Assert.Contains("open url: " + run.Server.Url + "/review", dumps[0]);
            Assert.Contains("button Review/ReviewYes off", dumps[1]);
            // Quitting the prompt records it as shown and removes it.
            Assert.Contains("prefs レビュー表示 = 1\n", dumps[2]);
            Assert.DoesNotContain("Review/", dumps[2]);
            // With 01-4 cleared, the Tutorial2 button on the hint panel is now on.
            Assert.Contains("button HintPanel/Tutorial2Button on", dumps[2]);
            Assert.Contains("uisprite UpdateText/UpdateWindow = \n", dumps[2]);
            Assert.Contains("session ヒントボタン = 1\n", dumps[3]);
            Assert.Contains("scene loaded: Prologue", again);
            // back from the store the prompt is marked as done
            Assert.Contains("prefs レビュー表示 = 1\n", run.Host("int:レビュー表示=0", "session:ステージセレクト表示=9", "StageSelect", "wait:1",
                "send:StageSelect/OnReview", "app:pause", "app:resume"));
            // Each tutorial button loads its scene from the map.
            foreach (var scene in new[] { "Tutorial1", "Tutorial2" })
                Assert.Contains("scene loaded: " + scene, run.Host("StageSelect", "send:StageSelect/On" + scene, "wait:0.6"));
        }
    }

    [Fact]
    public void ShopSellsWeaponsForTotalCoinsAndKeepsThem()
    {
        using (var run = new Run())
        {
            // Starts with 3000 coins: Lv4 costs 6,000, and Lv3 is bought with all of them.
            var shop = run.Host("int:総コイン=3000", "StageSelect", "send:StageSelect/OnShop", "send:StageSelect/OnWeaponClick/Lv4", "wait:0.1", "dump",
                "send:StageSelect/OnWeaponStopClick", "send:StageSelect/OnWeaponClick/Lv3", "wait:0.1", "dump", "send:StageSelect/OnWeaponBuyClick", "wait:0.1");
            var dumps = shop.Split("--- dump");
            // The price prints with a thousands separator.
            Assert.Contains("label ShopPanel/Weapons/Lv4/Coin = \"6,000\"", dumps[1]);
            Assert.Contains("uisprite ShopPanel/Weapons/Lv4BuyStop/Buy/BuyActive = \n", dumps[1]);
            Assert.Contains("position ShopPanel/Weapons/Lv4BuyStop = (600, 0, 0)", dumps[1]); // beside Lv4, before Lv5
            Assert.Contains("uisprite ShopPanel/Weapons/Lv3/NotSelectLv3 = \n", dumps[1]);
            // After switching to Lv3, its BuyActive sprite is hidden, unlike the Lv4 sprite, which
            // showed while coins were short of that price.
            Assert.Contains("uisprite ShopPanel/Weapons/Lv3BuyStop/Buy/BuyActive =  (hidden)", dumps[2]);
            Assert.Contains("prefs 総コイン = 0\n", dumps[3]);
            // Buying Lv3 also leaves Lv2 marked 解放, while Lv4 stays unset.
            Assert.Contains("prefs 武器Lv2 = 解放\n", dumps[3]);
            Assert.Contains("prefs 武器Lv3 = 解放\n", dumps[3]);
            Assert.DoesNotContain("武器Lv4", dumps[3]);
            Assert.DoesNotContain("BuyStop", dumps[3]);
            Assert.Contains("label TotalCoin = \"0\"", dumps[3]);

            // A bought weapon leaves the shop list, while Lv4 stays on offer.
            var again = run.Host("StageSelect", "send:StageSelect/OnShop");
            Assert.DoesNotContain("Weapons/Lv3", again);
            Assert.Contains("button ShopPanel/Weapons/Lv4 on", again);
            Assert.Matches("count type=武器所持ユーザーカウント .*weapon=Lv3", run.ServerLog.ToString());
        }
    }

    [Fact]
    public void RankingAsksForANameThenShowsTheServersRows()
    {
        using (var run = new Run())
        {
            // Two clears of Stage02-1 under different hashes: S in 125 s named 勇者, and B in 90 s
            // under the default name.
            run.Host("str:hash=1111222233334444", "str:username=勇者", "session:ステージクリア=true", "session:クリアタイム=125",
                "session:ランク=S", "session:プレイステージ=Stage02-1", "Result", "wait:1");
            run.Host("str:hash=5555666677778888", "session:ステージクリア=true", "session:クリアタイム=90", "session:ランク=B",
                "session:プレイステージ=Stage02-1", "Result", "wait:1");
            // The default name opens the name entry before the ranking; after two OnEntry
            // messages, Gamma is saved and the rows show.
            var ranking = run.Host("str:username=名もなき魔王", "StageSelect", "send:StageSelect/OnStage/Stage02", "send:StageSelect/OnRanking/1", "dump",
                "send:NameInput/set_value/Gamma", "send:StageSelect/OnEntry/NameInput", "send:StageSelect/OnEntry/NameInput", "wait:0.1");
            var dumps = ranking.Split("--- dump");
            Assert.Contains("button NameEntry/EntryOK on", dumps[1]);
            Assert.DoesNotContain("RankingPanel", dumps[1]);
            Assert.Contains("prefs username = Gamma\n", dumps[2]);
            Assert.DoesNotContain("NameEntry", dumps[2]);
            // The S row ranks above the faster B row, and 125 s prints as 02:05.
            Assert.Contains("label RankingPanel/Rows/Rank01/Name = \"勇者\"", dumps[2]);
            Assert.Contains("label RankingPanel/Rows/Rank01/Time = \"02:05\"", dumps[2]);
            Assert.Contains("label RankingPanel/Rows/Rank01/Rank = \"S\"", dumps[2]);
            Assert.Contains("label RankingPanel/Rows/Rank02/Rank = \"B\"", dumps[2]);
            // Rows with no data print dashes.
            Assert.Contains("label RankingPanel/Rows/Rank05/Name = \"-\"", dumps[2]);
            Assert.Contains("label RankingPanel/Rows/Rank05/Time = \"--:--\"", dumps[2]);
            Assert.Contains("label RankingPanel/Rows/Rank05/Rank = \"-\"", dumps[2]);

            // a new player's first level only, played and cleared: the next level opens, the typed name ranks
            File.WriteAllText(Path.Combine(run.Data, "StageData.txt"), "Stage01-1=" + string.Join("$", Enumerable.Repeat("0-0,0,0", 182)
                .Concat(new[] { "80-0,0,0", "19-0,0,0" }).Concat(Enumerable.Repeat("0-0,0,0", 26)).Concat(Enumerable.Repeat("1-0,0,0", 30))));
            // Level 1 of Stage01 is played through to Result with one Right move; the clear opens
            // Level2 and ranks under Gamma.
            var clear = run.Host("StageSelect", "send:StageSelect/OnStage/Stage01", "dump", "send:StageSelect/OnStageLv/1", "wait:2.5",
                "send:Player/OnMove/Right", "wait:2", "send:Result/StageSelect", "wait:2", "send:StageSelect/OnStage/Stage01", "send:StageSelect/OnRanking/1", "wait:0.1");
            dumps = clear.Split("--- dump");
            Assert.Contains("label StagePanel/MapName = \"ステージ1\"\nbutton StagePanel/Level2 off\n", dumps[1]);
            Assert.Contains("scene loaded: Result", dumps[1]);
            Assert.Contains("button StagePanel/Level2 on\n", dumps[2]);
            Assert.Contains("button StagePanel/Level3 off\n", dumps[2]);
            Assert.Contains("label RankingPanel/Rows/Rank01/Name = \"Gamma\"", dumps[2]);

            // cancel closes the entry; an empty name is saved as the default
            var cancel = run.Host("str:username=名もなき魔王", "StageSelect", "send:StageSelect/OnStage/Stage02", "send:StageSelect/OnRanking/1",
                "send:StageSelect/OnEntryCancel/NameInput", "dump", "send:StageSelect/OnRanking/1", "send:StageSelect/OnEntry/NameInput",
                "send:StageSelect/OnEntry/NameInput").Split("--- dump");
            Assert.DoesNotContain("NameEntry", cancel[1]);
            Assert.Contains("prefs username = 名もなき魔王\n", cancel[2]);

            // With the server stopped, the ranking logs an error warning and leaves the name in
            // the first row empty.
            run.Server.Stop();
            var offline = run.Host("str:username=勇者", "StageSelect", "send:StageSelect/OnStage/Stage02", "send:StageSelect/OnRanking/1", "wait:0.1");
            Assert.Contains("Warning: エラー", offline);
            Assert.Contains("label RankingPanel/Rows/Rank01/Name = \"\"", offline);
        }
    }
}
